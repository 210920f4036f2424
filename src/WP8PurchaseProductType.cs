/// <summary>
/// Product kinds Consumable 0 and Durable 1, so the default is Consumable.
/// </summary>
public enum WP8PurchaseProductType{
	Consumable = 0,
	Durable = 1
}
