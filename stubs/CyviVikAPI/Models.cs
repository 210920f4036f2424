// Stand-in for the CyviVikAPI.Models package-popup enums that the login answer's popup list is read with.
namespace CyviVikAPI.Models
{
	public enum popup_period
	{
		EVERYDAY,
		EVERYWEEK,
		EVERYMONTH,
	}

	public enum popup_type
	{
		MAIN,
		SHOP,
	}
}
