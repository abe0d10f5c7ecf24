/// <summary>
/// Category index into WeaponManager.weapAttributes, saved as an int: the four weapon categories
/// first, then the non-weapon items.
/// </summary>
public enum WeaponClass {
	Pistol = 0,
	Rifle = 1,
	Shotgun = 2,
	Machinegun = 3,
	Item = 4
}
