/*
 * Lists the triangulation modes Unconstrained, Constrained and Polygon, numbered zero to two.
 */
namespace Poly2Tri.Triangulation
{
	public enum TriangulationMode
	{
		Unconstrained = 0,
		Constrained,
		Polygon,
	}
}
