/*
 * Declares a class that derives from GSingleton of itself and adds no members.
 */
using UnityEngine;

namespace Creatures
{
	public class StorageShop : GSingleton<StorageShop> {
	}
}
