/// <summary>
/// Which role a ChestScript plays: the dealer's shop chest, a raid chest or the camp's main chest.
/// </summary>
public enum ChestSort {
	ShopChest,
	ScavangeChest,
	MainChest
}
