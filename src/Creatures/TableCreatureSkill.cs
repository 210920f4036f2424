using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
	public class TableCreatureSkillData
	{

		/// <summary>
		/// No
		/// </summary>
		protected int _no;

		/// <summary>
		/// ID
		/// </summary>
		protected string _iD;

		/// <summary>
		/// 이름
		/// </summary>
		protected string _name;

		/// <summary>
		/// 사용 캐릭터 종류
		/// </summary>
		protected SkillCasterType _caster;

		/// <summary>
		/// 스킬 타입(일반/액티브/패시브/버프/디버프)
		/// </summary>
		protected SkillPrimaryType _primaryType;

		/// <summary>
		/// 스킬 상세 타입(지속 데미지, 즉시 데미지, 지속 회복, 즉시 회복)
		/// </summary>
		protected SkillSecondaryType _secondaryType;

		/// <summary>
		/// 스킬 속성
		/// </summary>
		protected ElementalType _elemental;

		/// <summary>
		/// 공격 사거리
		/// </summary>
		protected int _range;

		/// <summary>
		/// 최대 에너지(필요 에너지)
		/// </summary>
		protected int _maxEnergy;

		/// <summary>
		/// 에너지 최대량
		/// </summary>
		protected int _maxEnergyStackCount;

		/// <summary>
		/// 최대 스킬 레벨
		/// </summary>
		protected int _maxSkillLevel;

		/// <summary>
		/// 지속 시간 (만료 시간)
		/// </summary>
		protected int _duration;

		/// <summary>
		/// 상세 타입에 따른 수치
		/// </summary>
		protected int _value;

		/// <summary>
		/// 배수 (1% 100)
		/// </summary>
		protected float _multi;

		/// <summary>
		/// 비율 (1% 0.01)
		/// </summary>
		protected float _ratio;

		/// <summary>
		/// 증가 수치
		/// </summary>
		protected int _increaseValue;

		/// <summary>
		/// 증가 배수
		/// </summary>
		protected float _increaseMulti;

		/// <summary>
		/// 증가 비율
		/// </summary>
		protected float _increaseRatio;

		/// <summary>
		/// 설명
		/// </summary>
		protected string _description;


		/// <summary>
		/// 시전 시 이펙트
		/// </summary>
		protected string _castingEffect;

		/// <summary>
		/// 발동 시, 스킬의 타겟 타입
		/// </summary>
		protected EffectTargetType _activeEffectTarget;

		/// <summary>
		/// 발동 시, 스킬의 출력 타입
		/// </summary>
		protected EffectActionType _activeEffectAction;

		/// <summary>
		/// 발동 시, 이펙트 유지시간 (1초 1000)
		/// </summary>
		protected float _activeEffectTime;

		/// <summary>
		/// 발동 시, 이펙트 제거시간 (1초 1000)
		/// </summary>
		protected float _activeEffectDestroyTime;

		/// <summary>
		/// 발동 시, 이펙트 범위
		/// </summary>
		protected EffectSprayType _activeEffectSpray;

		/// <summary>
		/// 발동 시, 스킬 이펙트
		/// </summary>
		protected string _activeEffect;

		/// <summary>
		/// 종료 시, 스킬의 타겟 타입
		/// </summary>
		protected EffectTargetType _afterEffectTarget;

		/// <summary>
		/// 종료 시, 이펙트 유지시간 (1초 1000)
		/// </summary>
		protected float _afterEffectTime;

		/// <summary>
		/// 종료 시, 이펙트 제거시간 (1초 1000)
		/// </summary>
		protected float _afterEffectDestroyTime;

		/// <summary>
		/// 종료 시, 스킬 이펙트
		/// </summary>
		protected string _afterEffect;

		/// <summary>
		/// 지속 이펙트
		/// </summary>
		protected string _durationEffect;

		/// <summary>
		/// 선딜 이펙트
		/// </summary>
		protected string _preturnEffect;

		/// <summary>
		/// 지속 아이콘
		/// </summary>
		protected string _durationIconName;


		/// <summary>
		/// 비활성 시 이펙트
		/// </summary>
		protected string _deactiveEffect;

		/// <summary>
		/// 스킬 사운드
		/// </summary>
		protected string _sound;

		/// <summary>
		/// 연계 스킬 번호(범위 번호)
		/// </summary>
		protected int _chainedSkillNo;

		/// <summary>
		/// 스킬 사용 시 능력치에 따른 에너지 증가수치
		/// </summary>
		protected int _skillActivePoint;

		/// <summary>
		/// 스킬 발동 시 현재 수행된 횟수
		/// </summary>
		protected int _skillRunCount;

		/// <summary>
		/// 1타수
		/// </summary>
		protected int _multiHitCount;

		/// <summary>
		/// 공격 타입(방어/사냥/시간)
		/// </summary>
		protected ActiveType _activePoint;

		/// <summary>
		///  대상 종족
		/// </summary>
		protected RaceType _targetRace;

		/// <summary>
		/// 대상 속성
		/// </summary>
		protected ElementalType _targetElemental;

		protected int _activeCombo;
		protected int _interval;


		/// <summary>
		/// Gets the no.
		/// </summary>
		/// <value>The no.</value>
		public int no
		{
			get { return _no; }
		}

		/// <summary>
		/// Gets the string ID.
		/// </summary>
		/// <value>The string ID.</value>
		public string iD
		{
			get { return _iD; }
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string name
		{
			get { return _name; }
		}
		
		/// <summary>
		/// Gets the type of the caster.
		/// </summary>
		/// <value>The type of the caster.</value>
		public SkillCasterType caster
		{
			get { return _caster; }
		}
		
		/// <summary>
		/// Gets the type of the primary.
		/// </summary>
		/// <value>The type of the primary.</value>
		public SkillPrimaryType primaryType
		{
			get { return _primaryType; }
		}
		
		/// <summary>
		/// Gets the type of the secondary.
		/// </summary>
		/// <value>The type of the secondary.</value>
		public SkillSecondaryType secondaryType
		{
			get { return _secondaryType; }
		}
		
		/// <summary>
		/// Gets the elemental.
		/// </summary>
		/// <value>The elemental.</value>
		public ElementalType elemental
		{
			get { return _elemental; }
		}
		
		/// <summary>
		/// Gets the range.
		/// </summary>
		/// <value>The range for.</value>
		public int range
		{
			get { return _range; }
		}

		/// <summary>
		/// Gets the maximum energy.
		/// </summary>
		/// <value>The maximum energy.</value>
		public int maxEnergy
		{
			get { return _maxEnergy; }
		}

		/// <summary>
		/// Gets the maximum energy stack count.
		/// </summary>
		/// <value>The maximum energy stack count.</value>
		public int maxEnergyStackCount
		{
			get { return _maxEnergyStackCount; }
		}

		/// <summary>
		/// Gets the maximum skill level.
		/// </summary>
		/// <value>The maximum skill level.</value>
		public int maxSkillLevel
		{
			get { return _maxSkillLevel; }
		}
		
		/// <summary>
		/// Gets the duration.
		/// </summary>
		/// <value>The duration time.</value>
		public int duration
		{
			get { return _duration; }
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <value>The value.</value>
		public int value
		{
			get { return _value; }
		}
		
		/// <summary>
		/// Gets the multi.
		/// </summary>
		/// <value>The multi.</value>
		public float multi
		{
			get { return _multi; }
		}
		
		/// <summary>
		/// Gets the ratio.
		/// </summary>
		/// <value>The ratio.</value>
		public float ratio
		{
			get { return _ratio; }
		}


		/// <summary>
		/// Gets the increase value.
		/// </summary>
		/// <value>The increase value.</value>
		public int increaseValue
		{
			get { return _increaseValue; }
		}
		
		/// <summary>
		/// Gets the increase multi.
		/// </summary>
		/// <value>The increase multi.</value>
		public float increaseMulti
		{
			get { return _increaseMulti; }
		}
		
		/// <summary>
		/// Gets the increase ratio.
		/// </summary>
		/// <value>The increase ratio.</value>
		public float increaseRatio
		{
			get { return _increaseRatio; }
		}
		
		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The description.</value>
		public string description
		{
			get { return _description; }
		}
		
		/// <summary>
		/// Gets the casting effect.
		/// </summary>
		/// <value>The casting effect.</value>
		public string castingEffect
		{
			get { return _castingEffect; }
		}
		
		/// <summary>
		/// Gets the type of the activate effect target.
		/// </summary>
		/// <value>The type of the activate effect target.</value>
		public EffectTargetType activeEffectTarget
		{
			get { return _activeEffectTarget; }
		}
		
		
		/// <summary>
		/// Gets the type of the activate effect action.
		/// </summary>
		/// <value>The type of the activate effect action.</value>
		public EffectActionType activeEffectAction
		{
			get { return _activeEffectAction; }
		}
		
		/// <summary>
		/// Gets the activate effect time.
		/// </summary>
		/// <value>The activate effect time.</value>
		public float activeEffectTime
		{
			get { return _activeEffectTime; }
		}
		
		/// <summary>
		/// Gets the activate effect destroy time.
		/// </summary>
		/// <value>The activate effect destroy time.</value>
		public float activeEffectDestroyTime
		{
			get { return _activeEffectDestroyTime; }
		}
		
		/// <summary>
		/// Gets the type of the activate effect spray.
		/// </summary>
		/// <value>The type of the activate effect spray.</value>
		public EffectSprayType activeEffectSpray
		{
			get { return _activeEffectSpray; }
		}
		
		/// <summary>
		/// Gets the activate effect.
		/// </summary>
		/// <value>The activate effect.</value>
		public string activeEffect
		{
			get { return _activeEffect; }
		}
		
		/// <summary>
		/// Gets the type of the after effect target.
		/// </summary>
		/// <value>The type of the after effect target.</value>
		public EffectTargetType afterEffectTarget
		{
			get { return _afterEffectTarget; }
		}
		
		/// <summary>
		/// Gets the after effect time.
		/// </summary>
		/// <value>The after effect time.</value>
		public float afterEffectTime
		{
			get { return _afterEffectTime; }
		}
		
		/// <summary>
		/// Gets the after effect destroy time.
		/// </summary>
		/// <value>The after effect destroy time.</value>
		public float afterEffectDestroyTime
		{
			get { return _afterEffectDestroyTime; }
		}
		
		/// <summary>
		/// Gets the after effect.
		/// </summary>
		/// <value>The after effect.</value>
		public string afterEffect
		{
			get { return _afterEffect; }
		}
		
		/// <summary>
		/// Gets the duration effect.
		/// </summary>
		/// <value>The duration effect.</value>
		public string durationEffect
		{
			get { return _durationEffect; }
		}

		/// <summary>
		/// Gets the preturn effect.
		/// </summary>
		/// <value>The preturn effect.</value>
		public string preturnEffect
		{
			get { return _preturnEffect; }
		}

		/// <summary>
		/// Gets the icon name of the duration.
		/// </summary>
		/// <value>The icon name of the duration.</value>
		public string durationIconName
		{
			get { return _durationIconName; }
		}

		/// <summary>
		/// Gets the effects spawned when skill is deactivated.
		/// </summary>
		/// <value>The effects spawned when skill is deactivated.</value>
		public string deactiveEffect
		{
			get { return _deactiveEffect; }
		}

		/// <summary>
		/// Gets the sound.
		/// </summary>
		/// <value>The sound.</value>
		public string sound
		{
			get { return _sound; }
		}

		/// <summary>
		/// Gets the chained skill no.
		/// </summary>
		/// <value>The chained skill no.</value>
		public int chainedSkillNo
		{
			get { return _chainedSkillNo; }
		}

		/// <summary>
		/// Gets the skill active point.
		/// </summary>
		/// <value>The skill active point.</value>
		public int skillActivePoint
		{
			get { return _skillActivePoint; }
		}

		/// <summary>
		/// Gets the skill run count.
		/// </summary>
		/// <value>The skill run count.</value>
		public int skillRunCount
		{
			get { return _skillRunCount; }
		}

		/// <summary>
		/// Gets the multi hit count.
		/// </summary>
		/// <value>The multi hit count.</value>
		public int multiHitCount
		{
			get { return _multiHitCount; }
		}

		/// <summary>
		/// Gets the type of the active.
		/// </summary>
		/// <value>The type of the active.</value>
		public ActiveType activePoint
		{
			get { return _activePoint; }
		}

		/// <summary>
		/// Gets the type of the target race.
		/// </summary>
		/// <value>The type of the target race.</value>
		public RaceType targetRace
		{
			get { return _targetRace; }
		}

		/// <summary>
		/// Gets the type of the target elemental.
		/// </summary>
		/// <value>The type of the target elemental.</value>
		public ElementalType targetElemental
		{
			get { return _targetElemental; }
		}

		public int activeCombo
		{
			get { return _activeCombo; }
		}

		public int interval
		{
			get { return _interval; }
		}


		/// <summary>
		/// Nos, ID
		/// </summary>
		/// <param name="splitData">Split data.</param>
		public TableCreatureSkillData(string[] splitData)
		{
			// The column order here must match the 120_CreatureSkill table exactly. Each row needs
			// at least 44 columns, or the indexer throws.
			_no = System.Convert.ToInt32(splitData[0]);
			_iD = splitData[1];
			_name =splitData[2];
			// The enum casts accept any integer without a check, so a number not defined in the
			// enum is stored as it is.
			_caster = (SkillCasterType)System.Convert.ToInt32(splitData[3]);
			_primaryType = (SkillPrimaryType)System.Convert.ToInt32(splitData[4]);
			_secondaryType = (SkillSecondaryType)System.Convert.ToInt32(splitData[5]);
			_elemental = (ElementalType)System.Convert.ToInt32(splitData[6]);
			_range = System.Convert.ToInt32(splitData[7]);
			_maxEnergy = System.Convert.ToInt32(splitData[8]);
			_maxEnergyStackCount = System.Convert.ToInt32(splitData[9]);
			_maxSkillLevel = System.Convert.ToInt32(splitData[10]);
			_duration = System.Convert.ToInt32(splitData[11]);
			_value = System.Convert.ToInt32(splitData[12]);
			// Decimals are read with the invariant culture, so the table's decimal points do not
			// depend on the device locale.
			_multi = System.Convert.ToSingle(splitData[13], System.Globalization.CultureInfo.InvariantCulture);
			_ratio = System.Convert.ToSingle(splitData[14], System.Globalization.CultureInfo.InvariantCulture);
			_increaseValue = System.Convert.ToInt32(splitData[15]);
			_increaseMulti = System.Convert.ToSingle(splitData[16], System.Globalization.CultureInfo.InvariantCulture);
			_increaseRatio = System.Convert.ToSingle(splitData[17], System.Globalization.CultureInfo.InvariantCulture);
			_description = splitData[18];
			_castingEffect = splitData[19];
			_activeEffectTarget = (EffectTargetType)System.Convert.ToInt32(splitData[20]);
			_activeEffectAction = (EffectActionType)System.Convert.ToInt32(splitData[21]);
			_activeEffectTime = System.Convert.ToSingle(splitData[22], System.Globalization.CultureInfo.InvariantCulture);
			_activeEffectDestroyTime = System.Convert.ToSingle(splitData[23], System.Globalization.CultureInfo.InvariantCulture);
			_activeEffectSpray = (EffectSprayType)System.Convert.ToInt32(splitData[24]);
			_activeEffect = splitData[25];
			_afterEffectTarget = (EffectTargetType)System.Convert.ToInt32(splitData[26]);
			_afterEffectTime = System.Convert.ToSingle(splitData[27], System.Globalization.CultureInfo.InvariantCulture);
			_afterEffectDestroyTime = System.Convert.ToSingle(splitData[28], System.Globalization.CultureInfo.InvariantCulture);
			_afterEffect = splitData[29];
			_durationEffect = splitData[30];
			_preturnEffect = splitData[31];
			_durationIconName = splitData[32];
			_deactiveEffect = splitData[33];
			_sound = splitData[34];
			_chainedSkillNo = System.Convert.ToInt32(splitData[35]);
			_skillActivePoint = System.Convert.ToInt32(splitData[36]);
			_skillRunCount = System.Convert.ToInt32(splitData[37]);
			_multiHitCount = System.Convert.ToInt32(splitData[38]);
			_activePoint = (ActiveType)System.Convert.ToInt32(splitData[39]);
			_targetRace = (RaceType)System.Convert.ToInt32(splitData[40]);
			_targetElemental = (ElementalType)System.Convert.ToInt32(splitData[41]);
			_activeCombo = System.Convert.ToInt32(splitData[42]);
			_interval = System.Convert.ToInt32(splitData[43]);
		}

		/// <summary>
		/// Index 0 is the name and index 1 is the description. The list needs at least two entries
		/// or the indexer throws.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			_name = localizeString[0];
			_description = localizeString[1];
		}
	}

	/// <summary>
	/// Skill 종류들.
	/// </summary>
	class TableCreatureSkill : GSingleton<TableCreatureSkill>
	{
		private Dictionary<int, TableCreatureSkillData> _sheet = new Dictionary<int, TableCreatureSkillData>();
		private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
		private LocalizingNations _localize;

		public LocalizingNations localize
		{
			get { return _localize; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TableCreatureSkill"/> class.
		/// </summary>
		public TableCreatureSkill()
		{
			// 테이블 데이터 로딩(전체 테이블 정보)			
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/120_CreatureSkill", typeof(TextAsset));
			// Rows split on '\n', and any '\r' is cut off below, so the file can use either LF or
			// CRLF line endings.
			string[] splitted = textAsset.text.Split('\n');
			
			// Row 0 is the header and is skipped.
			for (int i=1; i<splitted.Length; i++)
			{
				string[] tabSplitted = splitted[i].Split('\r');
				string[] data = tabSplitted[0].Split('\t');
				
				// 공백이 껴 있기 때문에
				if (data.Length <= 1)
					continue;

				// Add throws on a repeated skill number, so numbers must be unique within the
				// table.
				TableCreatureSkillData tableData = new TableCreatureSkillData(data);
				_sheet.Add(tableData.no, tableData);
			}

            // 테이블 데이터에 필요한 번역 데이터 로딩(이름, 설명 등)
            ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
		}

		/// <summary>
		/// Gets the table count.
		/// </summary>
		/// <returns>The table count.</returns>
		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}
		
		/// <summary>
		/// Gets the data.
		/// </summary>
		/// <returns>The data.</returns>
		/// <param name="tableNo">Table no.</param>
		public static TableCreatureSkillData GetData(int tableNo)
		{
			// This throws KeyNotFoundException for an unknown number. The getters below do the
			// same, because their ContainsKey blocks are empty.
			return instance._sheet[tableNo];
		}
		
		/// <summary>
		/// Gets the sheet.
		/// </summary>
		/// <returns>The sheet.</returns>
		public static Dictionary<int, TableCreatureSkillData> GetSheet()
		{
			// This returns the live dictionary, not a copy, so changes made by callers affect
			// every lookup.
			return instance._sheet;
		}
		
		
		/// <summary>
		/// Gets the no.
		/// </summary>
		/// <returns>The no.</returns>
		/// <param name="tableNo">Table no.</param>
		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].no;
		}
		
		/// <summary>
		/// Gets the ID.
		/// </summary>
		/// <returns>The ID.</returns>
		/// <param name="tableNo">Table no.</param>
		public static string GetID(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].iD;
		}
		
		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns>The name.</returns>
		/// <param name="tableNo">Table no.</param>
		public static string GetName(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}

            // If the language has changed since the last load, names and descriptions are reloaded
            // before they are read.
            if (instance.localize != GSingleton<StringTableLoader>.instance.localizing)
                instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
					
			return instance._sheet[tableNo].name;
		}
		
		/// <summary>
		/// Gets the type of the caster.
		/// </summary>
		/// <returns>The caster.</returns>
		/// <param name="tableNo">Table no.</param>
		public static SkillCasterType GetCaster(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].caster;
		}
		
		/// <summary>
		/// Gets the type of the primary.
		/// </summary>
		/// <returns>The primary type.</returns>
		/// <param name="tableNo">Table no.</param>
		public static SkillPrimaryType GetPrimaryType(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].primaryType;
		}

		/// <summary>
		/// Gets the type of the secondary.
		/// </summary>
		/// <returns>The secondary type.</returns>
		/// <param name="tableNo">Table no.</param>
		public static SkillSecondaryType GetSecondaryType(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].secondaryType;
		}
		
		/// <summary>
		/// Gets the elemental.
		/// </summary>
		/// <returns>The elemental.</returns>
		/// <param name="tableNo">Table no.</param>
		public static ElementalType GetElemental(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].elemental;
		}
		
		/// <summary>
		/// Gets the range.
		/// </summary>
		/// <returns>The range.</returns>
		/// <param name="tableNo">Table no.</param>
		public static int GetRange(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].range;
		}

		/// <summary>
		/// Gets the maximum energy.
		/// </summary>
		/// <returns>The maximum energy.</returns>
		/// <param name="tableNo">Table no.</param>
		public static int GetMaxEnergy(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].maxEnergy;
		}

		/// <summary>
		/// Gets the maximum energy stack count.
		/// </summary>
		/// <returns>The maximum energy stack count.</returns>
		/// <param name="tableNo">Table no.</param>
		public static int GetMaxEnergyStackCount(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].maxEnergyStackCount;
		}

		/// <summary>
		/// Gets the maximum skill level.
		/// </summary>
		/// <returns>The maximum skill level.</returns>
		/// <param name="tableNo">Table no.</param>
		public static int GetMaxSkillLevel(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].maxSkillLevel;
		}
		
		/// <summary>
		/// Gets the duration.
		/// </summary>
		/// <returns>The duration.</returns>
		/// <param name="tableNo">Table no.</param>
		public static int GetDuration(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].duration;
		}
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <returns>The value.</returns>
		/// <param name="tableNo">Table no.</param>
		public static int GetValue(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].value;
		}
		
		/// <summary>
		/// Gets the multi.
		/// </summary>
		/// <returns>The multi.</returns>
		/// <param name="tableNo">Table no.</param>
		public static float GetMulti(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].multi;
		}
		
		/// <summary>
		/// Gets the ratio.
		/// </summary>
		/// <returns>The ratio.</returns>
		/// <param name="tableNo">Table no.</param>
		public static float GetRatio(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].ratio;
		}

		/// <summary>
		/// Gets the increase value.
		/// </summary>
		/// <returns>The increase value.</returns>
		/// <param name="tableNo">Table no.</param>
		public static int GetIncreaseValue(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].increaseValue;
		}
		
		/// <summary>
		/// Gets the increase multi.
		/// </summary>
		/// <returns>The increase multi.</returns>
		/// <param name="tableNo">Table no.</param>
		public static float GetIncreaseMulti(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].increaseMulti;
		}
		
		/// <summary>
		/// Gets the increase ratio.
		/// </summary>
		/// <returns>The increase ratio.</returns>
		/// <param name="tableNo">Table no.</param>
		public static float GetIncreaseRatio(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].increaseRatio;
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <returns>The description.</returns>
		/// <param name="tableNo">Table no.</param>
		public static string GetDescription(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}

			// Only GetName and GetDescription check the language, because only those two fields
			// are localized.
			if (instance.localize != GSingleton<StringTableLoader>.instance.localizing)
				instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			
			return instance._sheet[tableNo].description;
		}
		
		/// <summary>
		/// Gets the casting effect.
		/// </summary>
		/// <returns>The casting effect.</returns>
		/// <param name="tableNo">Table no.</param>
		public static string GetCastingEffect(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].castingEffect;
		}
		
		/// <summary>
		/// Gets the activate effect target.
		/// </summary>
		/// <returns>The activate effect target.</returns>
		/// <param name="tableNo">Table no.</param>
		public static EffectTargetType GetActiveEffectTarget(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].activeEffectTarget;
		}
		
		/// <summary>
		/// Gets the activate effect action.
		/// </summary>
		/// <returns>The activate effect action.</returns>
		/// <param name="tableNo">Table no.</param>
		public static EffectActionType GetActiveEffectAction(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].activeEffectAction;
		}
		
		/// <summary>
		/// Gets the activate effect time.
		/// </summary>
		/// <returns>The activate effect time.</returns>
		/// <param name="tableNo">Table no.</param>
		public static float GetActiveEffectTime(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].activeEffectTime;
		}
		
		/// <summary>
		/// Gets the activate effect destroy time.
		/// </summary>
		/// <returns>The activate effect destroy time.</returns>
		/// <param name="tableNo">Table no.</param>
		public static float GetActiveEffectDestroyTime(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].activeEffectDestroyTime;
		}
		
		/// <summary>
		/// Gets the activate effect spray.
		/// </summary>
		/// <returns>The activate effect spray.</returns>
		/// <param name="tableNo">Table no.</param>
		public static EffectSprayType GetActiveEffectSpray(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].activeEffectSpray;
		}
		
		/// <summary>
		/// Gets the activate effect.
		/// </summary>
		/// <returns>The activate effect.</returns>
		/// <param name="tableNo">Table no.</param>
		public static string GetActiveEffect(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].activeEffect;
		}
		
		/// <summary>
		/// Gets the after effect target.
		/// </summary>
		/// <returns>The after effect target.</returns>
		/// <param name="tableNo">Table no.</param>
		public static EffectTargetType GetAfterEffectTarget(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].afterEffectTarget;
		}
		
		/// <summary>
		/// Gets the after effect time.
		/// </summary>
		/// <returns>The after effect time.</returns>
		/// <param name="tableNo">Table no.</param>
		public static float GetAfterEffectTime(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].afterEffectTime;
		}
		
		/// <summary>
		/// Gets the after effect destroy time.
		/// </summary>
		/// <returns>The after effect destroy time.</returns>
		/// <param name="tableNo">Table no.</param>
		public static float GetAfterEffectDestroyTime(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].afterEffectDestroyTime;
		}
		
		/// <summary>
		/// Gets the after effect.
		/// </summary>
		/// <returns>The after effect.</returns>
		/// <param name="tableNo">Table no.</param>
		public static string GetAfterEffect(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].afterEffect;
		}
		
		/// <summary>
		/// Gets the duration effect.
		/// </summary>
		/// <returns>The duration effect.</returns>
		/// <param name="tableNo">Table no.</param>
		public static string GetDurationEffect(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].durationEffect;
		}

		/// <summary>
		/// Gets the preturn effect.
		/// </summary>
		/// <returns>The preturn effect.</returns>
		/// <param name="tableNo">Table no.</param>
		public static string GetPreturnEffect(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}

			return instance._sheet[tableNo].preturnEffect;
		}

		/// <summary>
		/// Gets the icon name of the duration.
		/// </summary>
		/// <returns>The icon name of the duration.</returns>
		/// <param name="tableNo">Table no.</param>
		public static string GetDurationIconName(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].durationIconName;
		}
		
		/// <summary>
		/// Gets the effects spawned when skill is deactivated.
		/// </summary>
		/// <returns>The effects spawned when skill is deactivated.</returns>
		/// <param name="tableNo">Table no.</param>
		public static string GetDeactiveEffect(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].deactiveEffect;
		}

		/// <summary>
		/// Gets the sound.
		/// </summary>
		/// <returns>The sound.</returns>
		/// <param name="tableNo">Table no.</param>
		public static string GetSound(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].sound;
		}

        /// <summary>
        /// Gets the chained skill no.
        /// </summary>
        /// <returns>The chained skill no.</returns>
        /// <param name="tableNo">Table no.</param>
        public static int GetChainedSkillNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
            }

            return instance._sheet[tableNo].chainedSkillNo;
        }

        /// <summary>
        /// Gets the skill active point.
        /// </summary>
        /// <returns>The skill active point.</returns>
        /// <param name="tableNo">Table no.</param>
        public static int GetSkillActivePoint(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
            }

            return instance._sheet[tableNo].skillActivePoint;
        }

        /// <summary>
        /// Gets the skill run count.
        /// </summary>
        /// <returns>The skill run count.</returns>
        /// <param name="tableNo">Table no.</param>
        public static int GetSkillRunCount(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
            }

            return instance._sheet[tableNo].skillRunCount;
        }

        /// <summary>
        /// Gets the multi hit count.
        /// </summary>
        /// <returns>The multi hit count.</returns>
        /// <param name="tableNo">Table no.</param>
        public static int GetMultiHitCount(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
            }

            return instance._sheet[tableNo].multiHitCount;
        }

        /// <summary>
        /// Gets the type of the active.
        /// </summary>
        /// <returns>The active point.</returns>
        /// <param name="tableNo">Table no.</param>
        public static ActiveType GetActivePoint(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
            }

            return instance._sheet[tableNo].activePoint;
        }

        /// <summary>
        /// Gets the type of the target race.
        /// </summary>
        /// <returns>The target race.</returns>
        /// <param name="tableNo">Table no.</param>
        public static RaceType GetTargetRace(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
            }

            return instance._sheet[tableNo].targetRace;
        }

        /// <summary>
        /// Gets the type of the target elemental.
        /// </summary>
        /// <returns>The target elemental.</returns>
        /// <param name="tableNo">Table no.</param>
        public static ElementalType GetTargetElemental(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
            }

            return instance._sheet[tableNo].targetElemental;
        }

        public static int GetActiveCombo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
            }

            return instance._sheet[tableNo].activeCombo;
        }

        public static int GetInterval(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
            }

            return instance._sheet[tableNo].interval;
        }

        /// <summary>
        /// This replaces each listed row's name and description with strings from the table for the
        /// nation. It does nothing if the nation is already loaded. _localize is set before the
        /// load, so if the load throws, a later call with the same nation will not retry it.
        /// </summary>
        public void ReloadStringSheet(LocalizingNations nation)
        {
            if (_localize == nation)
                return;

            _localize = nation;

            _stringSheet.Clear();

			// 테이블 데이터 로딩(전체 테이블 정보)			
			string path = "TableDataLocalize/120_CreatureSkill_" + nation.ToString();
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource(path, typeof(TextAsset));
			string[] splitted = textAsset.text.Split('\n');
			
			for (int i=1; i<splitted.Length; i++)
			{
				string[] tabSplitted = splitted[i].Split('\r');
				string[] data = tabSplitted[0].Split('\t');
				
				// 공백이 껴 있기 때문에
				if (data.Length <= 1)
					continue;

                // Column 0 of the localized table is the skill number, and columns 1 onward go to
                // ChangeLocalizeData (name, then description). Each row therefore needs at least
                // three columns.
                int tableNo = System.Convert.ToInt32(data[0]);

                List<string> stringList = new List<string>();
                for (int j = 1; j < data.Length; j++)
                {
                    stringList.Add(data[j]);
                }

                // Add throws on a repeated skill number in the localized table.
                _stringSheet.Add(tableNo, stringList);

                // This throws if the localized table has a number missing from the main skill
                // table. Rows missing from the localized table keep their previous text.
                _sheet[tableNo].ChangeLocalizeData(stringList);
			}
        }

        /// <summary>
        /// value 값 기반으로 Skill의 수치 값 반환. 
        /// </summary>
        /// <param name="skillTableIndex">Skill index.</param>
        public static float GetResultByValue(int skillTableIndex)
        {
            return GetValue(skillTableIndex);
        }

        /// <summary>
        /// multi 값 기반으로 Skill의 수치 값 반환
        /// </summary>
        /// <param name="skillTableIndex">Skill index.</param>
        public static float GetResultByMulti(int skillTableIndex)
        {
            return (float)GetMulti(skillTableIndex);
        }

        /// <summary>
        /// ratio 값을 기반으로 Skill의 수치 값 반환
        /// </summary>
        /// <param name="skillTableIndex">Skill index.</param>
        /// <param name="baseValue">Base value.</param>
        public static float GetResultByRatio(int skillTableIndex, float baseValue)
        {
            // The ratio is a fraction, so for example baseValue 200 with ratio 0.1 gives 20.
            return baseValue * (float)GetRatio(skillTableIndex);
        }

        /// <summary>
        /// ratio 값을 기반으로 Skill의 수치 값 반환
        /// </summary>
        /// <param name="skillTableIndex">Skill index.</param>
        /// <param name="maxHP">Max hp.</param>
        public static float GetResultHealRatio(int skillTableIndex, float maxHP)
        {
            return maxHP * (float)GetRatio(skillTableIndex);
        }
        
        
        /// <summary>
        /// 스킬 ID, 레벨에 대한 수치 값 반환
        /// </summary>
        public static float GetSkillValue(int skillId, int skillLevel)
        {
            // The level term is (skillLevel - 1), so level 1 gives the base value. For example,
            // value 50 with increaseValue 10 at level 4 gives 50 + 3 * 10 = 80. Level 0 or below
            // lowers the value under the base.
            SkillPrimaryType skillPrimaryType = GetPrimaryType(skillId);
            SkillSecondaryType skillSecondaryType = GetSecondaryType(skillId);
            ElementalType skillElemental = GetElemental(skillId);
            
            // Anything that matches no case keeps this 0, so primary types other than Active, Buff
            // and Debuff, and unlisted secondary types, all return 0.
            float value = 0.0f;

            if (skillPrimaryType == SkillPrimaryType.Active)
            {
                switch(skillSecondaryType)
                {
                    case SkillSecondaryType.DamageValue:
                    case SkillSecondaryType.HealValue:
                        value = GetValue(skillId);
                        // The product is computed in int before it is added to the float, so a
                        // very large level or increase could overflow before the conversion.
                        value += (skillLevel - 1) * GetIncreaseValue(skillId);
                        
                        break;

                    case SkillSecondaryType.DamageMulti:
                        value = (float)GetMulti(skillId);
                        // Multi values are returned as stored, with no percent scaling. For
                        // example, multi 150 with increaseMulti 10 at level 2 gives 160.
                        value += (skillLevel - 1) * GetIncreaseMulti(skillId);
                        
                        break;

                    case SkillSecondaryType.HealRatio:
                        value = (float)GetRatio(skillId);
                        value += (skillLevel - 1) * GetIncreaseRatio(skillId);
                        // Ratios are stored as fractions (1% is 0.01), so this gives percent
                        // points. For example, ratio 0.05 with increaseRatio 0.01 at level 3 gives
                        // (0.05 + 2 * 0.01) * 100 = 7.
                        value = value * 100.0f;
                        
                        break;
                }
            }
            else if (skillPrimaryType == SkillPrimaryType.Buff || skillPrimaryType == SkillPrimaryType.Debuff)
            {
                // This reads the secondary type again, and it always matches skillSecondaryType.
                switch(GetSecondaryType(skillId))
                {
                    case SkillSecondaryType.AllStat:
                    case SkillSecondaryType.AtkRatio:
                    case SkillSecondaryType.CriticalRatio: // 치명타
                    case SkillSecondaryType.HotRatio:
                    case SkillSecondaryType.DamageReduce:
                        // value is still 0 here, so this is just the base ratio.
                        value = value + (float)GetRatio(skillId);
                        value += (skillLevel-1) * GetIncreaseRatio(skillId);
                        // This is scaled by 100 as in HealRatio, so callers get percent points for
                        // every ratio-based buff or debuff.
                        value = value * 100.0f;
                        break;

                    case SkillSecondaryType.DefValue:
                    case SkillSecondaryType.DotValue:
                    case SkillSecondaryType.HotValue:
                        value = value + GetValue(skillId);
                        value += (skillLevel-1) * GetIncreaseValue(skillId);
                        break;

                    // DamageIncrease is not scaled by 100, unlike the ratio cases above.
                    case SkillSecondaryType.DamageIncrease:
                        value = (float)GetMulti(skillId);
                        value += (skillLevel-1) * GetIncreaseMulti(skillId);
                        break;
                }
            }
            
            return value;
        }
	}
}
