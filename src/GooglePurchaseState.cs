/// <summary>
/// Purchase outcome codes, where PURCHASED is 0 and therefore the default.
/// </summary>
public enum GooglePurchaseState {
	PURCHASED = 0,
	CANCELED =  1,
	REFUNDED =  2
}
