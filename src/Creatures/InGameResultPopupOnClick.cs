using UnityEngine;

namespace Creatures {
/// <summary>
/// In game result popup on click.
/// </summary>
public class InGameResultPopupOnClick : MonoBehaviour {
	#region Private Method.
	void OnClick() {
		// Set once and never reset here, so the exp loops that read it end early.
		GameHandler.gameMain.inGameResultPopup.isEnableDirectionCancel = true;
	}
	#endregion
}
}
