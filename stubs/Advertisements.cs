// Stand-in for the ad service (UnityEngine.Advertisements): once initialized an ad is always
// ready, and Show plays it to its end, answering Finished; only a test's own call, through
// Host.adResult, makes it Skipped or Failed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		internal static bool initialized;
		public static bool isShowing => false;

		public static void Initialize(string gameId, bool testMode) => initialized = true;

		public static bool IsReady(string placementId) => initialized;

		public static void Show(string placementId) => Show(placementId, null);

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Ad shown: " + Host.adResult);
			showOptions?.resultCallback?.Invoke(Host.adResult);
		}
	}
}
