/// <summary>
/// Kind of a daily reward: hard cash, soft cash or a weapon.
/// </summary>
public enum Currency {
	Hard,
	Soft,
	Weapon
}
