/*
 * Shows the experience and gold gained, read from GameHandler.gameData each time the popup opens.
 * The done button is wired to NextScene once, at initialization.
 */
namespace Creatures
{
	using UnityEngine;

	public class RaidRewardPopup : PopupBase
	{
		public enum Parts
		{
			MessageLabel	= 1,
			ExpValue		= 2,
			GoldValue		= 3,
			GPValue			= 4, 
			DoneButton		= 5
		};

		public override void OnInitialize()
		{
			EventDelegate.Add( base.GetPart<UIButton>( Parts.DoneButton ).onClick, NextScene );
		}

		public override void OpenPopup( bool isIndependent )
		{
			base.OpenPopup( isIndependent );

			// The message and GP labels are blanked on every open so that no text from an earlier
			// showing remains.
			base.GetPart<UILabel>( Parts.MessageLabel ).text = string.Empty;
			base.GetPart<UILabel>( Parts.ExpValue ).text = GameHandler.gameData.acquireExp.ToString();
			base.GetPart<UILabel>( Parts.GoldValue ).text = GameHandler.gameData.acquireGold.ToString();
			base.GetPart<UILabel>( Parts.GPValue ).text = string.Empty;
		}

		private void NextScene()
		{
		}
	}
}
