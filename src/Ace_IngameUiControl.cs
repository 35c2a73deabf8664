/*
 * Runs the in-level race HUD. Each frame it writes the elapsed time into the Score text and the
 * chances count, handles Escape as pause, resume or a return to scene 0 once the game is over, and
 * refills the nitrous bar while no menu is up. UI buttons go through OnbuttonClick by name, which
 * switches Time.timeScale, menu panels and SoundController state. Game end and finish show their
 * menu, mark the game over, show at most one ad per scene load, and raise showAdsOnFinish one
 * second later. Finish also stores a per-level best time and adds coins in PlayerPrefs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// This class has some inplementations to play this builded game, like, A pause 
/// menu prefab and setting for some time based reward system, etc. in future we want to add some more functions here 
/// so that we don't have to write too much code for new games.
/// </summary>
public class Ace_IngameUiControl : MonoBehaviour
{
	public GameObject Resumemenuparent;
	public GameObject pausemenuparent;
	public GameObject gameendmenuparent;
	public GameObject gamefinishmenuparent;
	/// <summary>
	/// Assigned in Start, so other scripts can only reach this instance after it has started;
	/// InputController reads nitrousEnergy through it.
	/// </summary>
	public static Ace_IngameUiControl Static;
	public int ingamescore;
	public Text Score;
	public Text chances;
	public float startGameTime;
	public float EndGameTime;
	public float currentRaceTime;
	public float BestRaceTime;
	public bool isGemeOver;
	bool ismenuactive;
	public int chancesCount = 5;
	public Image NitrousBar;
	public float nitrousEnergy;
	/// <summary>
	/// Set true in Start and cleared after any ad is shown, so Pause, gameend and GameFinish
	/// together show at most one ad per load.
	/// </summary>
	bool once;
	/// <summary>
	/// At the top value of 111.3, refill is 111.3/2000 ≈ 0.056 per second, so empty to full takes
	/// about 18 s, and the drain is 111.3/300 ≈ 0.37 per second, about 2.7 s from full.
	/// </summary>
	[Range(0, 111.3f)]
	public float nitrousReduceCount;

	/// <summary>
	/// Raised by lateDisplayAd with a null sender and null args; being static, subscribers need no
	/// reference to this instance.
	/// </summary>
	public static EventHandler showAdsOnFinish;

	public GameObject RetryButton;
	// Use this for initialization
	void Start ()
	{
		once = true;
		Static = this;
		startGameTime = Time.timeSinceLevelLoad;
		// Makes sure the level starts unpaused, whatever scale the previous scene left behind.
		Time.timeScale = 1;
		ismenuactive = false;
		UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
		Heyzap.HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
		Heyzap.HZVideoAd.fetch();
		Heyzap.HZInterstitialAd.fetch();
	}

	void AutoNitrousUpdate()
	{
		if (nitrousEnergy < 1) {
			nitrousEnergy += (nitrousReduceCount / 2000f) * Time.deltaTime;		
		} else {
			nitrousEnergy = 1;
		}

		// nitrousEnergy runs from 0 to 1, which maps directly onto the image fill.
		NitrousBar.fillAmount = nitrousEnergy;
	}

	public void ReduceNitrousEnergy()
	{
		if (nitrousEnergy > 0) {
			// Scaled by deltaTime, so it is meant to be called every frame while boosting; the
			// only guard is the check above.
			nitrousEnergy -= (nitrousReduceCount / 300f) * Time.deltaTime;			
		}
	}

	// Update is called once per frame
	void LateUpdate ()
	{
		
		Time_IngameCount ();
		NuberofChancesDisplay();
		// Order matters here. Game over is checked first, then timeScale 1 pauses and timeScale 0
		// resumes. Pausing by Escape leaves ismenuactive false, but deltaTime is 0 at timeScale 0,
		// so refill stops anyway.
		if (Input.GetKeyDown (KeyCode.Escape) && isGemeOver) {
			Application.LoadLevelAsync (0);
		} else if (Input.GetKeyDown (KeyCode.Escape) && Time.timeScale == 1) {
			Time.timeScale = 0;
			pausemenuparent.SetActive (false);
			Resumemenuparent.SetActive (true);
		}else if (Input.GetKeyDown (KeyCode.Escape) && Time.timeScale==0)
		{
			Time.timeScale=1;
			ismenuactive = false;
			pausemenuparent.SetActive(true);
			Resumemenuparent.SetActive(false);
			SoundController.Static.resetListner();
		}

		if (!ismenuactive) {
			AutoNitrousUpdate ();
		}
	}

	public void OnbuttonClick (string buttonname)
	{
		switch (buttonname) {
		case "Pause":
			ismenuactive = true;
			Time.timeScale = 0;
			pausemenuparent.SetActive (false);
			Resumemenuparent.SetActive (true);
			SoundController.Static.PlayClickSound ();
			SoundController.Static.muteSounds();
			if(once && Advertisement.IsReady())
			{
				Advertisement.Show();
				once = false;
			}
                break;
		case "Resume":
			Time.timeScale = 1;
			ismenuactive = false;
			Resumemenuparent.SetActive (false);
			pausemenuparent.SetActive (true);
			SoundController.Static.PlayClickSound ();
			ismenuactive = false;
            SoundController.Static.resetListner();            
                break;
		case "PlayAgain":
			Time.timeScale = 1;
			// timeScale is reset before the reload so the reloaded scene is not frozen.
			Application.LoadLevel (Application.loadedLevelName);
			SoundController.Static.PlayClickSound ();
			ismenuactive = false;
                break;
		case "Home":
			SoundController.Static.PlayClickSound ();
			Time.timeScale = 1;
			Application.LoadLevel (0);
                break;
		case "NextLevel":
			Application.LoadLevel (1);
			Resumemenuparent.SetActive (false);
			SoundController.Static.PlayClickSound ();
			ismenuactive = false;
                break;
		case "Replay":
			// Example: with chancesCount at 1, a click drops it to 0, resets the start point and
			// hides the retry button. Any further click returns here.
			if(chancesCount<=0)
			{
				return;
			}
			chancesCount--;
			Startpoint.Static.Reset();
			SoundController.Static.PlayClickSound ();
			if(chancesCount<=0)
			{
				RetryButton.SetActive(false);
			}
                break;
		case "comingsoon":
			Application.LoadLevelAsync("UpGradeLevel");
			SoundController.Static.PlayClickSound();
                break;
		}
	}

	/// <summary>
	/// This method will display collected score according to coins in the scene 
	/// that can be collected by the player.
	/// </summary>
	void ScoreDisplay ()
	{
		Score.text = "" + ingamescore;
	}

	void NuberofChancesDisplay()
	{
		chances.text = "" + chancesCount;
	}


	public void gameend ()
	{
		gameendmenuparent.SetActive (true);
		pausemenuparent.SetActive (false);
		SoundController.Static.muteSounds ();
		ismenuactive = true;
		isGemeOver = true;
		Debug.Log ("GameOver Ad");
		// The interstitial is tried first and Unity Ads is the fallback. Both consume the same
		// once flag.
		if (once) {
			if (Heyzap.HZInterstitialAd.isAvailable ()){
				Heyzap.HZInterstitialAd.show ();
				once = false;
			} else if(Advertisement.IsReady ())
			{
				Advertisement.Show();
				once = false;
			}
		}
		Invoke ("lateDisplayAd", 1f);
	}
	
	void GameFinish ()
	{

		currentRaceTime = Time.timeSinceLevelLoad - startGameTime;
		// A stored 0, the default when the key is absent, counts as no record. Example: a first
		// finish at 65 s stores 65 and adds 100 + 10 coins. A later finish at 70 s adds only 10.
		if (PlayerPrefs.GetFloat (Application.loadedLevelName + "_BestTime", 0) == 0 || PlayerPrefs.GetFloat (Application.loadedLevelName + "_BestTime") > currentRaceTime) 
		{
			PlayerPrefs.SetFloat (Application.loadedLevelName + "_BestTime", currentRaceTime);
			PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins") + 100);
		}
		BestRaceTime = PlayerPrefs.GetFloat (Application.loadedLevelName + "_BestTime");
		PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins") + 10);
		gamefinishmenuparent.SetActive (true);
		pausemenuparent.SetActive (false);
		// Sets an int flag to 1, keyed by the plain level name.
		PlayerPrefs.SetInt (Application.loadedLevelName, 1);
		SoundController.Static.muteSounds ();
		ismenuactive = true;
		isGemeOver = true;

		if (once && Advertisement.IsReady()) {
			Advertisement.Show ();
			once = false;
		}

		Invoke ("lateDisplayAd", 1f);
	}

	void lateDisplayAd()
	{
		if (showAdsOnFinish != null) {
			showAdsOnFinish (null, null);
		}
	}

	void Time_IngameCount ()
	{
		// Example: 83.456 s is shown as "1M:  23S:  456Ms". Minutes is the TimeSpan component, so
		// it wraps back to 0 after 59.
		TimeSpan racetime = TimeSpan.FromSeconds (Time.timeSinceLevelLoad - startGameTime);
		Score.text = string.Format ("{0}:  {1}:  {2}", racetime.Minutes + "M", racetime.Seconds + "S", racetime.Milliseconds + "Ms");

	}

	private bool isGameOver;

	public bool isStartPoint;

	bool doOnce;

	public void GameFinishMenuActive ()
	{
		// doOnce is never reset in this class, so only the first call per instance plays the claps
		// and schedules GameFinish 0.3 s later.
		if (doOnce) {
			return;
		}
		doOnce = true;
		SoundController.Static.playSoundFromName ("claps");
		Invoke ("GameFinish", 0.3f);
	}
}
