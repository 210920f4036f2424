/*
 * Closes itself whenever the single button part, wired up during initialization, is clicked.
 */
using UnityEngine;
namespace Creatures
{
    public class CreditPopup : PopupBase
    {
		#region Inspector

		public enum Parts
		{
			ButtonSprite = 1,
		}

		UIButton _buttonSprite;

		#endregion

		public override void OnInitialize()
		{
			_buttonSprite = GetPart<UIButton>(Parts.ButtonSprite);
			EventDelegate.Add(_buttonSprite.onClick, ClosePopup);
		}
	}
}
