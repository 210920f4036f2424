/*
 * Holds one VIP grade row: integer flags and counts, float rates, and a list of up to three
 * benefit lines. The constructor fills every field from the base table. ChangeLocalizeData then
 * replaces the grade name and rebuilds the benefit list from the language file, and nothing else
 * changes after that.
 */
using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// The benefits of one VIP grade; the grade name and benefit lines are replaced by the language
	/// file.
	/// </summary>
	public class TableVipBenefitData
	{
		protected int _no;
		protected string _vipGrade;
		protected int _vipRequirePoint;
		/// <summary>
		/// Rate and bonus fields are floats parsed with InvariantCulture, so '.' is the decimal
		/// separator on every device.
		/// </summary>
		protected float _vipAutoSpeedRate;
		protected int _vipMarketEnable;
		protected int _vipAttendDoubleBonus;
		protected int _vipEventDungeon;
		protected float _vipCostIncrease;
		protected int _vipGemAttackChance;
		protected float _vipCashbackRatio;
		protected float _vipDungeonGoldBonus;
		protected float _vipDungeonExpBonus;
		protected float _vipCreatureDropBonus;
		protected float _vipPvpVictoryBonus;
		protected int _vipContinueCount;
		protected int _vipFreeGachaCount;
		/// <summary>
		/// The getter returns this same list object, so a caller holding it sees the contents
		/// cleared and refilled when ChangeLocalizeData runs.
		/// </summary>
		protected List<string> _vipGradeBonusScriptList = new List<string>();

		/// <summary>
		/// Columns: 0 grade number, 1 grade name, 2 points needed, 3 auto speed rate, 4 VIP market
		/// (1 = on), 5 double attendance, 6 event dungeon, 7 cost increase, 8 gem attack chance,
		/// 9 cashback ratio, 10-13 gold, exp, drop and PvP victory bonus, 14 continues, 15 free
		/// gambles, 16-18 benefit lines ("-1" = empty slot).
		/// </summary>
		public TableVipBenefitData(string[] splitData)
		{
			// The first 16 cells are read one per field, and the loop below then reads cells 16 to
			// 18. A row therefore needs at least 19 cells, or IndexOutOfRangeException is thrown.
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			_vipGrade = splitData[dataIndex++];
			_vipRequirePoint = Convert.ToInt32(splitData[dataIndex++]);
			_vipAutoSpeedRate = Convert.ToSingle(splitData[dataIndex++], System.Globalization.CultureInfo.InvariantCulture);
			_vipMarketEnable = Convert.ToInt32(splitData[dataIndex++]);
			_vipAttendDoubleBonus = Convert.ToInt32(splitData[dataIndex++]);
			_vipEventDungeon = Convert.ToInt32(splitData[dataIndex++]);
			_vipCostIncrease = Convert.ToSingle(splitData[dataIndex++], System.Globalization.CultureInfo.InvariantCulture);
			_vipGemAttackChance = Convert.ToInt32(splitData[dataIndex++]);
			_vipCashbackRatio = Convert.ToSingle(splitData[dataIndex++], System.Globalization.CultureInfo.InvariantCulture);
			_vipDungeonGoldBonus = Convert.ToSingle(splitData[dataIndex++], System.Globalization.CultureInfo.InvariantCulture);
			_vipDungeonExpBonus = Convert.ToSingle(splitData[dataIndex++], System.Globalization.CultureInfo.InvariantCulture);
			_vipCreatureDropBonus = Convert.ToSingle(splitData[dataIndex++], System.Globalization.CultureInfo.InvariantCulture);
			_vipPvpVictoryBonus = Convert.ToSingle(splitData[dataIndex++], System.Globalization.CultureInfo.InvariantCulture);
			_vipContinueCount = Convert.ToInt32(splitData[dataIndex++]);
			_vipFreeGachaCount = Convert.ToInt32(splitData[dataIndex++]);
			// Slots equal to "-1" are dropped rather than stored as empty entries, so later lines
			// move up: cells "A", "-1", "B" give the list ["A", "B"], with "B" at index 1. The
			// match is exact, so " -1" or "-1.0" is kept as text.
			for (int i = 0; i < 3; ++i, ++dataIndex)
			{
				if (splitData[dataIndex] != "-1")
					_vipGradeBonusScriptList.Add(splitData[dataIndex]);
			}
		}

		public int no { get { return _no; } }
		public string vipGrade { get { return _vipGrade; } }
		public int vipRequirePoint { get { return _vipRequirePoint; } }
		public float vipAutoSpeedRate { get { return _vipAutoSpeedRate; } }
		public int vipMarketEnable { get { return _vipMarketEnable; } }
		public int vipAttendDoubleBonus { get { return _vipAttendDoubleBonus; } }
		public int vipEventDungeon { get { return _vipEventDungeon; } }
		public float vipCostIncrease { get { return _vipCostIncrease; } }
		public int vipGemAttackChance { get { return _vipGemAttackChance; } }
		public float vipCashbackRatio { get { return _vipCashbackRatio; } }
		public float vipDungeonGoldBonus { get { return _vipDungeonGoldBonus; } }
		public float vipDungeonExpBonus { get { return _vipDungeonExpBonus; } }
		public float vipCreatureDropBonus { get { return _vipCreatureDropBonus; } }
		public float vipPvpVictoryBonus { get { return _vipPvpVictoryBonus; } }
		public int vipContinueCount { get { return _vipContinueCount; } }
		public int vipFreeGachaCount { get { return _vipFreeGachaCount; } }
		public List<string> vipGradeBonusScriptList { get { return _vipGradeBonusScriptList; } }

		/// <summary>
		/// Takes the grade name, then the benefit lines ("-1" = empty slot), which replace the
		/// old lines.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			// An empty list throws ArgumentOutOfRangeException here, before the old benefit lines
			// are cleared.
			_vipGrade = localizeString[0];
			// Clearing first keeps the base-table lines from mixing with the language lines. The
			// new count follows how many columns the language row has after the name, not the
			// fixed three slots of the constructor.
			_vipGradeBonusScriptList.Clear();
			for (int i = 1; i < localizeString.Count; ++i)
			{
				if (localizeString[i] != "-1")
					_vipGradeBonusScriptList.Add(localizeString[i]);
			}
		}
	}
}
