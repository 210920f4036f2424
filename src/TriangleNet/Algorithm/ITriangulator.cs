/*
 * Declares a triangulator that works on a Mesh and returns an int.
 */
namespace TriangleNet.Algorithm
{
	public interface ITriangulator
	{
		int Triangulate(Mesh mesh);
	}
}
