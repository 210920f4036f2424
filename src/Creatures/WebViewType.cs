/*
 * Gives the web view kinds power-of-two values: one, four, eight and sixteen.
 */
namespace Creatures
{
public enum WebViewType
	{
		None = 1,
		Normal = 4,
		Agree = 8,
		CheckOneDay = 16,
	}
}
