using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Puts every renderer below its object on one sorting layer, so a creature or a stone and
	/// its effects draw together.
	/// </summary>
	public class ChildSortingLayer : MonoBehaviour
	{
		public void UpdateSortingLayer(string layerName)
		{
			Util.SetSortingLayer(gameObject, layerName);
		}
	}
}
