// Stand-in for the native plugins' rate prompt (NPBinding.Utility.RateMyApp): asking for a review is
// logged and counted, and the player's answer is the one the host set in NextAnswer; 'don't ask again'
// writes the opt-out key "np-dont-show" = 1.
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
		public enum Answer { RemindMeLater, DontAskAgain }

		/// <summary>How many times the review prompt was shown.</summary>
		public int PromptCount { get; private set; }
		/// <summary>What the player answers to the next prompts.</summary>
		public Answer NextAnswer = Answer.RemindMeLater;

		public void AskForReviewNow()
		{
			PromptCount++;
			Debug.Log("RateMyApp: review prompt shown (" + PromptCount + "), answered " + NextAnswer);
			if (NextAnswer == Answer.DontAskAgain) PlayerPrefs.SetInt("np-dont-show", 1);
		}
	}
}
