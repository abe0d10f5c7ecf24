// Stand-in for the Unity Ads service (UnityEngine.Advertisements): every placement is ready, and Show reports
// at once to its callback the result the host set in NextResult (Finished unless changed).
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool Ready = true;
		public static ShowResult NextResult = ShowResult.Finished;
		// The placements shown, in order.
		public static readonly List<string> Shown = new List<string>();

		public static bool IsReady() { return Ready; }
		public static bool IsReady(string placementId) { return Ready; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Shown.Add(placementId);
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(Ready ? NextResult : ShowResult.Failed);
		}
	}
}
