using UnityEngine;
using BehaviorDesigner.Runtime.Tactical;

/// <summary>
/// A gun without ballistics: rounds in a clip, a reload when it runs dry, and each shot damages the
/// nearest living actor on the line of fire within range.
/// </summary>
public class ProjectileWeapon : MonoBehaviour, IWeapon {

	public WeaponType weaponType;
	public float Damage = 10;
	public float WeaponRange = 30;
	public int ClipSize = 10;

	/// <summary>
	/// Seconds a reload takes.
	/// </summary>
	public float ReloadSpeed = 2;

	/// <summary>
	/// Seconds between shots, so continuous fire does not empty the clip in a few frames.
	/// </summary>
	public float FireInterval = 0.2f;

	/// <summary>
	/// Fires along the weapon's facing instead of at the given point (set for enemies).
	/// </summary>
	public bool ForwardShooting;

	/// <summary>
	/// How far from the line of fire an actor is still hit.
	/// </summary>
	public float HitRadius = 1;

	/// <summary>
	/// Ammo display, shown for the player's weapon.
	/// </summary>
	public GameObject GUIContext;

	public int Rounds;
	public bool Reloading;
	float nextShotTime;
	float reloadDoneTime;

	public Actor Holder { get; set; }

	public WeaponType Type {
		get { return weaponType; }
	}

	public void Init () {
		Rounds = ClipSize;
		Reloading = false;
	}

	public void ShowGUIContext (bool show) {
		if (GUIContext != null) {
			GUIContext.SetActive (show);
		}
	}

	/// <summary>
	/// Fires one round at the point (Vector3.zero or ForwardShooting: straight ahead).
	/// </summary>
	public void Shoot (Vector3 target) {
		if (Reloading || Time.time < nextShotTime) {
			return;
		}
		if (Rounds <= 0) {
			Reload ();
			return;
		}
		Rounds--;
		nextShotTime = Time.time + FireInterval;
		Vector3 origin = transform.position;
		Vector3 direction = ForwardShooting || target == Vector3.zero ? transform.rotation * Vector3.forward : (target - origin).normalized;
		IDamageable hit = FindTarget (origin, direction);
		if (hit != null) {
			hit.Damage (Damage);
		}
		if (Rounds == 0) {
			Reload ();
		}
	}

	public void Reload () {
		if (Reloading || Rounds == ClipSize) {
			return;
		}
		Reloading = true;
		reloadDoneTime = Time.time + ReloadSpeed;
	}

	void Update () {
		if (Reloading && Time.time >= reloadDoneTime) {
			Rounds = ClipSize;
			Reloading = false;
		}
	}

	IDamageable FindTarget (Vector3 origin, Vector3 direction) {
		IDamageable best = null;
		float bestDistance = WeaponRange;
		foreach (WeaponSocketHandler handler in WeaponSocketHandler.Active.ToArray ()) {
			if (handler == null) {
				WeaponSocketHandler.Active.Remove (handler);
				continue;
			}
			IDamageable target = handler.GetComponent<IDamageable> ();
			if (target == null || !target.IsAlive () || ReferenceEquals (target, Holder)) {
				continue;
			}
			// Distance along the line of fire, then off it.
			Vector3 toTarget = handler.transform.position - origin;
			float along = Vector3.Dot (toTarget, direction);
			if (along < 0 || along > bestDistance || (toTarget - direction * along).magnitude > HitRadius) {
				continue;
			}
			best = target;
			bestDistance = along;
		}
		return best;
	}
}
