/*
 * Lists outcomes; None is minus one, so Victory is zero and Count, at six, equals the outcomes
 * after None.
 */
namespace Creatures
{
	public enum ResultState
	{
		None = -1,
		Victory,
		Defeat,
		Draw,
		Giveup,
		GoNextArea,
		Continue,
		Count,
	}
}
