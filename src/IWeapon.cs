using UnityEngine;

/// <summary>
/// A weapon an Actor holds and fires.
/// </summary>
public interface IWeapon {
	/// <summary>The actor holding the weapon.</summary>
	Actor Holder { get; set; }
	WeaponType Type { get; }
	/// <summary>Fires once at the given point (Vector3.zero: straight ahead).</summary>
	void Shoot(Vector3 target);
	/// <summary>Shows or hides the weapon's on-screen info (the player's weapon shows it).</summary>
	void ShowGUIContext(bool show);
	/// <summary>Readies the weapon after it is equipped.</summary>
	void Init();
}
