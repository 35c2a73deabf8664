// Stand-in for Unity's CrossPlatformInput: an axis reads what the on-screen joystick (the host) last set.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static float GetAxis (string name)
		{
			float value;
			axes.TryGetValue (name, out value);
			return value;
		}

		public static void SetAxis (string name, float value)
		{
			axes [name] = value;
		}
	}
}
