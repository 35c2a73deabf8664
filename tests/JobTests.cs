/*
 * Drives the example host from xUnit and checks the expected behaviour of each job. Every test
 * starts from a fresh race loaded by the constructor. It then feeds command lines through
 * Program.Run, or steps Engine directly, and checks control fields, active flags, PlayerPrefs and
 * the captured console text. All output goes into one StringWriter, and Count tallies lines in it,
 * so counts include whatever the constructor's Program.Start already logged.
 */
using System;
using System.IO;
using Heyzap;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of shared/jobs.md, each through the example's scenes and commands, with the rules the
/// job rests on beside it. The engine's state is static, so the tests sit in one class and run one at a time.
/// </summary>
public class JobTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own capture buffer.
	/// </summary>
	readonly StringWriter output = new StringWriter ();

	/// <summary>
	/// Prefs, timeScale and volume are static and would otherwise carry over from the previous
	/// test. Program.Start then requests Level1 and steps once, which clears the old scene and
	/// pending invokes.
	/// </summary>
	public JobTests ()
	{
		Console.SetOut (output);
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		AudioListener.volume = 1;
		Program.Start ();
	}

	static Ace_IngameUiControl Ui => Ace_IngameUiControl.Static;
	static InputController Controls => InputController.Static;
	static bool Active (string name) => Program.objects [name].activeSelf;
	/// <summary>
	/// Splitting on the text gives one more piece than there are matches. For example, "a x b x"
	/// split on "x" gives 3 pieces, which counts 2.
	/// </summary>
	int Count (string text) => output.ToString ().Split (text).Length - 1;

	static void Run (params string[] lines)
	{
		foreach (string line in lines)
			Program.Run (line);
	}

	/// <summary>
	/// The constructor already ran Program.Start, so running it again here means each startup ad
	/// line is expected twice.
	/// </summary>
	[Fact]
	public void RaceStartStartsTheClockAndTheAds ()
	{
		// A zero timeScale before the load checks that the race start puts it back to 1.
		Time.timeScale = 0;
		Program.Start ();
		Assert.Equal (1, Time.timeScale);
		foreach (string line in new [] { "Unity Ads initialised", "Heyzap started", "Heyzap video ad fetched", "Heyzap interstitial fetched" })
			Assert.Equal (2, Count (line));
		// Run turns 1.5 s into 90 frames, so the score should read 1 second and some milliseconds.
		Run ("wait 1.5");
		Assert.StartsWith ("0M:  1S:  5", Ui.Score.text);
	}

	[Fact]
	public void HudShowsRaceTimeAndChances ()
	{
		// A single step of 83.456 s moves the race clock at once; it is expected to format as 1
		// minute, 23 seconds and 456 ms.
		Engine.Step (83.456f);
		Assert.Equal ("1M:  23S:  456Ms", Ui.Score.text);
		Run ("click Replay");
		Assert.Equal ("4", Ui.chances.text);
	}

	[Fact]
	public void PauseAndResume ()
	{
		// Escape toggles pause both ways, and only the Pause click is expected to mute.
		Run ("down Escape");
		Assert.Equal (0, Time.timeScale);
		Assert.False (Active ("PauseButton"));
		Assert.True (Active ("ResumeMenu"));
		Run ("down Escape");
		Assert.Equal (1, Time.timeScale);
		Assert.True (Active ("PauseButton"));
		Assert.False (Active ("ResumeMenu"));

		float nitrous = Ui.nitrousEnergy;
		Run ("click Pause");
		Assert.Equal (0, Time.timeScale);
		Assert.False (Active ("PauseButton"));
		Assert.True (Active ("ResumeMenu"));
		Assert.Equal (0, AudioListener.volume);
		// The wait runs 60 frames at timeScale 1 after the resume, so nitrous must have grown.
		Run ("down Escape", "wait 1");
		Assert.True (Ui.nitrousEnergy > nitrous);
		Assert.Equal (1, AudioListener.volume);
		nitrous = Ui.nitrousEnergy;
		Run ("click Pause", "click Resume", "wait 1");
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (1, AudioListener.volume);
		Assert.True (Active ("PauseButton"));
		Assert.False (Active ("ResumeMenu"));
		Assert.True (Ui.nitrousEnergy > nitrous);
		// Three click sounds are expected, one each for the two Pause clicks and the Resume click;
		// Escape plays none.
		Assert.Equal (3, Count ("Play click"));
		Assert.Equal (1, Count ("Unity ad shown"));
	}

	[Fact]
	public void EscapeAfterTheRaceLeavesInsteadOfPausing ()
	{
		Run ("crash", "down Escape");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Assert.Equal (1, Time.timeScale);
		Program.Start ();
		Run ("finish", "wait 1", "down Escape");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	/// <summary>
	/// The game is paused first, so each button is pressed with timeScale 0.
	/// </summary>
	[Theory]
	[InlineData ("PlayAgain", "Level1")]
	[InlineData ("Home", "MainMenu")]
	[InlineData ("NextLevel", "Level1")]
	[InlineData ("comingsoon", "UpGradeLevel")]
	[InlineData ("Other", null)]
	public void MenuButtonsLoadTheirScenes (string button, string level)
	{
		Run ("down Escape");
		// Clearing the buffer after pausing leaves only the click's own output to check. An
		// unknown button must print nothing at all.
		output.GetStringBuilder ().Clear ();
		Run ("click " + button);
		if (level == null) {
			Assert.Equal ("", output.ToString ());
			return;
		}
		Assert.Contains ("Play click", output.ToString ());
		Assert.Contains ("Loaded level " + level, output.ToString ());
		Assert.Equal (level, Application.loadedLevelName);
		// Only the upgrade screen is expected to stay at timeScale 0 after loading.
		Assert.Equal (level != "UpGradeLevel" ? 1 : 0, Time.timeScale);
	}

	[Fact]
	public void ReplayPutsTheCarBackFiveTimes ()
	{
		Transform car = Program.objects ["Car"].transform;
		// The loop clicks six times, with chance running 4 down to -1. The first five clicks
		// should move the car to the Startpoint at the origin and count down to 0, and the sixth
		// leaves both alone. Retry stays active only while chances are above 0.
		for (int chance = 4; chance >= -1; chance--) {
			car.position = new Vector3 (1, 2, 3);
			car.rotation = new Quaternion { y = 1 };
			Run ("click Replay");
			Assert.Equal (chance >= 0, car.position.Equals (new Vector3 ()) && car.rotation.Equals (new Quaternion ()));
			Assert.Equal (Math.Max (chance, 0), Ui.chancesCount);
			Assert.Equal (chance > 0, Active ("Retry"));
		}
	}

	[Fact]
	public void NitrousRefillsDrainsAndStopsWhileAMenuIsOpen ()
	{
		// After 2 s the bar is expected at 0.1.
		Run ("wait 2");
		Assert.Equal (0.1, Ui.NitrousBar.fillAmount, 3);
		Ui.nitrousEnergy = 0.9f;
		Run ("boost 1");
		// The expected value takes a drain of one third over the 60 ReduceNitrousEnergy calls of
		// "boost 1" and adds the 0.05 refill of that second.
		Assert.Equal (0.9 - 1 / 3.0 + 0.05, Ui.nitrousEnergy, 3);
		Run ("wait 10");
		Assert.Equal (1, Ui.nitrousEnergy);
		Assert.Equal (1, Ui.NitrousBar.fillAmount);
		Ui.nitrousEnergy = 0.5f;
		// Once the race has ended, a further second must leave nitrous unchanged.
		Run ("crash", "wait 1");
		Assert.Equal (0.5f, Ui.nitrousEnergy);
	}

	[Fact]
	public void GameOverOpensItsMenuAndShowsTheHeyzapAd ()
	{
		// "wait 0.9" runs 54 frames. The interstitial fetched at race start should be the one
		// shown, and there should be no Unity ad.
		Run ("crash", "wait 0.9");
		Assert.True (Active ("GameEndMenu"));
		Assert.False (Active ("PauseButton"));
		Assert.Equal (0, AudioListener.volume);
		Assert.Equal (1, Count ("Heyzap interstitial shown"));
		Assert.Equal (0, Count ("Unity ad shown"));
		Assert.Equal (0, Count ("showAdsOnFinish raised"));
		// showAdsOnFinish is expected only after the extra wait, the Replay and the Pause.
		Run ("wait 0.2", "click Replay", "click Pause");
		Assert.Equal (1, Count ("showAdsOnFinish raised"));
		Assert.Equal (0, Count ("Unity ad shown"));
	}

	[Fact]
	public void GameOverFallsBackToUnityAdsAndShowsOneAdPerLoad ()
	{
		// Showing the interstitial first uses it up, so the crash has to fall back to Unity Ads.
		HZInterstitialAd.show ();
		Run ("crash", "click Replay", "click Pause");
		Assert.Equal (1, Count ("Unity ad shown"));
		Program.Start ();
		// After a reload, a second crash adds one Unity ad, which makes it one per load. The
		// interstitial is still available afterwards, so that crash used none.
		Run ("click Pause", "click Resume", "crash");
		Assert.Equal (2, Count ("Unity ad shown"));
		Assert.True (HZInterstitialAd.isAvailable ());
	}

	[Fact]
	public void FinishKeepsTheTimeAndPaysOnce ()
	{
		// The claps play right after finishing, but the menu is not yet open after 0.2 s.
		Run ("wait 2", "finish", "wait 0.2");
		Assert.Equal (1, Count ("Play claps"));
		Assert.False (Active ("GameFinishMenu"));
		Run ("wait 2");
		float nitrous = Ui.nitrousEnergy;
		// A second finish must not replay the claps or change nitrous. After "wait 2" the menu is
		// open and the sound muted.
		Run ("finish", "click Pause");
		Assert.Equal (nitrous, Ui.nitrousEnergy);
		Assert.True (Active ("GameFinishMenu"));
		Assert.Equal (0, AudioListener.volume);
		Assert.Equal (2.3, PlayerPrefs.GetFloat ("Level1_BestTime"), 1);
		Assert.Equal (110, PlayerPrefs.GetInt ("TotalCoins"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Level1"));
		Assert.Equal (1, Count ("Play claps"));
		Assert.Equal (1, Count ("Unity ad shown"));
		Assert.Equal (1, Count ("showAdsOnFinish raised"));
	}

	[Fact]
	public void OnlyAFasterFinishReplacesTheBestTime ()
	{
		// The second run is slower (3 s), so coins grow but the best time stays. The third run (1
		// s) replaces it.
		Run ("wait 2", "finish", "wait 2", "click PlayAgain", "wait 3", "finish", "wait 2");
		Assert.Equal (120, PlayerPrefs.GetInt ("TotalCoins"));
		Assert.Equal (2.3, PlayerPrefs.GetFloat ("Level1_BestTime"), 1);
		Run ("click PlayAgain", "wait 1", "finish", "wait 2");
		Assert.Equal (230, PlayerPrefs.GetInt ("TotalCoins"));
		Assert.Equal (1.3, PlayerPrefs.GetFloat ("Level1_BestTime"), 1);
	}

	[Fact]
	public void SelectionModeChoosesTheControls ()
	{
		Assert.False (Active ("JoyStick"));
		Assert.True (Active ("Buttons"));
		// PlayAgain reloads the race, so the new InputController sees the pref. Mode 0 shows the
		// buttons, mode 1 the joystick and mode 3 neither.
		Run ("pref selectionMode 1", "click PlayAgain");
		Assert.True (Active ("JoyStick"));
		Assert.False (Active ("Buttons"));
		Run ("pref selectionMode 3", "click PlayAgain");
		Assert.False (Active ("JoyStick"));
		Assert.False (Active ("Buttons"));
	}

	[Fact]
	public void OnScreenControlsSetAndClearTheTargets ()
	{
		// Each press sets its target and each release clears it. At 0.5 energy the booster
		// engages; at 0.2 it does not.
		Ui.nitrousEnergy = 0.5f;
		foreach (var (control, value, pressed) in new (string, Func<float>, float)[] {
			("Forward", () => Controls.TargetVerical, 1), ("backWard", () => Controls.TargetVerical, -1),
			("Left", () => Controls.TargetHorizontal, -1), ("Right", () => Controls.TargetHorizontal, 1),
			("Brake", () => Controls.isBrakesOn ? 1 : 0, 1), ("Wings", () => Controls.isWingsActive ? 1 : 0, 1),
			("Booster", () => Controls.isbooster ? 1 : 0, 1) }) {
			Run ("press " + control);
			Assert.Equal (pressed, value ());
			Run ("release " + control);
			Assert.Equal (0, value ());
		}
		Ui.nitrousEnergy = 0.2f;
		Run ("press Booster");
		Assert.False (Controls.isbooster);
		// After the reload, the earlier controller keeps the value from "press Right", so the
		// later release and press don't reach it.
		InputController unloaded = Controls;
		Run ("press Right", "click PlayAgain", "release Right", "press Left");
		Assert.Equal (1, unloaded.TargetHorizontal);
		Run ("press Exit");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void KeyboardSetsTheTargetsAndBrakeReversesThrottle ()
	{
		// Each key is expected to move its axis or target in the frame it goes down and to clear
		// it on the key-up frame.
		foreach (var (key, horizontal, vertical) in new [] { ("UpArrow", 0, 1), ("W", 0, 1), ("DownArrow", 0, -1), ("S", 0, -1),
			("LeftArrow", -1, 0), ("A", -1, 0), ("RightArrow", 1, 0), ("D", 1, 0) }) {
			Run ("down " + key);
			Assert.Equal (horizontal, Controls.HorizontalAxis);
			Assert.Equal (vertical, Controls.TargetVerical);
			Run ("up " + key);
			Assert.Equal (0, Controls.HorizontalAxis);
			Assert.Equal (0, Controls.TargetVerical);
		}
		Assert.Equal (1, Controls.VerticalAxis);
		// Pressing Brake flips the vertical axis and target to -1.
		Run ("press Brake");
		Assert.Equal (-1, Controls.VerticalAxis);
		Assert.Equal (-1, Controls.TargetVerical);
	}

	[Fact]
	public void JoystickSteersOnlyInJoystickMode ()
	{
		// In button mode the stick is ignored. In joystick mode any positive value is expected to
		// give 1 and any negative value -1.
		Run ("stick 1");
		Assert.Equal (0, Controls.TargetHorizontal);
		Run ("pref selectionMode 1", "click PlayAgain");
		foreach (var (stick, target) in new [] { ("0.4", 1), ("-0.3", -1), ("0", 0) }) {
			Run ("stick " + stick);
			Assert.Equal (target, Controls.TargetHorizontal);
		}
	}

	[Fact]
	public void UpgradeScreenGoesHomeOrQuits ()
	{
		Run ("click comingsoon");
		// The buffer is cleared after entering the upgrade screen, so only the later clicks are
		// counted. An unknown button prints nothing, and Exit and Home each play one click.
		output.GetStringBuilder ().Clear ();
		Run ("click Other");
		Assert.Equal ("", output.ToString ());
		Run ("click Exit");
		Assert.True (Engine.quit);
		Run ("click Home");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Assert.Equal (2, Count ("Play click"));
	}
}
