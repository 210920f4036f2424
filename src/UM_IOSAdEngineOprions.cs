/// <summary>
/// Ad engine choice, where iAdAppNetwork is 0 and therefore the default.
/// </summary>
public enum UM_IOSAdEngineOprions  {
	iAdAppNetwork,
	GoogleMobileAd
}
