// Stand-in for UnityEngine.Advertisements (the Unity Ads service): after Initialize an ad is ready, and
// Show reports it Finished at once; before, Show reports Failed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode) { isInitialized = true; }

		internal static void Reset() { isInitialized = false; }

		public static bool IsReady(string placementId = null) { return isInitialized; }

		public static void Show(string placementId = null, ShowOptions options = null)
		{
			ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
			Debug.Log("Advertisement.Show " + placementId + ": " + result);
			options?.resultCallback?.Invoke(result);
		}
	}
}
