/*
 * Holds one field object row: number, type, active range, skill number and prefab name.
 * TableObject keys these rows by object number.
 */
using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One field object.
	/// </summary>
	public class TableObjectData
	{
		protected int _no;
		protected ObjectType _type;
		protected int _activeRange;
		protected int _objectSkillNo;
		protected string _objectPrefabName;

		/// <summary>
		/// Columns: 0 number, 1 type, 2 active range, 3 skill, 4 prefab.
		/// </summary>
		public TableObjectData(string[] splitData)
		{
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			// The cast accepts any integer, so a value with no named ObjectType member is stored
			// without error.
			_type = (ObjectType)Convert.ToInt32(splitData[dataIndex++]);
			_activeRange = Convert.ToInt32(splitData[dataIndex++]);
			_objectSkillNo = Convert.ToInt32(splitData[dataIndex++]);
			// The prefab name is stored as it is; an empty cell gives an empty string.
			_objectPrefabName = splitData[dataIndex++];
		}

		public int no { get { return _no; } }
		public ObjectType type { get { return _type; } }
		public int activeRange { get { return _activeRange; } }
		public int objectSkillNo { get { return _objectSkillNo; } }
		public string objectPrefabName { get { return _objectPrefabName; } }
	}
}
