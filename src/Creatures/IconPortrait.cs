/*
 * Fills a small creature portrait icon inside a slot. InitSlot caches the numbered child parts and
 * resets them; PortraitBase.SetPortrait then resets again and calls OnSetPortrait, which draws the
 * portrait, level, rarity stars, reinforce badge and lock; ChangeState switches the state label
 * through OnChangeState. Callers pass either a stored creature id, looked up in StorageUser, or a
 * table index that builds a temporary CreatureData. The Enable methods toggle single overlays
 * after drawing, and OnChangeState resets the slot tint to white, so the next state change undims
 * an icon dimmed by EnablePortrait.
 */
using UnityEngine;

namespace Creatures
{
	public sealed class IconPortrait : PortraitBase
	{
		/// <summary>
		/// Keys into the child-part dictionary filled by SlotBase.InitSlot; 5 is the same key
		/// SlotBase reads as its selection effect.
		/// </summary>
		public enum Parts
		{
			Level = 2,
			RarityStar = 3,
			StateLabelImage = 4,
			SelectedEffect = 5,
			Reinforce = 6,			// 각성 단계
			NewCreature = 7,
			MaxLevelCreature = 8,
			LockIcon = 9,
			EmptyLabel = 10,
			MaxRarity = 11
		}
		
		private bool _isMaxLevelIcon;
		
		private UILabel _level;						// 몬스터 레벨
		private UISprite _rarity;					// 별등급
		private UISprite _stateLabelImage;			// 상태 라벨
		private UISprite _reinforce;				// 강화 정도
		private GameObject _newEffect;				// 신몬스터(new몬스터) 이펙트
		private GameObject _maxLevelIcon;			// 레벨 max 몬스터 아이콘
		private GameObject _lockIcon;				// 자물쇠(신뢰도)
		private GameObject _empty;					// 빈진
		private UISprite _maxRarity;				// 최대치 별등급
		
		public bool isMaxLevelIcon
		{
			get { return _isMaxLevelIcon; }
			set { _isMaxLevelIcon = value; }
		}
		
		public UILabel level
		{
			get { return _level; }
			set { _level = value; }
		}
		
		private void Awake()
		{
			InitSlot();	
		}

		public override void InitSlot()
		{
			// Awake and PortraitBase.SetPortrait both call this, and the flag set in base.InitSlot
			// keeps the lookups and reset from running twice.
			if(_isInitialize)
				return;
			
			base.InitSlot();
			
			// These parts are read with the indexer, so a prefab missing any of them throws
			// KeyNotFoundException here.
			_level = _parts[(int)Parts.Level].GetComponent<UILabel>();
			_rarity = _parts[(int)Parts.RarityStar].GetComponent<UISprite>();
			_stateLabelImage = _parts[(int)Parts.StateLabelImage].GetComponent<UISprite>();
			_reinforce = _parts[(int)Parts.Reinforce].GetComponent<UISprite>();
			_newEffect = _parts[(int)Parts.NewCreature];
			_maxLevelIcon = _parts[(int)Parts.MaxLevelCreature];
			_lockIcon = _parts[(int)Parts.LockIcon];
			
			// The empty label and max-rarity stars are optional, so _empty and _maxRarity can stay
			// null and every later use checks them.
			if(_parts.ContainsKey((int)Parts.EmptyLabel))
				_empty = _parts[(int)Parts.EmptyLabel];
			if(_parts.ContainsKey((int)Parts.MaxRarity))
				_maxRarity= _parts[(int)Parts.MaxRarity].GetComponent<UISprite>();
			
			// Runs only after all fields are set, because OnResetSlot touches each of them.
			ResetSlot();
				
			Util.ChangeImageTextPvPAtlas(_stateLabelImage, "Laubched_ImageText_PVP", "img_contents_portrait_request");
			Util.ChangeImageTextPvPAtlas(_selectedEffect, "Laubched_ImageText_PVP", "img_contents_portrait_selected");
			// The new badge is changed only when its object carries a UISprite.
			UISprite _newEffectSprite = _newEffect.GetComponent<UISprite>();
			if(null != _newEffectSprite)
				Util.ChangeImageTextPvPAtlas(_newEffectSprite, "Laubched_ImageText_PVP", "img_contents_portrait_new");
		}
		
		protected override void OnResetSlot()
		{
			SelectSlot(false);
			
			// Returns every overlay to its blank sprite and hides it, so a reused slot shows
			// nothing from its previous creature.
			_level.text = string.Empty;
			Util.ChangeAtlasWithSprite(_slotSprite, "PortraitAtlas_01", "img_contents_portrait_empty");
			if(null != _empty)
				_empty.gameObject.SetActive(true);
			if(null != _maxRarity)
			{
				Util.ChangeAtlasWithSprite(_maxRarity, "PortraitAtlas_01", "img_contents_portrait_maxraritystar_01");
				_maxRarity.gameObject.SetActive(false);
			}
			Util.ChangeAtlasWithSprite(_rarity, "PortraitAtlas_01", "img_contents_portrait_raritystar_01" );
			Util.ChangeAtlasWithSprite(_reinforce, "PortraitAtlas_01", "img_upgrade_count_00");
			_stateLabelImage.gameObject.SetActive(false);
			_selectedEffect.gameObject.SetActive(false);
			_rarity.gameObject.SetActive(false);
			_reinforce.gameObject.SetActive(false);
			_newEffect.SetActive(false);
			_maxLevelIcon.gameObject.SetActive(false);
			_lockIcon.SetActive(false);
		}
		
		/// <summary>
		/// An id with no stored data leaves the slot exactly as it was, without a reset.
		/// </summary>
		public void SetPortraitFromCreatureID(int creatureId)
		{
			CreatureData creatureData = GSingleton<StorageUser>.instance.GetCreatureDataAsNo(creatureId);
			if (creatureData != null)
			{
				SetPortrait(creatureData);
			}
		}

		public CreatureData SetPortraitFromTableIndex(int tableIndex, int level=-1)
		{
			// A table index of zero or below means no creature: the slot turns Empty and null is
			// returned.
			if(1 > tableIndex)
			{
				ChangeState(PortraitState.Empty);
				return null;
			}
			
			// Builds a temporary CreatureData from the table index and level; with the default
			// level -1, OnSetPortrait hides the level label.
			CreatureData creatureData = new CreatureData(-1, tableIndex, level, 1, 0L, 0, 0, false);
			SetPortrait(creatureData);
			// The level label is shown only for a positive level, and the built data is returned
			// to the caller.
			if(0 < creatureData.level) _level.gameObject.SetActive(true);
			return creatureData;
		}	
		
		protected override PortraitBase OnSetPortrait(CreatureData data)
		{
			// Runs before the null check, so the creation direction plays even for null data,
			// which then leaves the slot as ResetSlot left it.
			UIDirectionHandler.PortraitCreateDirection(new UIWidget[]{_slotSprite, _rarity, _level, _selectedEffect, _stateLabelImage});
			
			if(data == null)
				return this;
				
			
			// 레어도: 
			_level.gameObject.SetActive(true);
			_rarity.gameObject.SetActive(true);
			
			_stateLabelImage.gameObject.SetActive(false);
			_reinforce.gameObject.SetActive(false);		// 강화된 상태. default로 끄고..
			
			string atlasName = TableCreature.GetPotraitAtlasName(data.tableIndex);
			string spriteName = TableCreature.GetPortraitName(data.tableIndex);
			
			// 초상화 세팅
			Util.ChangeAtlasWithSprite(_slotSprite, atlasName, spriteName);
			if(null != _empty)
				_empty.gameObject.SetActive(false);


			// 최대레벨세팅
			int maxLevel = TableCreature.GetMaxLevel(data.tableIndex);
			// A level at or above the table maximum shows "Max" in the max color; with max 60,
			// levels 60 and 61 show Max, 59 shows "59", and -1 hides the label.
			if (data.level >= maxLevel)
			{
				_level.text = "Max";
				_level.color = UIDirectionHandler.GetPortraitMaxLevelColor();
			}
			else if (data.level < 0)
			{
				_level.gameObject.SetActive(false);
				_level.color = UIDirectionHandler.GetPortraitLevelColor();
			}
			else
			{
				_level.text = data.level.ToString();
				_level.color = UIDirectionHandler.GetPortraitLevelColor();

			}
			
			// 레어도 별 개수			
			int rarity = TableCreature.GetRarity(data.tableIndex);
			// D2 pads the rarity to two digits, so rarity 3 picks
			// img_contents_portrait_raritystar_03.
			_rarity.spriteName = string.Format("img_contents_portrait_raritystar_{0:D2}", rarity);
			
			if(null != _maxRarity)
			{
				_maxRarity.gameObject.SetActive(true);
				_maxRarity.spriteName = string.Format("img_contents_portrait_maxraritystar_{0:D2}", TableCreature.GetMaxRarity(data.tableIndex));
			}
			

			// Only a non-empty table sprite name is assigned again; otherwise the slot keeps what
			// ChangeAtlasWithSprite set above.
			if ( string.IsNullOrEmpty(spriteName) )
			{
				spriteName = "img_contents_portrait_none";
			}
			else
			{
				_slotSprite.spriteName = spriteName;
			}
				

			// Reinforce level 1 shows the count_00 badge; higher levels pass the level minus one
			// to Util.StringFormat (level 3 passes "2"); zero or below hides the badge.
			if ( data.reinforceLevel > 0 )
			{
				_reinforce.gameObject.SetActive(true);
				if (data.reinforceLevel == 1)
				{
					_reinforce.spriteName = "img_upgrade_count_00";
				}
				else
				{
					_reinforce.spriteName = Util.StringFormat("img_upgrade_count_0", (data.reinforceLevel-1).ToString());
				}
			}
			else
			{
				_reinforce.gameObject.SetActive(false);		// 강화된 상태. default로 끄고..
			}
			
			_lockIcon.SetActive(data.isLock);
			
			// Normal keeps the overlays just drawn, since OnChangeState only resets the tint and
			// the label sprite for it.
			ChangeState(PortraitState.Normal);
			
			return this;
		}
		
		/// <summary>
		/// A disabled icon is tinted 40% grey, and the stars copy the slot color so they dim with
		/// it; in both cases the level label is hidden and the selection cleared.
		/// </summary>
		public void EnablePortrait(bool isEnable)
		{
			SelectSlot(false);
			_level.gameObject.SetActive(false);
			
			if(!isEnable)
			{
				_slotSprite.color = new Color(0.4f, 0.4f, 0.4f);
			}
			else
			{
				_slotSprite.color = Color.white;
			}
			
			_rarity.color = _slotSprite.color;
			
			if(null != _maxRarity)
				_maxRarity.color = _slotSprite.color;
		}
		
		public void EnableLevel(bool isEnable)
		{
			_level.gameObject.SetActive(isEnable);
		}

		public void EnableMaxLevelIcon(bool isEnable)
		{
			_maxLevelIcon.SetActive(isEnable);
		}

		// 신규몬스터 표시 아이콘 
		public void EnableNewIcon(bool isEnable)
		{
			_newEffect.SetActive(isEnable);
		}
		
		// 자물쇠
		public void EnableLockIcon(bool isEnable)
		{
			_lockIcon.SetActive(isEnable);
		}
		
		protected override void OnChangeState(PortraitState newState)
		{
			// Every state first undoes the tint and the state label, so leaving a labelled or
			// dimmed state needs no separate cleanup.
			_slotSprite.color = Color.white;
			_stateLabelImage.spriteName = "img_contents_portrait_none";
			if(null != _empty)
				_empty.gameObject.SetActive(false);
			switch(newState)
			{
				// Empty and Unknown share one branch that hides all overlays and shows the empty
				// placeholder.
				case PortraitState.Empty:
				case PortraitState.Unknown:
					_slotSprite.spriteName = "img_contents_portrait_empty";
					if(null != _empty)
						_empty.gameObject.SetActive(true);
					_rarity.gameObject.SetActive(false);
					if(null != _maxRarity)
						_maxRarity.gameObject.SetActive(false);
					_level.gameObject.SetActive(false);
					_stateLabelImage.gameObject.SetActive(false);
					_selectedEffect.gameObject.SetActive(false);
					_lockIcon.SetActive(false);
					break;
				// Normal leaves the state label object active or not as before, now with the none
				// sprite set above.
				case PortraitState.Normal:
					break;
				case PortraitState.Equipped:
					_stateLabelImage.gameObject.SetActive(true);
					_stateLabelImage.spriteName = "img_contents_portrait_equip";
					break;
				case PortraitState.Checked:
					_stateLabelImage.gameObject.SetActive(true);
					_stateLabelImage.spriteName = "img_contents_portrait_check";
					break;
				case PortraitState.Upgrade:
					_stateLabelImage.gameObject.SetActive(true);
					_stateLabelImage.spriteName = "img_contents_portrait_request";
					break;
			}
		}
		
		public void SetStateLabelImageColor(Color color)
		{
			_stateLabelImage.color = color;
		}
	}//end of class IconPortrait
	
}//end of namespace
