// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements), an ad service that can't be had here.
// Ads are always supported and ready once initialized; a shown ad writes a line and ends Finished,
// unless NextResult chose otherwise for that one show.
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
		public static bool isSupported => true;
		public static bool isInitialized { get; private set; }
		/// <summary>How the next shown ad ends; set by the host's `ad` action or a test.</summary>
		public static ShowResult NextResult = ShowResult.Finished;

		public static void Initialize(string gameId, bool testMode = false) => isInitialized = true;

		public static bool IsReady(string placementId = null) => isInitialized;

		public static void Show(string placementId = null, ShowOptions options = null)
		{
			var result = NextResult;
			NextResult = ShowResult.Finished;
			Engine.Write("Unity Ads shows " + (placementId ?? "the default placement") + ": " + result);
			options?.resultCallback?.Invoke(result);
		}

		internal static void Reset()
		{
			isInitialized = false;
			NextResult = ShowResult.Finished;
		}
	}
}
