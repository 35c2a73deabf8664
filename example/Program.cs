// The start: plays Unity's part for the scripts. It builds each scene's objects and wires their fields
// as the scene would, then reads one command a line, runs it in frames and prints a status line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Keeps the current scene's objects in a static map so that Status and the tests can reach any
/// GameObject by name. Build refills this map on every load through Engine.builder.
/// </summary>
public static class Program
{
	/// <summary>The current scene's objects by name.</summary>
	public static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject> ();
	/// <summary>
	/// Status reads objects[name] directly for each of these names, so all of them must exist
	/// whenever Race is non-null. The Level1 branch of Build makes all seven.
	/// </summary>
	static readonly string[] shown = { "PauseButton", "ResumeMenu", "GameEndMenu", "GameFinishMenu", "Retry", "JoyStick", "Buttons" };
	/// <summary>
	/// Run turns a command's seconds into frames of this length. For example, 1.5 s gives 1.5 /
	/// (1/60) = 90 steps.
	/// </summary>
	const float frame = 1 / 60f;

	/// <summary>
	/// Runs until input ends or Application.Quit sets Engine.quit. A failing command has its
	/// message printed and the loop goes on, and a status line follows every line, failed ones too.
	/// </summary>
	public static void Main ()
	{
		Start ();
		Console.WriteLine (Status ());
		string line;
		// Quit is checked before reading, so no further line is consumed after a quit.
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			try {
				Run (line);
			} catch (Exception e) {
				Console.WriteLine ("error: " + e.Message);
			}
			Console.WriteLine (Status ());
		}
	}

	/// <summary>Sets the build list and the scene builder, and loads the race.</summary>
	public static void Start ()
	{
		// Index 1 has to stay Level1, because Start loads it by that index.
		Engine.levels = new [] { "MainMenu", "Level1", "UpGradeLevel" };
		// Engine.Load calls Build after it has cleared the old scene and set loadedLevelName.
		Engine.builder = Build;
		// Printing the event lets the tests count how often it is raised.
		Ace_IngameUiControl.showAdsOnFinish = (sender, args) => Console.WriteLine ("showAdsOnFinish raised");
		// LoadLevel only records the request. Step(0) then performs the load and sends OnEnable
		// and Start, and it advances the clock by nothing.
		Application.LoadLevel (1);
		Engine.Step (0);
	}

	/// <summary>The race's control, while the race is the loaded level; null elsewhere.</summary>
	static Ace_IngameUiControl Race {
		// Checking the level name gives null in MainMenu and UpGradeLevel, whatever Static still
		// holds.
		get { return Application.loadedLevelName == "Level1" ? Ace_IngameUiControl.Static : null; }
	}

	/// <summary>
	/// A duplicate name replaces the earlier map entry. SetActive runs before any component is
	/// added, so it sends no OnEnable or OnDisable messages.
	/// </summary>
	static GameObject Make (string name, bool active = true)
	{
		GameObject made = new GameObject (name);
		made.SetActive (active);
		objects [name] = made;
		return made;
	}

	static AudioSource Sound (string name)
	{
		// The clip name is what playSoundFromName matches and what Play prints.
		return new AudioSource { clip = new AudioClip { name = name } };
	}

	static void Build (string level)
	{
		objects.Clear ();
		// MainMenu gets no objects at all, so any command that names an object throws there.
		if (level == "MainMenu")
			return;
		SoundController sound = Make ("Sound").AddComponent<SoundController> ();
		sound.clickSound = Sound ("click");
		sound.sounds = new [] { sound.clickSound, Sound ("claps") };
		if (level == "UpGradeLevel") {
			Make ("Upgrade").AddComponent<Upgradelevels> ();
			return;
		}
		Ace_IngameUiControl ui = Make ("UI").AddComponent<Ace_IngameUiControl> ();
		ui.pausemenuparent = Make ("PauseButton");
		// The three menus start hidden, while PauseButton and Retry start shown.
		ui.Resumemenuparent = Make ("ResumeMenu", false);
		ui.gameendmenuparent = Make ("GameEndMenu", false);
		ui.gamefinishmenuparent = Make ("GameFinishMenu", false);
		ui.RetryButton = Make ("Retry");
		ui.Score = Make ("Score").AddComponent<Text> ();
		ui.chances = Make ("Chances").AddComponent<Text> ();
		ui.NitrousBar = Make ("NitrousBar").AddComponent<Image> ();
		ui.nitrousReduceCount = 100;
		InputController input = Make ("Input").AddComponent<InputController> ();
		// Both control modes start hidden; the tests expect InputController to enable one of them.
		input.JoyStick_mode = Make ("JoyStick", false);
		input.Button_mode = Make ("Buttons", false);
		// The Startpoint sits at the default origin and the car starts at (5,0,40), so a Reset
		// shows up as a move to zero.
		Make ("Startpoint").AddComponent<Startpoint> ().player = Make ("Car").transform;
		objects ["Car"].transform.position = new Vector3 (5, 0, 40);
		// Each control's name becomes the sender that OnpointerDown raises, so these strings are
		// what the handlers receive.
		foreach (string control in new [] { "Forward", "backWard", "Left", "Right", "Brake", "Exit", "Wings", "Booster" })
			Make (control).AddComponent<OnpointerDown> ();
	}

	/// <summary>Runs one command and its frames, and the next frame too where it asked for a level.</summary>
	public static void Run (string line)
	{
		// Repeated spaces give no empty words. An empty line has no words, so it falls into the
		// default case and still runs one frame.
		string[] word = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float seconds = frame;
		Action car = null;
		// Outside Level1 race is null, so boost, crash and finish throw and Main reports the
		// error.
		Ace_IngameUiControl race = Race;
		switch (word.Length > 0 ? word [0] : "") {
		case "wait":
			seconds = Number (word [1]);
			break;
		case "down":
			// Keys are seen only by the next Step, which clears them at its end, so only the first
			// frame of a command sees them.
			Input.down.Add (Enum.Parse<KeyCode> (word [1]));
			break;
		case "up":
			Input.up.Add (Enum.Parse<KeyCode> (word [1]));
			break;
		case "click":
			// Outside the race, clicks go to Upgradelevels; in MainMenu there is no "Upgrade"
			// object, so the lookup throws.
			if (race == null)
				objects ["Upgrade"].GetComponent<Upgradelevels> ().OnbuttonClick (word [1]);
			else
				race.OnbuttonClick (word [1]);
			break;
		case "press":
			objects [word [1]].GetComponent<OnpointerDown> ().OnPointerDown (new PointerEventData ());
			break;
		case "release":
			objects [word [1]].GetComponent<OnpointerDown> ().OnPointerUp (new PointerEventData ());
			break;
		case "stick":
			CrossPlatformInputManager.SetAxis ("Horizontal", Number (word [1]));
			break;
		case "boost":
			seconds = Number (word [1]);
			// The drain runs once after each frame, so "boost 1" makes 60 calls.
			car = race.ReduceNitrousEnergy;
			break;
		case "crash":
			race.gameend ();
			break;
		case "finish":
			race.GameFinishMenuActive ();
			break;
		case "pref":
			PlayerPrefs.SetInt (word [1], int.Parse (word [2]));
			break;
		default:
			Console.WriteLine ("error: unknown command '" + line + "'");
			break;
		}
		// For example, wait 0.9 gives 54 frames, while wait 0 or a negative time gives 1.
		// Math.Round rounds halves to even.
		double frames = Math.Max (1, Math.Round (seconds / frame));
		for (int i = 0; i < frames; i++) {
			Engine.Step (frame);
			if (car != null)
				car ();
		}
		// A level requested during the frames is loaded now, so the status line and the next
		// command see the new scene.
		if (Engine.loading != null)
			Engine.Step (frame);
	}

	static float Number (string text)
	{
		// The invariant culture makes "0.4" parse with a dot in every locale.
		return float.Parse (text, CultureInfo.InvariantCulture);
	}

	public static string Status ()
	{
		// The race fields are added only in Level1. Prefs that are unset print as 0.
		string status = Application.loadedLevelName + " | timeScale " + Time.timeScale;
		Ace_IngameUiControl ui = Race;
		if (ui != null) {
			InputController input = InputController.Static;
			status += " | " + ui.Score.text + " | chances " + ui.chances.text + " | nitrous " + ui.NitrousBar.fillAmount.ToString ("0.000")
				+ " | active: " + string.Join (" ", shown.Where (name => objects [name].activeSelf))
				+ " | axes " + input.HorizontalAxis + " " + input.VerticalAxis + " target " + input.TargetHorizontal + " " + input.TargetVerical
				+ " | brake " + input.isBrakesOn + " booster " + input.isbooster + " wings " + input.isWingsActive
				+ " | car " + objects ["Car"].transform.position;
		}
		return status + " | TotalCoins " + PlayerPrefs.GetInt ("TotalCoins") + " | Level1_BestTime " + PlayerPrefs.GetFloat ("Level1_BestTime");
	}
}
