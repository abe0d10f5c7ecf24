/*
 * Holds per-run counters, XP reward amounts and message sprites, reached through the static
 * Instance.
 */
using UnityEngine;

public class StatsManager : MonoBehaviour {

	public int KillCount;
	public int BoxesOpened;
	public int ItemsFound;
	public bool LevelCleared;
	public int TotalExperience;
	public int BonusSoftCurrency;

	public Sprite KillXPSprite;
	public Sprite ChestXPSprite;
	public Sprite HRXPSprite;
	public Sprite LevelClearedSprite;
	public Sprite XPSprite;

	public static StatsManager Instance;

	// Use this for initialization

	public int XPKill=10;
	public int XPBox=5;
	public int XPItem=2;
	public int XPLevelCleared=50;
	/// <summary>
	/// Instance is set in Start rather than Awake, so code running earlier in the frame can still
	/// find it null.
	/// </summary>
	void Start () {
		Instance=this;
	}

	/// <summary>
	/// Clears the run counters but keeps TotalExperience and BonusSoftCurrency.
	/// </summary>
	void ResetCounter() {
		KillCount = 0;
		BoxesOpened = 0;
		ItemsFound = 0;
		LevelCleared = false;
	}
}
