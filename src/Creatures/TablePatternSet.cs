using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Boss pattern steps: the attack direction set and the skill of each.
	/// </summary>
	class TablePatternSet : GSingleton<TablePatternSet>
	{
		Dictionary<int, TablePatternSetData> _sheet = new Dictionary<int, TablePatternSetData>();

		public TablePatternSet()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/131_PatternSet", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TablePatternSetData info = new TablePatternSetData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}
		}

		public static int GetAttackDirectionNo(int tableNo)
		{
			return instance._sheet[tableNo].attackDirectionNo;
		}

		public static int GetSkillNo(int tableNo)
		{
			return instance._sheet[tableNo].skillNo;
		}
	}
}
