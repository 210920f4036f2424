// Stand-in for Poly2Tri: empty types, only so the vendor interface in src/Poly2Tri compiles; the game never uses them.
namespace Poly2Tri.Triangulation
{
	public class TriangulationPoint
	{
	}

	public abstract class TriangulationContext
	{
	}
}

namespace Poly2Tri.Triangulation.Delaunay
{
	public class DelaunayTriangle
	{
	}
}
