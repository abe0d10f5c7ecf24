// Stand-in for the native plugins' rate prompt (NPBinding.Utility.RateMyApp): asking for a review is
// logged and counted.
using UnityEngine;

public static class NPBinding
{
	public static readonly VoxelBusters.NativePlugins.Utility Utility = new VoxelBusters.NativePlugins.Utility();
}

namespace VoxelBusters.NativePlugins
{
	public class Utility
	{
		public readonly RateMyApp RateMyApp = new RateMyApp();
	}

	public class RateMyApp
	{
		/// <summary>How many times the review prompt was shown.</summary>
		public int PromptCount { get; private set; }

		public void AskForReviewNow()
		{
			PromptCount++;
			Debug.Log("RateMyApp: review prompt shown (" + PromptCount + ")");
		}
	}
}
