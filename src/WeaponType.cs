/// <summary>
/// Kind of a weapon; picks the actor's socket and animator stance.
/// </summary>
public enum WeaponType {
	Pistol,
	Machinegun,
	Rifle,
	Shotgun,
	GrenadeLauncher,
	SMG
}
