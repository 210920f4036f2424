namespace Creatures
{
/// <summary>
/// Implicit values: KOR 1, USA 2, TWN 3, MARKETING 4, COUNT 5.
/// </summary>
public enum ServiceNation
    {
        /**< @brief None country */
        NONE = 0,
        /**< @brief Korea country */
        KOR,
        /**< @brief USA country */
        USA,
        /**< @brief Taiwan country */
        TWN,
        /**< @brief Korea Marketing country */
		MARKETING,
        /**< @brief No Use: Macro Value */
        COUNT
    };
}
