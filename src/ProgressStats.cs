using UnityEngine;
using Slash.Unity.DataBind.Core.Presentation;

/// <summary>
/// The player's stocks and standing, on the object tagged GameManager. Cash goes straight to the
/// saved profile and stocks to the saved progress; callers save them.
/// </summary>
public class ProgressStats : MonoBehaviour {

	/// <summary>
	/// Context the UI shows; handed to the object tagged UIProgressContext.
	/// </summary>
	public static ProgressContext pc = new ProgressContext();

	/// <summary>
	/// Player level as shown; XP copies it from the progress data and raises it on level-up.
	/// </summary>
	public int Level;

	/// <summary>
	/// Workers earned since this object started.
	/// </summary>
	public int HumanResources;

	/// <summary>
	/// Names of the facilities that take each stock as input.
	/// </summary>
	public string WaterUser;
	public string FoodUser;
	public string BatteriesUser;

	public int SoftCash {
		get { return GlobalGameManager.PProfile.Cash; }
		set { GlobalGameManager.PProfile.Cash = value; }
	}

	public int HardCash {
		get { return GlobalGameManager.PProfile.HardCash; }
		set { GlobalGameManager.PProfile.HardCash = value; }
	}

	public int Food {
		get { return GlobalGameManager.PData.Food; }
		set { GlobalGameManager.PData.Food = value; }
	}

	public int Water {
		get { return GlobalGameManager.PData.Water; }
		set { GlobalGameManager.PData.Water = value; }
	}

	public int Batteries {
		get { return GlobalGameManager.PData.Batteries; }
		set { GlobalGameManager.PData.Batteries = value; }
	}

	void Start () {
		// Start, so the scene's UI objects exist; ShowHR reads the holder 0.1 s after its own Start.
		if (GlobalGameManager.PData != null) {
			pc.PlayerHealth = GlobalGameManager.PData.Health;
		}
		GameObject uiPC = GameObject.FindGameObjectWithTag ("UIProgressContext");
		if (uiPC != null) {
			uiPC.GetComponent<ContextHolder> ().Context = pc;
		}
	}
}
