/*
 * Groups the TriangleNet enums; the three result enums are internal, while NodeNumbering,
 * TriangulationAlgorithm and VertexType are public.
 */
namespace TriangleNet
{
	internal enum FindDirectionResult
	{
		Within = 0,
		Leftcollinear,
		Rightcollinear,
	}

	internal enum InsertVertexResult
	{
		Successful = 0,
		Encroaching,
		Violating,
		Duplicate,
	}

	internal enum LocateResult
	{
		InTriangle = 0,
		OnEdge,
		OnVertex,
		Outside,
	}

	/// <summary>
	/// Lists node numbering choices None, Linear and CuthillMcKee, starting at zero.
	/// </summary>
	public enum NodeNumbering
	{
		None = 0,
		Linear,
		CuthillMcKee,
	}

	public enum TriangulationAlgorithm
	{
		Dwyer = 0,
		Incremental,
		SweepLine,
	}

	public enum VertexType
	{
		InputVertex = 0,
		SegmentVertex,
		FreeVertex,
		DeadVertex,
		UndeadVertex,
	}
}
