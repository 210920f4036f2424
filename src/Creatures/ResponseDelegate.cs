/*
 * Declares a callback signature that receives a creatures.Response message and returns nothing.
 */
namespace Creatures
{
	public delegate void ResponseDelegate(creatures.Response msg);
}
