/// <summary>
/// Nine anchors on a 3×3 grid, where row is value / 3 and column is value % 3. For example,
/// LowerMiddle 7 gives row 2, column 1.
/// </summary>
public enum ScreenPosition
{
	UpperLeft = 0,
	UpperMiddle = 1,
	UpperRight = 2,

	Left = 3,
	Middle = 4,
	Right = 5,

	LowerLeft = 6,
	LowerMiddle = 7,
	LowerRight = 8
}
