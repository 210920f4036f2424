/// <summary>
/// Analytics hit kinds, numbered implicitly from PAGEVIEW 0 to TIMING 7.
/// </summary>
public enum GoogleAnalyticsHitType
{ 
	PAGEVIEW, 
	APPVIEW,
	EVENT, 
	TRANSACTION, 
	ITEM, 
	SOCIAL,
	EXCEPTION,
	TIMING
};
