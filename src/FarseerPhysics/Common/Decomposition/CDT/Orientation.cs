/*
 * Lists the orientations CW, CCW and Collinear, numbered zero to two.
 */
namespace FarseerPhysics.Common.Decomposition.CDT
{
	public enum Orientation
	{
		CW = 0,
		CCW,
		Collinear,
	}
}
