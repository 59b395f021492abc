// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service: Show reports its result at once,
// Finished (the viewer watched to the end) unless a test sets another.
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
		public static ShowResult nextResult = ShowResult.Finished;
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }
		public static void Initialize(string appId, bool testMode) { isInitialized = true; }
		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("Ad shown: " + zoneId);
			if (options != null && options.resultCallback != null) options.resultCallback(nextResult);
		}
	}
}
