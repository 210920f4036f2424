namespace Creatures
{
	/// <summary>
	/// The layout width the UI is made for (720 on Android, portrait).
	/// </summary>
	public static class Resolution
	{
		public static float _androidWidth = 720f;
	}
}
