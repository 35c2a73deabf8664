// Stand-in for Unity Ads: ready once initialised; Show prints that an ad was shown.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static bool initialized;

		public static void Initialize (string gameId)
		{
			initialized = true;
			Debug.Log ("Unity Ads initialised");
		}

		public static bool IsReady ()
		{
			return initialized;
		}

		public static void Show ()
		{
			Debug.Log ("Unity ad shown");
		}
	}
}
