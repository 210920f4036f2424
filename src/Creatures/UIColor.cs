using System;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Colours by side and by element. The player's side (player and friend creatures) and the
	/// enemy side take fixed colours; element colours come from TableBattleAssist (row = element).
	/// </summary>
	public static class UIColor
	{
		private static bool IsPlayerSide(CreatureType creatureType)
		{
			return creatureType == CreatureType.Player || creatureType == CreatureType.TestPlayer || creatureType == CreatureType.Friend;
		}

		public static Color GetHealthGaugeColor(CreatureType creatureType)
		{
			return IsPlayerSide(creatureType) ? new Color(0f, 1f, 0f) : Color.red;
		}

		public static Color GetAttackArrowColor(CreatureType creatureType)
		{
			return IsPlayerSide(creatureType) ? new Color(0f, 0f, 1f) : Color.red;
		}

		/// <summary>
		/// The element's colour, written "rrggbb" in the table.
		/// </summary>
		public static Color GetUIColor(ElementalType elemental)
		{
			string hex = TableBattleAssist.GetElementalColor((int)elemental);
			return new Color(Convert.ToInt32(hex.Substring(0, 2), 16) / 255f,
				Convert.ToInt32(hex.Substring(2, 2), 16) / 255f,
				Convert.ToInt32(hex.Substring(4, 2), 16) / 255f);
		}
	}
}
