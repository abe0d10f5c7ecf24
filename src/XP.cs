/*
 * Tracks experience and level against a fixed table of per-level XP targets, loading saved values
 * from GlobalGameManager.PData and saving back after every gain. AddExp shows a message, adds XP,
 * and lets GetCurrentLevel turn surplus XP into levels. GetPercentInToLevel tweens the progress
 * bar toward the fraction of the current target. Set must run first, since expTargets and stats
 * stay null until then.
 */
using UnityEngine;
using DG.Tweening;

public class XP : MonoBehaviour
{
	private int[] expTargets;
	private int currentXP = 0;
	private int currentLevel = 0;
	private ProgressStats stats;
	public bool HasGainedXP = false;
	public static XP Instance;
	public AudioClip XPAdded;

	public int GetCurrentExp()
	{
		return currentXP;
	}

	public int GetCurrentLevel()	
	{
        // Levels are 1-based, with level n's target at index n - 1, so a level of 0 would index
        // out of range.
        int levelTarget = expTargets [currentLevel - 1];

        // Each target passed grants a level, and XP must exceed the target, not equal it. With
        // 200 XP at level 1, 200 - 122 = 78 XP carries into level 2. The last level keeps its XP.
        if (currentLevel < expTargets.Length && currentXP > levelTarget) 
		{
			currentXP -= levelTarget;
			currentLevel++;

			return GetCurrentLevel ();
		}

		return currentLevel;
	}

	public float GetPercentInToLevel()
	{
		int level = GetCurrentLevel ();


		// At max level this returns before the tween, so the bar is not updated.
		if (level == expTargets.Length)
			return 1; // You are max level

        int levelTarget = expTargets [level - 1];

		// For example, 78 XP at level 2 gives 78 / 146 ≈ 0.53.
		float pct = (float)currentXP / levelTarget;

        DOTween.To(()=>{ return ProgressStats.pc.Xp; }, (x)=>{ProgressStats.pc.Xp = x;}, pct, 0.5f);

        return pct;
	}

	public void AddE(int xp)
	{
		AddExp (xp);
	}

	public bool AddExp(int xp, string message = "xp", Sprite sprite = null, string color = "white")
	{
		if (sprite == null) {
			sprite = StatsManager.Instance.KillXPSprite;
		}
		MessageHandler.Instance.PushMessage (sprite, "<color=" + color + ">" + message + " " + xp + " XP</color>");
		if (XPAdded != null) {
			this.GetComponent<AudioSource> ().PlayOneShot (XPAdded);
		}


		// This settles any level-ups still pending, so oldLevel is the level before this gain.
		int oldLevel = GetCurrentLevel ();

		currentXP += xp;
		HasGainedXP = true;

		GetPercentInToLevel ();
		GlobalGameManager.PData.XP = currentXP;

		if (GetCurrentLevel () == oldLevel) 
		{
			Data.SaveProgress (GlobalGameManager.PData);
			return false;
		} else 
		{
			GlobalGameManager.PData.Level = currentLevel;
			stats.Level = currentLevel;
		}
		Data.SaveProgress (GlobalGameManager.PData);

		return true;
	}

	void Start()
	{
		// Set runs 0.1 s later, and Instance stays null until it does.
		Invoke ("Set", .1f);
	}

	void Set()
	{
		Instance = this;
		expTargets = new int[] { 122, 146, 183, 243, 365, 402, 548, 730, 913, 1095, 1278, 1460, 1643, 1825, 2008, 2190, 2373, 2555, 2738, 2920, 3103, 3285, 3468, 3650, 3833 };

		stats = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<ProgressStats> ();
		stats.Level = GlobalGameManager.PData.Level;

		currentLevel = GlobalGameManager.PData.Level;
		this.currentXP = GlobalGameManager.PData.XP;
		GetPercentInToLevel ();
	}
}
