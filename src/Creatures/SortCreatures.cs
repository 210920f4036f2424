/*
 * Orders creature data for the inventory. Compare picks a chain of three keys by the sort type,
 * Then reads the next key only while the result is still a tie, and CompareKey reads one key from
 * the creature or the creature table. The creature id settles whatever is left, and the descending
 * flag decides the final sign.
 */
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// Inventory order, with the keys of StorageUser.MakeCreatureNoListForSort: cost, level and
	/// rarity run high to low, elemental low to high, and the creature id breaks the last tie.
	/// Not descending turns the whole order round.
	/// </summary>
	public class SortCreatures : IComparer<CreatureData>
	{
		private InvenSortType _sortType;
		private bool _isDescending;

		public SortCreatures(InvenSortType sortType, bool isDescending = false)
		{
			_sortType = sortType;
			_isDescending = isDescending;
		}

		public int Compare(CreatureData x, CreatureData y)
		{
			int result = 0;
			// Each sort type has its own tie-break chain: Cost, then rarity, then level;
			// Elemental, then rarity, then level; Level, then rarity, then elemental; Rarity, then
			// level, then cost.
			switch (_sortType)
			{
			case InvenSortType.Cost:
				result = Then(Then(CompareKey(x, y, InvenSortType.Cost), x, y, InvenSortType.Rarity), x, y, InvenSortType.Level);
				break;
			case InvenSortType.Elemental:
				result = Then(Then(CompareKey(x, y, InvenSortType.Elemental), x, y, InvenSortType.Rarity), x, y, InvenSortType.Level);
				break;
			case InvenSortType.Level:
				result = Then(Then(CompareKey(x, y, InvenSortType.Level), x, y, InvenSortType.Rarity), x, y, InvenSortType.Elemental);
				break;
			case InvenSortType.Rarity:
				result = Then(Then(CompareKey(x, y, InvenSortType.Rarity), x, y, InvenSortType.Level), x, y, InvenSortType.Cost);
				break;
			}
			// Any other sort type leaves the result at 0, so only the id orders those creatures.
			if (0 == result)
			{
				result = x.creatureId.CompareTo(y.creatureId);
			}
			// Example: sorting by cost, x costs 5 and y costs 3, so CompareKey gives -1 and x
			// comes first when descending. In the default order this becomes 1, so y comes first.
			return _isDescending ? result : -result;
		}

		private static int Then(int result, CreatureData x, CreatureData y, InvenSortType key)
		{
			return (0 != result) ? result : CompareKey(x, y, key);
		}

		private static int CompareKey(CreatureData x, CreatureData y, InvenSortType key)
		{
			switch (key)
			{
			case InvenSortType.Cost:
				return TableCreature.GetCost(y.tableIndex).CompareTo(TableCreature.GetCost(x.tableIndex));
			case InvenSortType.Level:
				return y.level.CompareTo(x.level);
			case InvenSortType.Rarity:
				return TableCreature.GetRarity(y.tableIndex).CompareTo(TableCreature.GetRarity(x.tableIndex));
			case InvenSortType.Elemental:
				return ((int)x.elemental).CompareTo((int)y.elemental);
			}
			return 0;
		}
	}
}
