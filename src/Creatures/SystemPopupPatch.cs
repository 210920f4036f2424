/*
 * Shows download progress. SetProgress sets the bar's fill, and the SetDownloadingDesc overloads
 * write the message, one of them formatting a file name with zero-padded counts.
 */
namespace Creatures
{
	using UnityEngine;
	using System.Text;		// StringBuilder

	public class SystemPopupPatch : PopupBase
	{
		public enum Parts
		{
			Message		= 1,
			Progress	= 2,
		}

		private UILabel _message;
		private UISprite _progress;

		public override void OnInitialize()
		{
			_message = GetPart<UILabel>( Parts.Message );
			_progress = GetPart<UISprite>( Parts.Progress );
		}

		public void SetProgress( float value )
		{
			// The value goes straight to the NGUI fill amount, which covers 0 to 1.
			_progress.fillAmount = value;
		}

		public void SetDownloadingDesc( string fileName, int currentCount, int totalCount )
		{
			// Skipped only when the label already holds exactly the bare file name. The formatted
			// text also carries counts, so ("pack", 3, 12) gives "pack(03/12)" and later calls
			// still rewrite it.
			if ( _message.text.Equals( fileName ) == true )
				return;

			StringBuilder p_stringBuilder_01 = new StringBuilder();
			p_stringBuilder_01.AppendFormat( "{0}({1:D2}/{2:D2})", fileName, currentCount, totalCount );

			_message.text = p_stringBuilder_01.ToString();
		}

		public void SetDownloadingDesc( string desc )
		{
			StringBuilder p_stringBuilder_01 = new StringBuilder();
			p_stringBuilder_01.Append( desc );

			_message.text = p_stringBuilder_01.ToString();
		}
	}
}
