/*
 * Declares two handler delegates, one taking a CEvent and one taking nothing.
 */
namespace UnionAssets.FLE
{
	public delegate void DataEventHandlerFunction(CEvent e);
	public delegate void EventHandlerFunction();
}
