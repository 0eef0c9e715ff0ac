// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad service, not rebuilt. It prints what is
// shown and calls the result callback.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static bool isSupported { get { return true; } }

		public static void Initialize(string gameId)
		{
			initialized = true;
			Console.WriteLine("Unity Ads initialized " + gameId);
		}

		public static bool isReady(string placementId) { return initialized; }

		public static void Show() { Show(null, null); }

		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("Unity ad shown");
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
