/*
 * Declares a mesh format that imports a Mesh from a file and writes one to a file.
 */
namespace TriangleNet.IO
{
	public interface IMeshFormat
	{
		Mesh Import(string filename);
		void Write(Mesh mesh, string filename);
	}
}
