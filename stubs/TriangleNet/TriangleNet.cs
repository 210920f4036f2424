// Stand-in for Triangle.NET: empty types, only so the vendor interfaces in src/TriangleNet compile; the game never uses them.
namespace TriangleNet
{
	public class Mesh
	{
	}
}

namespace TriangleNet.Data
{
	public class Vertex
	{
	}

	public interface ITriangle
	{
	}
}

namespace TriangleNet.Geometry
{
	public class Point
	{
	}

	public class InputGeometry
	{
	}
}

namespace TriangleNet.Tools
{
	public class VoronoiRegion
	{
	}
}
