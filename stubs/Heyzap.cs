// Stand-in for the Heyzap ads SDK: once started, a fetch makes one interstitial available, and show
// prints it and uses it up.
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;
		internal static bool started;

		public static void start (string publisherId, int options)
		{
			started = true;
			Debug.Log ("Heyzap started");
		}
	}

	public static class HZVideoAd
	{
		public static void fetch ()
		{
			Debug.Log ("Heyzap video ad fetched");
		}
	}

	public static class HZInterstitialAd
	{
		static bool available;

		public static void fetch ()
		{
			available = HeyzapAds.started;
			Debug.Log ("Heyzap interstitial fetched");
		}

		public static bool isAvailable ()
		{
			return available;
		}

		public static void show ()
		{
			if (available) {
				available = false;
				Debug.Log ("Heyzap interstitial shown");
			}
		}
	}
}
