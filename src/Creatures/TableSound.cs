/*
 * Loads the sound table into a dictionary of TableSoundData rows keyed by number and exposes each
 * column through static getters on one shared instance. Each row carries a type string, an integer
 * loop flag, start and loop delays, a volume and a resource name, all parsed once in the
 * constructor. This table has no localized text, so no reload step follows loading.
 */
#pragma warning disable 162
/* == Generated Data == */

using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
	public class TableSoundData
	{
        protected int _no;
        protected string _type;
        protected int _loopable;
        protected float _startDelay;
        protected float _loopDelay;
        protected float _volume;
        protected string _resourceName;

		/// <summary>
		/// Needs at least 7 fields; columns 0 and 2 must be integers and columns 3 to 5 numbers, or
		/// Convert throws FormatException.
		/// </summary>
		public TableSoundData(string[] splitData)
		{
			_no = System.Convert.ToInt32(splitData[0]);
			_type = splitData[1];
			// Stored as the table's integer, not a bool, so the reading code decides which values
			// mean looping.
			_loopable = System.Convert.ToInt32(splitData[2]);
			// Decimal text like "0.5" is read with the invariant culture, so it does not depend on
			// the device locale's decimal separator.
			_startDelay = System.Convert.ToSingle(splitData[3], System.Globalization.CultureInfo.InvariantCulture);
			_loopDelay = System.Convert.ToSingle(splitData[4], System.Globalization.CultureInfo.InvariantCulture);
			_volume = System.Convert.ToSingle(splitData[5], System.Globalization.CultureInfo.InvariantCulture);
			_resourceName = splitData[6];
		}

        public int no
        {
            get { return _no; }
        }
        public string type
        {
            get { return _type; }
        }
        public int loopable
        {
            get { return _loopable; }
        }
        public float startDelay
        {
            get { return _startDelay; }
        }
        public float loopDelay
        {
            get { return _loopDelay; }
        }
        public float volume
        {
            get { return _volume; }
        }
        public string resourceName
        {
            get { return _resourceName; }
        }

	}    
    
    class TableSound : GSingleton<TableSound>
    {
        private LocalizingNations _localize;
        private Dictionary<int, TableSoundData> _sheet = new Dictionary<int, TableSoundData>();

        public TableSound()
        {
            // Rows are split as in the other tables: header skipped, '\r' removed, blank lines
            // ignored.
            TextAsset loadData = (TextAsset)ResourceLoader.LoadResource("TableData/" + "900_Sound", typeof(TextAsset));
            string[] lines = loadData.text.Split('\n');

            for(int i = 1; i < lines.Length; ++i)
            {
                string[] lineSplitData = lines[i].Split('\r');
                string[] splitData = lineSplitData[0].Split('\t');

                if(splitData.Length <= 1)
                    continue;

                TableSoundData newData = new TableSoundData(splitData);
                // Dictionary.Add throws ArgumentException on a repeated row number.
                _sheet.Add(newData.no, newData);
            }
        }

#region Select TableClass
        public LocalizingNations localize
        {
            get { return _localize; }
        }
        
        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }

        /// <summary>
        /// No existence check, so an unknown number throws KeyNotFoundException with no log entry.
        /// </summary>
        public static TableSoundData GetData(int tableNo)
        {
            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableSoundData> GetSheet()
        {
            return instance._sheet;
        }

       public static int GetNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetNo");  }

            return instance._sheet[tableNo].no;
        }
        
        /// <summary>
        /// Static and taking an int, this is a separate overload from the parameterless
        /// object.GetType().
        /// </summary>
        public static string GetType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetType");  }

            return instance._sheet[tableNo].type;
        }
        
        public static int GetLoopable(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetLoopable");  }

            return instance._sheet[tableNo].loopable;
        }
       
        /// <summary>
        /// Returns the float parsed from column 3 in the constructor.
        /// </summary>
        public static float GetStartDelay(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetStartDelay");  }

            return instance._sheet[tableNo].startDelay;
        }
        
        public static float GetLoopDelay(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetLoopDelay");  }

            return instance._sheet[tableNo].loopDelay;
        }
        
        /// <summary>
        /// Returns the value from column 5 as read; no clamping happens here.
        /// </summary>
        public static float GetVolume(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetVolume");  }

            return instance._sheet[tableNo].volume;
        }
        
        /// <summary>
        /// Column 6 is the last one, where a '\r' would appear, but the constructor's line split
        /// has already removed it.
        /// </summary>
        public static string GetResourceName(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetResourceName");  }

            return instance._sheet[tableNo].resourceName;
        }
#endregion
    }
}
