using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Dungeon field objects by object number.
	/// </summary>
	class TableObject : GSingleton<TableObject>
	{
		Dictionary<int, TableObjectData> _sheet = new Dictionary<int, TableObjectData>();

		public TableObject()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/205_Object", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableObjectData info = new TableObjectData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}
		}

		public static ObjectType GetType(int tableNo)
		{
			return instance._sheet[tableNo].type;
		}

		public static int GetActiveRange(int tableNo)
		{
			return instance._sheet[tableNo].activeRange;
		}

		public static int GetObjectSkillNo(int tableNo)
		{
			return instance._sheet[tableNo].objectSkillNo;
		}

		public static string GetObjectPrefabName(int tableNo)
		{
			return instance._sheet[tableNo].objectPrefabName;
		}
	}
}
