using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One day-counted item.
	/// </summary>
	public class TableRetentionItemData
	{
		protected int _no;
		protected string _name;
		protected int _retentionDay;

		/// <summary>
		/// Columns: 0 number, 1 name, 2 days.
		/// </summary>
		public TableRetentionItemData(string[] splitData)
		{
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			_name = splitData[dataIndex++];
			_retentionDay = Convert.ToInt32(splitData[dataIndex++]);
		}

		public int no { get { return _no; } }
		public string name { get { return _name; } }
		public int retentionDay { get { return _retentionDay; } }

		/// <summary>
		/// Takes the language file's columns after the key, in this order: name.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			_name = localizeString[0];
		}
	}
}
