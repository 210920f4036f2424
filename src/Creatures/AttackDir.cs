namespace Creatures
{
	/// <summary>
	/// The eight neighbouring directions of a tile, in the column order of TableDirection and
	/// TableRange (LT, T, RT, L, R, LB, B, RB); they index CreatureGameData's attackDirArray and
	/// name the attack arrow's children. Start ("no direction yet") and None lie below TopLeft,
	/// Max just past BottomRight, so a loop from TopLeft to Max meets only the eight.
	/// </summary>
	public enum AttackDir
	{
		Start = -2,
		None = -1,
		TopLeft = 0,
		Top,
		TopRight,
		Left,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
		Max,
	}
}
