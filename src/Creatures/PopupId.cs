namespace Creatures
{
	/// <summary>
	/// Keys of GlobalSystemPopup.OpenPopup/ClosePopup(int): while a key holds the popup, opens
	/// without a key are ignored.
	/// </summary>
	public static class PopupId
	{
		public const int SinglePopup = 1;
	}
}
