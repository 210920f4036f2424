/*
 * Renders a dungeon banner from a DungeonSimpleData. The banner shows a title with difficulty, the
 * AP cost, the area count, an elemental icon, and either a state badge or a lock with an optional
 * rank requirement. It also shows either a row of creature portraits, one per area, or a single
 * boss portrait. DungeonSimpleData holds only a dungeon number, a state and an open rank, and
 * every other value is read from TableDungeon when it is accessed. Selecting the banner through
 * SetCurrent stores its dungeon number in StorageDungeon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	public class DungeonSimpleData : DataStructBase
	{
		private DungeonState _state;
		/// <summary>
		/// -1 marks these values as unset; an open rank of -1 hides the rank requirement label.
		/// </summary>
		private int _dungeonNo = -1;
		private int _dungeonOpenRank = -1;

		public DungeonSimpleData(int no)
		{
			_dungeonNo = no;
		}

		public DungeonSimpleData(int no, DungeonState state)
		{
			_dungeonNo = no;
			_state = state;
		}

		public int dungeonNo { get { return _dungeonNo; } }
		/// <summary>
		/// Nothing is cached, so each read of this property calls TableDungeon.GetData again.
		/// </summary>
		public TableDungeonData dungeonData { get { return TableDungeon.GetData(_dungeonNo); } }
		public DungeonState state { get { return _state; } set { _state = value; } }
		public int dungeonOpenRank { get { return _dungeonOpenRank; } set { _dungeonOpenRank = value; } }
	}

	public class DungeonSimpleInfo : SimpleInfoBase
	{
		/// <summary>
		/// Values from 0 are passed to GetPart; Count is not fetched as a part in this class.
		/// </summary>
		private enum Parts
		{
			Background = 0,
			TitleNormal,
			Cost,
			AreaCount,
			AppearCreatureParent,
			BossCreatureParent,
			DungeonElemental,
			State,
			Lock,
			Count
		}

		private UISprite _backBoard;
		private UILabel _titleNormal;
		private UILabel _cost;
		private UILabel _areaCount;
		private GameObject _creatureGameObject;

		private UISprite _creatureBackground;
		private Dictionary<int, Transform> _creatureParent;
		private List<IconPortrait> _creaturePortraits = new List<IconPortrait>();

		private GameObject _bossCreatureParent;
		private UISprite _bossBackground;
		private UISprite _bossPortrait;
		private UILabel _bossTitle;
		private UILabel _bossName;


		private UISprite _dungeonElemental;
		private UISprite _stateImage;
		private GameObject _lockSprite;
		private UILabel _limitRank;

		public static DungeonSimpleInfo current
		{
			get { return (DungeonSimpleInfo)_current; }
		}

		protected override void OnInitialize()
		{
			_backBoard = GetPart<UISprite>(Parts.Background);
			_titleNormal = GetPart<UILabel>(Parts.TitleNormal);
			_cost = GetPart<UILabel>(Parts.Cost);
			_areaCount = GetPart<UILabel>(Parts.AreaCount);

			// One part supplies three things: the panel's GameObject, its background sprite, and,
			// through its children, the portrait slots keyed 0, 1, 2 and so on.
			_creatureGameObject = GetPart<GameObject>(Parts.AppearCreatureParent);
			_creatureBackground = GetPart<UISprite>(Parts.AppearCreatureParent);
			GameObject creatureParent = GetPart<GameObject>(Parts.AppearCreatureParent);
			_creatureParent = UI.GetUIChildList<Transform>(creatureParent);

			_bossCreatureParent = GetPart<GameObject>(Parts.BossCreatureParent);
			// Boss children are looked up by fixed keys: the sprites at 0 and 1 and the labels at
			// 2 and 3.
			_bossBackground = UI.GetUIChildList<UISprite>(_bossCreatureParent)[0];
			_bossPortrait = UI.GetUIChildList<UISprite>(_bossCreatureParent)[1];
			_bossTitle = UI.GetUIChildList<UILabel>(_bossCreatureParent)[2];
			_bossName = UI.GetUIChildList<UILabel>(_bossCreatureParent)[3];

			_dungeonElemental = GetPart<UISprite>(Parts.DungeonElemental);
			_stateImage = GetPart<UISprite>(Parts.State);
			_lockSprite = GetPart<GameObject>(Parts.Lock);
			_limitRank = UI.GetUIChildList<UILabel>(_lockSprite)[0];
		}

		protected override void OnSetSimpleInfo(DataStructBase pure)
		{
			DungeonSimpleData dungeonInfo = (DungeonSimpleData)pure;

			_backBoard.spriteName = dungeonInfo.dungeonData.dungeonBannerBoardName;
			_titleNormal.text = Util.StringFormat(dungeonInfo.dungeonData.dungeonName, " ", TableDungeon.GetDungeonDifficulty(dungeonInfo.dungeonNo));
			_cost.text = dungeonInfo.dungeonData.reqAp.ToString();
			_areaCount.text = dungeonInfo.dungeonData.areaCount.ToString();
			// Only the last four areas get a slot. With 6 areas startIndex is 2, so slot 0 shows
			// areaNoList[2] and slot 3 shows areaNoList[5]; with 4 or fewer areas it starts at 0.
			int startIndex = dungeonInfo.dungeonData.areaCount > 4 ? dungeonInfo.dungeonData.areaCount - 4 : 0;
			// By default the lock is hidden and the badge shown; the state branch below overrides
			// this for locked dungeons.
			_lockSprite.gameObject.SetActive(false);
			_stateImage.gameObject.SetActive(true);
			for (int i = 0; i < _creatureParent.Count; i++)
			{
				// Every slot is cleared first; slots beyond the area list then stay empty.
				UI.RemoveAllChildObject(_creatureParent[i].gameObject);
				if (i >= dungeonInfo.dungeonData.areaNoList.Count)
				{
					continue;
				}

				int areaNo = dungeonInfo.dungeonData.areaNoList[startIndex + i];

				int creatureNo = TableArea.GetCreatureNoByOrder(areaNo, 0);
				// Each slot gets a new portrait showing the area's first creature at the dungeon
				// level. Its button and collider are turned off, so it only displays.
				IconPortrait portrait = ResourceLoader.CreatePrefab("UI/Portrait", _creatureParent[i]).GetComponent<IconPortrait>();
				portrait.gameObject.GetComponent<UIButton>().enabled = false;
				portrait.gameObject.GetComponent<BoxCollider>().enabled = false;
				_creaturePortraits.Add(portrait);
				portrait.SetPortraitFromTableIndex(creatureNo, dungeonInfo.dungeonData.dungeonLevel);
			}

			// A boss board name containing "none" selects the creature row; any other name shows
			// the boss panel.
			if (dungeonInfo.dungeonData.dungeonBossPotraitBoardName.Contains("none"))
			{
				_bossCreatureParent.SetActive(false);
				_creatureGameObject.SetActive(true);
			}
			else
			{
				// Only the first entry of lastAreaNoList is checked. The boss visuals are filled
				// only for a BigBoss area, but the boss panel is shown either way.
				int area = dungeonInfo.dungeonData.lastAreaNoList[0];
				if (TableArea.GetType(area) == AreaType.BigBoss)
				{
					_bossBackground.spriteName = dungeonInfo.dungeonData.dungeonBossPotraitBoardName;
					List<int> creatureNoList = TableArea.GetCreatureNoList(area);
					Util.ChangeAtlasWithSprite(_bossPortrait, TableCreature.GetIngamePotraitAtlasName(creatureNoList[0]), TableCreature.GetInGamePortraitName(creatureNoList[0]));

					_bossName.text = TableCreature.GetName(creatureNoList[0]);

					// Locked dungeons tint the boss art gray and others set it back to white,
					// because the widgets keep their color from earlier calls.
					if (dungeonInfo.state == DungeonState.Lock)
					{
						_bossBackground.color = Color.gray;
						_bossPortrait.color = Color.gray;
					}
					else
					{
						_bossBackground.color = Color.white;
						_bossPortrait.color = Color.white;
					}
				}

				_creatureGameObject.SetActive(false);
				_bossCreatureParent.SetActive(true);
			}

			_dungeonElemental.spriteName = UIFindFileName.GetElementalIconFileName(dungeonInfo.dungeonData.elemental);

			if (dungeonInfo.state == DungeonState.Cleared)
			{
				_stateImage.spriteName = "icon_clear";
			}
			else if (dungeonInfo.state == DungeonState.New)
			{
				_stateImage.spriteName = "icon_new";
			}
			else if (dungeonInfo.state == DungeonState.Lock)
			{
				_lockSprite.gameObject.SetActive(true);
				_stateImage.gameObject.SetActive(false);

				if (dungeonInfo.dungeonOpenRank != -1)
				{
					_limitRank.text = Util.GetLocalizeText("DungeonRankLimit", dungeonInfo.dungeonOpenRank);
					_limitRank.gameObject.SetActive(true);
				}
				else
				{
					_limitRank.gameObject.SetActive(false);
				}
			}
			else
			{
				// Any other state hides the badge.
				_stateImage.gameObject.SetActive(false);
			}
		}

		public override void SetCurrent()
		{
			base.SetCurrent();

			// Records the selected dungeon number in StorageDungeon.instance for later reads.
			DungeonSimpleData dungeonInfo = (DungeonSimpleData)infoData;
			StorageDungeon.instance.currentDungeonNo = dungeonInfo.dungeonNo;
		}
	}
}
