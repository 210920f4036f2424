/*
 * Loads the battle assist table from a tab-separated text resource into a dictionary keyed by each
 * row's number, and serves it through static getters on the singleton instance. The constructor
 * reads every line after the header, strips any trailing carriage return, splits the line on tabs
 * and builds one TableBattleAssistData per row. That data constructor maps fixed column positions
 * to elemental matchups, combo values, effect names and colors. Every getter indexes the same
 * dictionary, so a number with no row throws KeyNotFoundException. The combo and elemental color
 * helpers use a combo point or an elemental type directly as the row number.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// One row of the table; its fields are set only in the constructor and are read through
	/// getters.
	/// </summary>
	public class TableBattleAssistData
	{
		protected int						_no;
		protected ElementalType				_elemental;				// 속성
		protected string					_elementalIcon;			// 속성 아이콘
		protected float						_vsFire;				// 화속성과의 상성
		protected float						_vsWater;				// 물속성과의 상성
		protected float						_vsForest;				// 자연속성과의 상성
		protected float						_vsLight;				// 빛속성과의 상성
		protected float						_vsDark;				// 어둠속성과의 상성
		protected float						_vsNeutral;				// 무속성과의 상성
		protected float						_comboRate;				// 콤보 기본 비율
		protected int						_comboEnergyCharge;		// 콤보시 에너지 충전 기본값
		protected string					_attackEffect;			// 일반 공격 타점별 이펙트
		protected string					_criticalEffect;		// 크리티컬 타점 이펙트
		protected string					_elementalColor;		// 수치 표시 글자색
		protected int						_comboColorR;			// 콤보수에 따른 변경 글자색 값 R
		protected int						_comboColorG;			// 콤보수에 따른 변경 글자색 값 G
		protected int						_comboColorB;			// 콤보수에 따른 변경 글자색 값 B
		protected string					_attackColor;			// 데미지 타격별 표시 글자색
		protected string					_comboColor;			// 콤보 수별 표시 글자색

		/// <summary>
		/// Expects at least 19 columns in fixed order. Index 0 is the row key, 1 is the elemental
		/// type as an integer, 2 is a string, 3 to 9 are floats, 10 and 14 to 16 are integers, and
		/// the rest are kept as raw strings. A shorter array throws IndexOutOfRangeException, and a
		/// non-numeric cell in a numeric column throws FormatException.
		/// </summary>
		public TableBattleAssistData(string[] splitData)
		{
			_no						= Convert.ToInt32(splitData[0]);
			// The cast does not check that the number is a defined ElementalType member; an
			// unknown number is stored as it is.
			_elemental				= (ElementalType)Convert.ToInt32(splitData[1]);
			_elementalIcon			= splitData[2];
			// Convert.ToSingle parses with the invariant culture, so a decimal point in the data
			// reads the same on every device.
			_vsFire					= Convert.ToSingle(splitData[3], CultureInfo.InvariantCulture);
			_vsWater				= Convert.ToSingle(splitData[4], CultureInfo.InvariantCulture);
			_vsForest				= Convert.ToSingle(splitData[5], CultureInfo.InvariantCulture);
			_vsLight				= Convert.ToSingle(splitData[6], CultureInfo.InvariantCulture);
			_vsDark					= Convert.ToSingle(splitData[7], CultureInfo.InvariantCulture);
			_vsNeutral				= Convert.ToSingle(splitData[8], CultureInfo.InvariantCulture);
			_comboRate				= Convert.ToSingle(splitData[9], CultureInfo.InvariantCulture);
			_comboEnergyCharge		= Convert.ToInt32(splitData[10]);
			_attackEffect			= splitData[11];
			_criticalEffect			= splitData[12];
			_elementalColor			= splitData[13];
			// The combo color channels are stored as integers and are only divided by 255 later,
			// in GetComboColorRGB.
			_comboColorR			= Convert.ToInt32(splitData[14]);
			_comboColorG			= Convert.ToInt32(splitData[15]);
			_comboColorB			= Convert.ToInt32(splitData[16]);
			_attackColor			= splitData[17];
			_comboColor				= splitData[18];
		}

		public int		no					{ get { return _no; } }
		public ElementalType	elemental	{ get { return _elemental; } }
		public string	elementalIcon		{ get { return _elementalIcon; } }
		public float	vsFire				{ get { return _vsFire; } }
		public float	vsWater				{ get { return _vsWater; } }
		public float	vsForest			{ get { return _vsForest; } }
		public float	vsLight				{ get { return _vsLight; } }
		public float	vsDark				{ get { return _vsDark; } }
		public float	vsNeutral			{ get { return _vsNeutral; } }
		public float	comboRate			{ get { return _comboRate; } }
		public int		comboEnergyCharge	{ get { return _comboEnergyCharge; } }
		public string	attackEffect		{ get { return _attackEffect; } }
		public string	criticalEffect		{ get { return _criticalEffect; } }
		public string	elementalColor		{ get { return _elementalColor; } }
		public int		comboColorR			{ get { return _comboColorR; } }
		public int		comboColorG			{ get { return _comboColorG; } }
		public int		comboColorB			{ get { return _comboColorB; } }
		public string	attackColor			{ get { return _attackColor; } }
		public string	comboColor			{ get { return _comboColor; } }
	}

	class TableBattleAssist : GSingleton<TableBattleAssist>
	{	
		/// <summary>
		/// Keyed by each row's no column, not by the row's line position in the file.
		/// </summary>
		readonly Dictionary<int, TableBattleAssistData>	_sheet	= new Dictionary<int, TableBattleAssistData>();
		private LocalizingNations _localize;

		public TableBattleAssist()
		{
			TextAsset textAss	= (TextAsset)ResourceLoader.LoadResource("TableData/199_BattleAssist", typeof(TextAsset));
			var stringSplit		= textAss.text.Split('\n');

			// Starting at 1 keeps the first line, the header row, from being parsed as data.
			for ( int i = 1 ; i < stringSplit.Length ; ++i )
			{
				// Splitting on the carriage return and keeping the first piece drops the trailing
				// \r of CRLF files, so the last column parses cleanly.
				string[] splitData		= stringSplit[i].Split('\r');
				string[] splitTemp		= splitData[0].Split('\t');
				// Blank lines, including the empty piece after a final newline, split into a
				// single field and are skipped here.
				if ( splitTemp.Length <= 1 )
				{
					continue;
				}

				var data = new TableBattleAssistData(splitTemp);
				// Add throws ArgumentException if two rows share a number, so each no must be
				// unique in the file.
				_sheet.Add(data.no, data);
			}
		}

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			// Counts only parsed rows; skipped blank lines are not included.
			return instance._sheet.Count;
		}

		public static TableBattleAssistData GetData(int tableNo)
		{
			return instance._sheet[tableNo];
		}

		public static Dictionary<int, TableBattleAssistData> GetSheet()
		{
			// Returns the live dictionary, not a copy, so any change a caller makes is seen by
			// every other getter.
			return instance._sheet;
		}

		/// <summary>
		/// Each getter looks the row up by its number and throws KeyNotFoundException when no such
		/// row exists.
		/// </summary>
		public static int	GetNo(int tableNo)							{ return instance._sheet[tableNo].no; }
		public static ElementalType	GetElemental(int tableNo)				{ return instance._sheet[tableNo].elemental; }
		public static string	GetElementalIcon(int tableNo)				{ return instance._sheet[tableNo].elementalIcon; }
		public static float	GetvsFire(int tableNo)						{ return instance._sheet[tableNo].vsFire; }
		public static float	GetvsWater(int tableNo)						{ return instance._sheet[tableNo].vsWater; }
		public static float	GetvsForest(int tableNo)					{ return instance._sheet[tableNo].vsForest; }
		public static float	GetvsLight(int tableNo)					{ return instance._sheet[tableNo].vsLight; }
		public static float	GetvsDark(int tableNo)						{ return instance._sheet[tableNo].vsDark; }
		public static float	GetvsNeutral(int tableNo)					{ return instance._sheet[tableNo].vsNeutral; }
		public static float	GetComboRate(int tableNo)					{ return instance._sheet[tableNo].comboRate; }
		public static int	GetComboEnergyCharge(int tableNo)			{ return instance._sheet[tableNo].comboEnergyCharge; }
		public static string	GetAttackEffect(int tableNo)			{ return instance._sheet[tableNo].attackEffect; }
		public static string	GetCriticalEffect(int tableNo)			{ return instance._sheet[tableNo].criticalEffect; }
		public static string	GetElementalColor(int tableNo)			{ return instance._sheet[tableNo].elementalColor; }
		public static int	GetComboColorR(int tableNo)				{ return instance._sheet[tableNo].comboColorR; }
		public static int	GetComboColorG(int tableNo)				{ return instance._sheet[tableNo].comboColorG; }
		public static int	GetComboColorB(int tableNo)				{ return instance._sheet[tableNo].comboColorB; }
		public static string	GetAttackColor(int tableNo)				{ return instance._sheet[tableNo].attackColor; }
		public static string	GetComboColor(int tableNo)				{ return instance._sheet[tableNo].comboColor; }

		// 콤보 컬러
		public static Color GetComboColorRGB(int comboPoint)
		{
			// The combo point is used as the row key, so a row must exist for every combo point
			// passed in. Each channel is divided by 255f: for R=255, G=128, B=0 the result is (1,
			// about 0.502, 0), and this Color constructor sets alpha to 1.
			Color tempColor = new Color(TableBattleAssist.GetComboColorR(comboPoint) / 255f, TableBattleAssist.GetComboColorG(comboPoint) / 255f, TableBattleAssist.GetComboColorB(comboPoint) / 255f);
			return tempColor;
		}
		
		// 속성 컬러
		public static string GetElementalColorStringForLabel(ElementalType elemental)
		{
			// Wraps the row's elementalColor string in square brackets, so a cell of ff8800 gives
			// [ff8800]. The enum's integer value is the row key, so rows must be numbered to match
			// ElementalType values.
			StringBuilder sb = new StringBuilder();
			sb.Append("[");
			sb.Append(TableBattleAssist.GetElementalColor( (int)elemental ));
			sb.Append("]");
			return sb.ToString();
		}

		public static string GetExpectComboColorString(int comboPoint)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("[");
			// Same bracket wrapping as above, but it uses the comboColor column of the row whose
			// number equals the combo point.
			sb.Append(TableBattleAssist.GetComboColor(comboPoint));
			sb.Append("]");
			return sb.ToString();
		}
	}
}
