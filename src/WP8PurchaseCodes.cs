/// <summary>
/// Purchase result codes numbered implicitly from 0, with SUCCSES as the default.
/// </summary>
public enum WP8PurchaseCodes  {
	SUCCSES,
	CANCELED,
	ERROR,
	PURCHASED
}
