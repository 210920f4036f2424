/*
 * Declares a reader that turns a file name into InputGeometry.
 */
using TriangleNet.Geometry;

namespace TriangleNet.IO
{
	public interface IGeometryFormat
	{
		InputGeometry Read(string filename);
	}
}
