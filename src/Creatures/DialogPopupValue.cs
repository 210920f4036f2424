/*
 * Holds the dialog illustration height that DialogPopup reads from its prefab in Awake.
 */
using UnityEngine;

namespace Creatures
{
	public class DialogPopupValue: MonoBehaviour
	{
		public float _dialogIllustYPos = 120f;
	}
}
