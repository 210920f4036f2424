/*
 * Drives the region selection screen over the world map. SetRegionView picks which of
 * StorageUser's region lists to show by RegionType. RefreshRegionView binds that list to the
 * scroll view and wires each entry's click to OpenDungeonView, which hands the chosen region to
 * the dungeon list view. Advent regions are fetched from the game server first, and the list is
 * refreshed only when the response arrives. An empty server list shows a popup and backs out of
 * the view.
 */
using UnityEngine;
using creatures;
using System.Collections.Generic;

namespace Creatures
{
	public class RegionListViewer : ListViewerBase
	{
		/// <summary>
		/// Kept in sync with StorageDungeon.lastRegion, which RefreshRegionView reads to pick the
		/// world map icons.
		/// </summary>
		RegionType _curEventDungeonType = RegionType.Normal;
		/// <summary>
		/// Holds a reference to one of StorageUser's region lists; RefreshRegionView binds whatever
		/// this points at when it runs.
		/// </summary>
		List<RegionSimpleData> _currentRegionList = null;

		WorldMap _worldMap;
		RegionSimpleInfo _regionSimpleInfo;
		UIScrollView _uiScrollView;
		public override void OnInitialize()
		{
			base.OnInitialize();
			
			_worldMap = _layoutRoot.worldMap;
			_uiScrollView = _simpleViewParent.GetComponent<UIScrollView>();
		}

		public override void OpenView()
		{
			base.OpenView();
			_worldMap.OpenWorldMap(true);
			_contentsFrame.DisableBackground();
			MonoSingleton<TutorialHandler>.instance.CheckRunTutorial(TutorialUINo.RegionListViewer);
		}

		public override void CloseView()
		{
			_worldMap.CloseWorldMap();
			base.CloseView();
		}

		/// <summary>
		/// Runs as the click callback installed by RefreshRegionView, so UIButton.current is the
		/// clicked entry; an active tutorial region replaces it so the tutorial always opens its
		/// own region.
		/// </summary>
		public void OpenDungeonView()
		{
			RegionSimpleInfo regionSimpleInfo = UIButton.current.GetComponent<RegionSimpleInfo>();

			if(null != MonoSingleton<TutorialHandler>.instance.tutorialRegion)
			{
				regionSimpleInfo = MonoSingleton<TutorialHandler>.instance.tutorialRegion;
			}

			// Locked regions stop here with a popup, so neither the dungeon view nor the world map
			// selection changes.
			if(RegionState.Lock == ((RegionSimpleData)regionSimpleInfo.infoData).state)
			{
				GlobalSystemPopup.OpenPopup();
				GlobalSystemPopup.SetPopup("Title_RestrictedRegion", "Cont_RestrictedRegion", false);
				return;
			}

			DungeonListViewer dungeonListViewer = GetView<DungeonListViewer>(ViewNo.Dungeon);
			// The dungeon view is opened before SetDungeonView fills it with the chosen region.
			dungeonListViewer.OpenView();
			dungeonListViewer.SetDungeonView(regionSimpleInfo);
			_worldMap.SelectDungeon(((RegionSimpleData)regionSimpleInfo.infoData).regionData.no);

			
		}
		/// <summary>
		/// The Normal and Ruins branches build their list locally and refresh at once; the Advent
		/// branch only sends a request.
		/// </summary>
		public void SetRegionView(RegionType type)
		{
			_curEventDungeonType = type;
			StorageDungeon.instance.lastRegion = _curEventDungeonType;
			ClearAllDataList();
			
			if (_curEventDungeonType == RegionType.Normal)
			{
				SetSimpleInfoGap (90, 1);
				
				_currentRegionList = StorageUser.instance.normalRegionList;
				RefreshRegionView();
			}
			else if ( _curEventDungeonType == RegionType.Advent )
			{
				SetSimpleInfoGap (100, 1);
				
				// 이벤트(Advent) 요청시에 세팅한다.
				RequestAdventList ();
				// No refresh here: ResponseGetAdventDungeonList clears and refills
				// adventRegionList, then calls RefreshRegionView.
				_currentRegionList = StorageUser.instance.adventRegionList;
			}
			else if ( _curEventDungeonType == RegionType.Ruins )
			{
				SetSimpleInfoGap (90, 1);

				StorageUser.instance.GenerateRegionByType(RegionType.Ruins);
				
				_currentRegionList = StorageUser.instance.eventRegionList;
				RefreshRegionView();
			}
		}
		
		/// <summary>
		/// Normal regions are regenerated on every call, whatever type is being shown.
		/// </summary>
		public void RefreshRegionView()
		{
			//노멀 지역 다시 셋팅.
			StorageUser.instance.GenerateNormalRegion();
			SetDataListWithRefresh<RegionSimpleData>(ResponsePacketType.RegionSimpleInfo, _currentRegionList);
			SetSimpleInfoFunc(new EventDelegate.Callback(OpenDungeonView));
			_worldMap.WorldMapIconByRegionType(StorageDungeon.instance.lastRegion);
		}

		public void RequestAdventList()
		{
			Request request = new Request();
			request.event_dungeon_type = 3; // 어드벤던 던전은 3;
			
			SendGameServer(C2S_Command.GET_EVENT_DUNGEON_LIST, request, ResponseGetAdventDungeonList, false);
		}

		public void RequestEventList()
		{
			StorageUser.instance.GenerateRegionByType(RegionType.Ruins);
		}

		public void ResponseGetAdventDungeonList(Response msg)
		{
			// An empty or zero-count list shows a caution popup whose confirm closes it and steps
			// back through the back controller; the stored list is left untouched.
			if(msg.event_dungeon_list.Count <= 0)
			{
				GlobalSystemPopup.OpenPopup();
				GlobalSystemPopup.SetPopup("Title_Caution", "Cont_NoRegion", false);
				GlobalSystemPopup.SetConfirmationFunc(NotRegionSoMainView);
				return;
			}
			
			// Cleared before refilling so entries from an earlier response don't pile up.
			StorageUser.instance.adventRegionList.Clear();
			for(int i = 0; i < msg.event_dungeon_list.Count; i++)
			{
				RegionSimpleData regionData = new RegionSimpleData(msg.event_dungeon_list[i].region_data_id, msg.event_dungeon_list[i].end_time);
				StorageUser.instance.adventRegionList.Add(regionData);
			}
			
			RefreshRegionView();
		}

		public void ResponseGetEventDungeonList(Response msg)
		{
			if(msg.event_dungeon_list.Count <= 0)
			{
				GlobalSystemPopup.OpenPopup();
				GlobalSystemPopup.SetPopup("Title_Caution", "Cont_NoRegion", false);
				GlobalSystemPopup.SetConfirmationFunc(NotRegionSoMainView);
				return;
			}

			StorageUser.instance.eventRegionList.Clear();
			for(int i = 0; i < msg.event_dungeon_list.Count; i++)
			{
				RegionSimpleData regionData = new RegionSimpleData(msg.event_dungeon_list[i].region_data_id, msg.event_dungeon_list[i].end_time);
				StorageUser.instance.eventRegionList.Add(regionData);
			}
			
			RefreshRegionView();
		}

		private void NotRegionSoMainView()
		{
			PopupBase.current.ClosePopup();
			_backController.OnBackButton();
		}

	}
}
