/// <summary>
/// Purchase transaction outcomes with explicit codes 0 through 3.
/// </summary>
public enum InAppPurchaseState
{
	Purchased = 0,
	Failed	  = 1,
	Deferred  = 2,
	Restored  = 3,
}
