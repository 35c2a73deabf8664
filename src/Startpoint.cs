using UnityEngine;

/// <summary>
/// Where the race starts; Reset puts the player's car back here.
/// </summary>
public class Startpoint : MonoBehaviour
{
	public static Startpoint Static;
	public Transform player;

	void Start ()
	{
		Static = this;
	}

	public void Reset ()
	{
		player.position = transform.position;
		player.rotation = transform.rotation;
	}
}
