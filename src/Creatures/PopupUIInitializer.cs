/*
 * Passes its object to PopupBase.InitializePopupBase on Awake and calls DestroyAllView on destroy.
 */
using UnityEngine;

namespace Creatures
{
	public class PopupUIInitializer : MonoBehaviour
	{
		public void Awake ()
		{
			PopupBase.InitializePopupBase(this.gameObject);
		}

		public void OnDestroy()
		{
			PopupBase.DestroyAllView();
		}
	}
}
