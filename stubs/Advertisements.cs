// Stand-in for the Unity Ads service, written from the game's calls; not the Unity Ads SDK. No ad ever plays.
namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public System.Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static bool isSupported { get { return true; } }
		public static bool allowPrecache { get; set; }

		public static void Initialize(string appId, bool testMode)
		{
			Debug.Log("Advertisement: initialized " + appId + (testMode ? " (test mode)" : ""));
			initialized = true;
		}

		public static bool isReady() { return initialized; }

		/// <summary>Logs the ad and reports it Finished at once; Failed when the service was never initialised.</summary>
		public static void Show(string zoneId, ShowOptions options)
		{
			ShowResult result = ShowResult.Finished;
			if (initialized)
				Debug.Log("Advertisement: video ad shown");
			else
			{
				Debug.Log("Advertisement: not initialized, no ad shown");
				result = ShowResult.Failed;
			}
			if (options != null && options.resultCallback != null)
				options.resultCallback(result);
		}
	}
}
