using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Sits on each on-screen control and reports its presses and releases, with the control's
/// GameObject name as the sender and null args.
/// </summary>
public class OnpointerDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public static EventHandler buttonDown;
	public static EventHandler buttonUp;

	public void OnPointerDown (PointerEventData eventData)
	{
		if (buttonDown != null) {
			buttonDown (gameObject.name, null);
		}
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		if (buttonUp != null) {
			buttonUp (gameObject.name, null);
		}
	}
}
