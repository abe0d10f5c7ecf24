/// <summary>
/// Values of the "OfferState" key, which WeaponDealer also counts hub entries with: the discount
/// offer opens at 2 and the count resets at 3.
/// </summary>
public enum OfferState {
	Empty = 0,
	NoDiscount = 1,
	Discount = 2,
	Reset = 3
}
