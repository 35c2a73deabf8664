using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class Upgradelevels : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Names must match exactly, and Application.Quit has no effect inside the editor.
	/// </summary>
	public void OnbuttonClick(string buttonname){
		switch (buttonname){
		case "Home":
			Application.LoadLevelAsync ("MainMenu");
			SoundController.Static.PlayClickSound ();
			break;
		case "Exit":
			SoundController.Static.PlayClickSound ();
			Application.Quit ();
			break;
		}
	}



}
