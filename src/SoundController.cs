using UnityEngine;

/// <summary>
/// Plays the sounds that the scene assigns, and mutes or brings back all sound through the listener.
/// </summary>
public class SoundController : MonoBehaviour
{
	public static SoundController Static;
	public AudioSource clickSound;
	public AudioSource[] sounds;

	void Start ()
	{
		Static = this;
	}

	public void PlayClickSound ()
	{
		clickSound.Play ();
	}

	/// <summary>
	/// Plays the assigned sound whose clip has this name; an unknown name plays nothing.
	/// </summary>
	public void playSoundFromName (string soundName)
	{
		foreach (AudioSource sound in sounds) {
			if (sound.clip.name == soundName) {
				sound.Play ();
				return;
			}
		}
	}

	public void muteSounds ()
	{
		AudioListener.volume = 0;
	}

	public void resetListner ()
	{
		AudioListener.volume = 1;
	}
}
