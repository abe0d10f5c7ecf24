using UnityEngine;

/// <summary>
/// The player's controls, on the object tagged Player: forwards shooting to its Actor, shows
/// its health, hands a chest in reach to the gui and shows GameOver when the actor dies.
/// </summary>
public class PlayerController : MonoBehaviour {

	public PlayerGUI gui;
	public Actor actor;
	public AudioSource AudioPlayer;
	public AudioClip healSound;

	/// <summary>
	/// Where TeleportPlayer puts the player.
	/// </summary>
	public Transform TeleportPoint;

	/// <summary>
	/// The HR bar as shown, in points (the progress context's 0-1 fraction times 100).
	/// </summary>
	public float CurrentHRBar {
		get { return ProgressStats.pc.HrProgress * 100f; }
	}

	bool dead;

	void Awake () {
		if (actor == null) {
			actor = GetComponent<Actor> ();
		}
		if (AudioPlayer == null) {
			AudioPlayer = GetComponent<AudioSource> ();
		}
	}

	void Update () {
		if (!dead && !actor.IsAlive ()) {
			dead = true;
			gui.GameOver.SetActive (true);
		}
	}

	void OnTriggerEnter (Collider other) {
		if (IsChest (other)) {
			gui.usedChest = other.gameObject;
			gui.ShowLootContext ();
		}
	}

	void OnTriggerExit (Collider other) {
		if (IsChest (other)) {
			gui.HideLootContext ();
		}
	}

	static bool IsChest (Collider other) {
		return other.GetComponent<ChestScript> () != null || other.GetComponent<TutorialChestScript> () != null;
	}

	public void Shoot () {
		actor.Shoot ();
	}

	public void StopShooting () {
		actor.StopShooting ();
	}

	/// <summary>
	/// Shows the actor's health, clamped to 0..MaxHealth, in the progress context.
	/// </summary>
	public void Heal () {
		ProgressStats.pc.PlayerHealth = Mathf.Clamp (actor.CurrentHealth, 0, actor.MaxHealth);
	}

	public void TeleportPlayer () {
		if (TeleportPoint != null) {
			transform.position = TeleportPoint.position;
		}
	}
}
