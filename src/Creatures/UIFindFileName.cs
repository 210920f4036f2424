namespace Creatures
{
	/// <summary>
	/// Sprite names kept in the tables.
	/// </summary>
	public static class UIFindFileName
	{
		/// <summary>
		/// The element's icon (TableBattleAssist, row = element).
		/// </summary>
		public static string GetElementalIconFileName(ElementalType elemental)
		{
			return TableBattleAssist.GetElementalIcon((int)elemental);
		}
	}
}
