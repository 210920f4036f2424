/*
 * Drives one battle-screen portrait bound to a CreatureSkill. InitPortrait caches children by
 * Parts key; when isBoss is true at that moment it also finds the named boss widgets, and
 * otherwise the skill-ready icon under the skill-count object. SetPortrait fills the image, the
 * boss name, HP and background, and the flags. ShowPortraitSkillRange, UseSkill and CancelSkill
 * step _skillState and call through to the skill. UpdateSkillEnergyUI maps stacks and energy to a
 * gauge fill and tweens it with iTween, whose update and complete messages are sent to this
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
	public class InGamePortrait : MonoBehaviour
	{
		public enum Parts
		{
			Flag = 1,
			PortraitImage = 2,
			SkillCount = 3,
			LeaderSkillState = 4,
			Infomation = 5,
		}
		
		/// <summary>
		/// Tracks where the portrait is in casting; the methods here set None, ShowSkillRange and
		/// UseSkill.
		/// </summary>
		public enum SkillState
		{
			None,
			ShowSkillRange,
			HideSkillRange,
			UseSkill,
		}

		private Formation _formation = Formation.None;
		private bool _isLife = true;
		
		private UISprite _skillGaugeSprite;
		
		private UISprite _flag;
		private UISprite _portraitImage;
		private GameObject _skillCountObject;
		private UISprite _leaderSkillState;
		
		private UISprite _bossBackground;
		private UISprite _skillReadyIcon;
		private UISprite _skillReadyEffect;
		private Transform _transformInfomation;
		private UILabel _bossName;
		private UILabel _bossHpValue;
		private UIProgressBar _bossProgress;
		private UISprite _teamTypeSprite;
		/// <summary>
		/// Max HP cached by SetPortrait for later UpdateInfomation calls.
		/// </summary>
		private long _bossMaxHp;
		
		public CreatureSkill creatureSkill
		{
			get {return _creatureSkill;}
			set { _creatureSkill = value; }
		}
		
		public Formation formation
		{
			get {return _formation;}
			set { _formation = value; }
		}
		
		private bool _isBoss;
		
		public bool isBoss
		{
			get { return _isBoss; }
			set { _isBoss = value; }
		}
		
		public bool isLife
		{
			get {return _isLife;}
		}
		
		private CreatureSkill _creatureSkill;
		private InGamePortrait.SkillState _skillState = SkillState.None;
		/// <summary>
		/// Target gauge fill of the running tween, read again by OnCompleteSkillEnergyUI.
		/// </summary>
		private float _skillAmount;
		private int _skillCount;
		private int _maxSkillCount;
		private float _skillAmountMax;
		private float _skillAmountMin = 0;
		private bool _isInitialize;
		
		
		
		
		protected void Awake()
		{
			
			InitPortrait();
		}
		
		public void InitPortrait()
		{
			Dictionary<int, GameObject> GOs = UI.GetUIChildList<GameObject>(this.gameObject);
			_flag = GOs[(int)Parts.Flag].GetComponent<UISprite>();
			_portraitImage = GOs[(int)Parts.PortraitImage].GetComponent<UISprite>();

			// The gauge is the UISprite on this root object, and its fill starts at zero.
			_skillGaugeSprite = GetComponent<UISprite>();
			_skillGaugeSprite.fillAmount = 0.0f;
			_portraitImage.spriteName = "ui-portrait-none";
			_skillCountObject = GOs[(int)Parts.SkillCount];
			_leaderSkillState = GOs[(int)Parts.LeaderSkillState].GetComponent<UISprite>();
			_transformInfomation = GOs[(int)Parts.Infomation].GetComponent<Transform>();
			_teamTypeSprite = _transformInfomation.GetComponent<UISprite>();
			
			// Boss widgets are found by child name under the information part, so these children
			// must exist whenever isBoss is true before this runs.
			if( _isBoss == true )
			{
				_bossName = _transformInfomation.FindChild("txt_BossName").GetComponent<UILabel>();
				_bossHpValue = _transformInfomation.FindChild("txt_BossHpLabel").GetComponent<UILabel>();
				_bossProgress = _transformInfomation.FindChild("Progress Bar").GetComponent<UIProgressBar>();
				_bossBackground = _transformInfomation.FindChild("PortraitImage_bg").GetComponent<UISprite>();
			}
			else if( _skillCountObject != null )
			{
				Transform findTrans = _skillCountObject.transform.FindChild("01_SkilReadylIcon");
				if(findTrans != null)
					_skillReadyEffect = findTrans.GetComponent<UISprite>();
			}
			
			GOs.Clear();
			
			// Dims the portrait as not alive, so it must follow the _portraitImage lookup it uses.
			ResetPortrait();
			// The gauge bounds are read once here from GameHandler.direction.
			_skillAmountMin = GameHandler.direction.skillAmountMin;
			_skillAmountMax = GameHandler.direction.skillAmountMax;
			
			_isInitialize = true;
		}
		
		public void SetEventDelegate(EventDelegate.Callback func)
		{
			// Clearing first makes func the only click handler.
			GetComponent<UIButton>().onClick.Clear();
			EventDelegate.Add(GetComponent<UIButton>().onClick, func);
		}
		
		public void ResetPortrait()
		{
			LifeState(false);
		}

		public void SetPortrait(CreatureSkill creatureSkill)
		{
			// Initializes on demand when called before Awake has run.
			if(!_isInitialize)
				InitPortrait();
			
			ResetPortrait();	//초기화
			
			// A null skill hides the whole portrait object.
			if( null == creatureSkill )
			{
				this.gameObject.SetActive(false);
				return;
			}
			
			_creatureSkill = creatureSkill;
			CreatureGameData creatureData = _creatureSkill.GetCreatureGameData();
			
			// A BigBossNPC fills the name, HP text and bar: hp 300 of 1200 shows "300 / 1200" and
			// a bar of 0.25, with the float cast keeping the fraction.
			if( creatureData.creatureType == CreatureType.BigBossNPC )
			{
				_bossName.text = creatureData.creatureData.creatureName;
				
				_bossMaxHp = (long)creatureData.maxHP;
				System.Text.StringBuilder stringHP = new System.Text.StringBuilder();
				stringHP.Append( (int)creatureData.hp );
				stringHP.Append(" / ");
				stringHP.Append( _bossMaxHp );
				_bossHpValue.text = stringHP.ToString();
				_bossProgress.value = (float)creatureData.hp / _bossMaxHp;
				// Raid regions use a fixed raid background; others take the dungeon's boss board
				// from TableDungeon.
				if( GameHandler.gameData.regionType == RegionType.Raid )
				{
					_teamTypeSprite.spriteName = "img_ingame_portrait_boss_bg_02";
					_bossBackground.spriteName = "img_boss_portrait_raid";
				}
				else
				{
					_teamTypeSprite.spriteName = "img_ingame_portrait_boss_bg_01";
					_bossBackground.spriteName = TableDungeon.GetDungeonBossPotraitBoardName(GameHandler.gameData._currentDungeonNo);
				}
			}
			
			_formation = _creatureSkill.formation;
			
			string atlasName = TableCreature.GetIngamePotraitAtlasName(creatureData.creatureData.tableIndex);
			string spriteName = TableCreature.GetInGamePortraitName(creatureData.creatureData.tableIndex);
			
			if(string.IsNullOrEmpty(spriteName))
				spriteName = "ui_portrait_none";
			
			Util.ChangeAtlasWithSprite(_portraitImage, atlasName, spriteName);
			
			// LifeState(true) sets the friend or leader flag first; the block below sets it again
			// with the portrait flag sprites, and hides the flag for bosses.
			LifeState(true);
			
			if( creatureData.creatureType == CreatureType.BigBossNPC )
			{
				_flag.gameObject.SetActive(false);
			}
			else
			{
				// Leader is set before the friend check, so a friend leader ends with the friend
				// flag.
				if( creatureData.formation == Formation.Leader )
				{
					_flag.gameObject.SetActive(true);
					_flag.spriteName = "img_ingame_portrait_flag_leader";	
				}
				
				//친구몬스터
				if (creatureData.creatureType == CreatureType.Friend)
				{
					_flag.gameObject.SetActive(true);
					_flag.spriteName = "img_ingame_portrait_flag_friend";
				}
			}
		}
		
		public void SetBossHpLabel( string text )
		{
			_bossHpValue.text = text;
		}

		public void RunPortraitScale()
		{
			// Scales up over 0.25s; OnCompletePortraitScale then scales back and restarts this,
			// looping until StopPortraitScale.
			iTween.ScaleTo(_portraitImage.gameObject, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1.1f), "easeType", "easeInQuad", "time", 0.25f, "OnComplete", "OnCompletePortraitScale", "OnCompleteTarget", gameObject));
		}

		void OnCompletePortraitScale()
		{
			iTween.ScaleTo(_portraitImage.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "easeType", "linear", "time", 0.25f, "OnComplete", "RunPortraitScale", "OnCompleteTarget", gameObject));
		}
		
		public void StopPortraitScale()
		{
			// Scale is restored directly because stopping the tween leaves the image wherever it
			// was.
			_portraitImage.transform.localScale = new Vector3(1f, 1f, 1f);
			
			iTween.Stop(_portraitImage.gameObject);
		}
		
		public void ShowPortraitSkillRange()
		{
			// Repeated calls while the range is shown do nothing.
			if(_skillState == InGamePortrait.SkillState.ShowSkillRange)
				return;
			
			_skillState = InGamePortrait.SkillState.ShowSkillRange;
			_creatureSkill.ShowSkillRange(false);
		}
		
		public void CancelSkill()
		{
			if(_skillState == InGamePortrait.SkillState.None)
				return;
			
			// A shown range is hidden; during UseSkill the range is hidden unless the skill is a
			// Charge type. The casting flag and the state are cleared in every case except None.
			if(_skillState == InGamePortrait.SkillState.ShowSkillRange)
			{
				_creatureSkill.HideSkillRange(); 
				GameHandler.gameData.isCastingSkill = false;
			}
			else if(_skillState == InGamePortrait.SkillState.UseSkill && _creatureSkill.skillActiveType != ActiveType.Charge)
			{
				_creatureSkill.HideSkillRange();
			}
			GameHandler.gameData.isCastingSkill = false;
			_skillState = InGamePortrait.SkillState.None;
		}
		
		public void UseSkill()
		{
			// Blocks a second use while in UseSkill; only CancelSkill returns the state to None.
			if(_skillState == InGamePortrait.SkillState.UseSkill)
				return;

			GameHandler.tutorial.CloseTutorialHelpText();
			
			_skillState = InGamePortrait.SkillState.UseSkill;
			_creatureSkill.UseSkill(SkillUserType.Player); 
		}
		
		public bool IsEnableCastSkill()
		{
			return _creatureSkill.IsEnableCastSkill();
		}
		
		public bool IsEnaleUseSkill()
		{
			return _creatureSkill.IsEnableUseSkill();
		}
		
		public void SetLeaderSkillStateUI()
		{
			if( _leaderSkillState != null )
			{
				if(_creatureSkill.isApplyLeaderSkill)
				{
					// While the leader skill applies, its duration icon is shown; otherwise a
					// default icon is shown.
					_leaderSkillState.spriteName = TableCreatureSkill.GetDurationIconName(_creatureSkill.leaderSkillUpdater.skillId);
				}
				else
				{
					_leaderSkillState.spriteName = "ui_icon_skill_leader_00";
				}
			}
		}

		public void UpdateSkillEnergyUI()
		{
			if(null == _creatureSkill)
				return;

			// Portraits without the ready icon, bosses among them, skip the gauge entirely.
			if(null == _skillReadyEffect)
				return;

			if(_creatureSkill.skillStackCount > 0)
			{
				_skillCountObject.gameObject.SetActive(true);
			}
			else
			{
				_skillCountObject.gameObject.SetActive(false);
				_skillReadyEffect.alpha = 1.0f;
			}

			// Full stacks pin the gauge at max; otherwise only the energy left over from full
			// charges counts. With min 0.1, max 0.9, max energy 100 and energy 250, the remainder
			// 50 gives 0.1 + 0.8 × 0.5 = 0.5, and a remainder of 0 gives min.
			if(_creatureSkill.skillStackCount == _creatureSkill.skillMaxStackCount)
			{
				_skillAmount = _skillAmountMax;
			}
			else
			{
				float skillMaxEnergy = _creatureSkill.skillMaxEnergy;
				float skillEnergy = _creatureSkill.skillEnergy%skillMaxEnergy;
				
				if(skillEnergy == 0)
				{
					_skillAmount = _skillAmountMin;
				}
				else
				{
					_skillAmount = _skillAmountMin + (( _skillAmountMax - _skillAmountMin ) * (skillEnergy / skillMaxEnergy));
					
					if(_skillAmount > _skillAmountMax)
					{
						_skillAmount = _skillAmountMax;
					}
				} 
			}
			
			// Tweens from the current fill to the target over 0.5s; OnUpdateSkillEnergyUI writes
			// each step and OnCompleteSkillEnergyUI snaps to the exact target.
			iTween.ValueTo(gameObject, iTween.Hash("from", _skillGaugeSprite.fillAmount, "to", _skillAmount, "time", 0.5f, "onupdate", "OnUpdateSkillEnergyUI", "OnComplete", "OnCompleteSkillEnergyUI", "OnCompleteTarget", gameObject));
		}

		void OnUpdateSkillEnergyUI(float skillAmount)
		{
			_skillGaugeSprite.fillAmount = skillAmount;
		}
		
		void OnCompleteSkillEnergyUI()
		{
			_skillGaugeSprite.fillAmount = _skillAmount;
		}
		
		/// <summary>
		/// Relies on the boss widgets and _bossMaxHp that SetPortrait set for a boss.
		/// </summary>
		public void UpdateInfomation()
		{
			System.Text.StringBuilder stringHP = new System.Text.StringBuilder();
			stringHP.Append( (int)_creatureSkill.hp );
			stringHP.Append(" / ");
			stringHP.Append( _bossMaxHp );
			_bossHpValue.text = stringHP.ToString();
			float _bossHp = _creatureSkill.hp / _bossMaxHp;
			_bossProgress.value = _bossHp;
		}
		
		/// <summary>
		/// Returns the count without changing it.
		/// </summary>
		public int SetSkillCount()
		{
			return _skillCount;
		}
		
		
		/// <summary>
		/// Pre-decrement returns the new value, so 3 becomes 2 and 2 is returned.
		/// </summary>
		public int UseSkillCount()
		{
			return --_skillCount;
		}
		
		public void ResetSkillCount()
		{
			_skillCount = _maxSkillCount;
		}
		
		public void LifeState(bool isLife)
		{
			_isLife = isLife;
			
			// Dead portraits are tinted 20% grey; living ones return to white and rebuild the
			// leader icon and flags.
			if(!_isLife)
			{
				_portraitImage.color = new Color(0.2f, 0.2f, 0.2f);
			}
			else
			{
				_portraitImage.color = Color.white;
				if(null != _creatureSkill)
					SetLeaderSkillStateUI();
				
				// The flag is hidden first and then shown for a friend, or else for a leader, so
				// friend wins when both hold.
				_flag.gameObject.SetActive(false);
				
				//친구몬스터
				if ( _creatureSkill.creatureType == CreatureType.Friend )
				{
					_flag.gameObject.SetActive(true);
					_flag.spriteName = "icon_ingame_Friend";
				}
				else if (_creatureSkill.formation == Formation.Leader)
				{
					_flag.gameObject.SetActive(true);
					_flag.spriteName = "icon_ingame_leader";	
				}
			}
		}
		
		public void ChangeGaugeColor( Color newColor )
		{
			// Fetches the gauge sprite on demand so the color can be set before InitPortrait.
			if( null == _skillGaugeSprite )
				_skillGaugeSprite = GetComponent< UISprite >();
			
			_skillGaugeSprite.color = newColor;
		}
	}	
}
