/*
 * Lists scenario numbers; with only None defined, Count equals one.
 */
namespace Creatures
{
	public enum ScenarioNo
	{
		None,
		Count,
	}
}
