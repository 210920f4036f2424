using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Registers the shared panels (deck, inventory) under this object on Awake, as
	/// PopupUIInitializer does for the popups, so views can attach them by AttachUINo.
	/// </summary>
	public class AttachUIInitializer : MonoBehaviour
	{
		public void Awake()
		{
			ContentsViewBase.InitializeAttachUI(this.gameObject);
		}
	}
}
