/*
 * Lists the dungeons of a region picked on the world map. OnInitialize caches the world map, the
 * region summary panel and the event tooltip parts. OpenView shows the map and reselects the last
 * region stored in StorageDungeon, while CloseView hides the map. SetDungeonView stores the chosen
 * region as that last region, walks its chain of linked dungeons into _dungeonDataList, hands the
 * list to the base list, and wires each entry to OpenHireFriendView. An event bonus tooltip is
 * shown when an event covers the region or region 0.
 */
using UnityEngine;
using System.Collections.Generic;
using creatures;
using ValueType = System.Single;

namespace Creatures
{
public class DungeonListViewer : ListViewerBase
{    
    public enum ChildParts
    {
        EventTooltip = 1,
        RegionSimpleInfo = 4,
    }

    private enum EventTooltipParts
    {
        Background,
        ContentLabel,
    }

    public override void OnInitialize()
    {
        base.OnInitialize();
        _worldMap = _layoutRoot.worldMap;
        _regionSimpleInfo = GetPart<RegionSimpleInfo>(ChildParts.RegionSimpleInfo);
        _eventTooltip = GetPart<GameObject>(ChildParts.EventTooltip);
        Dictionary<int, GameObject> uiChildList = UI.GetUIChildList<GameObject>(_eventTooltip);
        // The tooltip's children use keys 0 and 1, following the EventTooltipParts order.
        _eventTooltipBack = uiChildList[(int)EventTooltipParts.Background].GetComponent<UISprite>();
        _eventTooltipLabel = uiChildList[(int)EventTooltipParts.ContentLabel].GetComponent<UILabel>();
    }

    public override void OpenView()
    {
        base.OpenView();
        _worldMap.OpenWorldMap( false );
        _contentsFrame.DisableBackground();
        // Reselects only after a region has been shown, so both the panel and the stored last
        // region must carry data.
        if( _regionSimpleInfo.infoData != null && GSingleton<StorageDungeon>.instance.lastRegionSimpleInfo.infoData != null )
        {
            _worldMap.SelectDungeon( ( ( RegionSimpleData )GSingleton<StorageDungeon>.instance.lastRegionSimpleInfo.infoData ).regionData.no );          
        }       
    }

    public override void CloseView()
    {
        _worldMap.CloseWorldMap();
        base.CloseView();
    }


    public void SetDungeonView( RegionSimpleInfo info )
    {           
        _regionSimpleInfo.SetSimpleInfo( info.infoData );

        RegionSimpleData region = ( RegionSimpleData )info.infoData;
        _dungeonDataList.Clear();

        // Remembered so that OpenView can reselect this region when the view reopens.
        GSingleton<StorageDungeon>.instance.lastRegionSimpleInfo = info;

        int dungeonNo = region.regionData.startDungeonNo;
        
        // Entry spacing depends on region type: Advent gets 120, and Normal and Ruins get 100; any
        // other type keeps the previous gap.
        if( region.regionData.type == RegionType.Normal )
        {
            SetSimpleInfoGap( 100, 1 );
        }
        else if( region.regionData.type == RegionType.Advent )
        {
            SetSimpleInfoGap( 120, 1 );
        }
        else if( region.regionData.type == RegionType.Ruins )
        {
            SetSimpleInfoGap( 100, 1 );
        }

        // Follows the link chain from startDungeonNo for at most dungeonCount steps and stops
        // early on a negative number. With start 10 and count 3, the list holds dungeon 10, its
        // linked dungeon, and that dungeon's linked dungeon.
        for( int i = 0 ; i < region.regionData.dungeonCount ; ++i )
        {
            if( 0 > dungeonNo )
                break;            

            DungeonSimpleData dungeonData = null;            
            if( region.regionData.type == RegionType.Normal )
            {
                // Normal dungeons reuse the user's stored entry, so their state comes from
                // StorageUser.
                dungeonData = GSingleton<StorageUser>.instance.normalDungeonList[ dungeonNo ];
            }
            else if( region.regionData.type == RegionType.Ruins )
            {
                dungeonData = new DungeonSimpleData( dungeonNo );
                // Ruins entries are built fresh; when the user's rank is below the open rank, the
                // entry is locked and keeps the required rank.
                if( TableDungeon.GetDungeonOpenRank( dungeonNo ) > GSingleton<StorageUser>.instance.rank )
                {
                    dungeonData.state = DungeonState.Lock;
                    dungeonData.dungeonOpenRank = TableDungeon.GetDungeonOpenRank( dungeonNo );
                }
            }
            else
            {
                dungeonData = new DungeonSimpleData(dungeonNo);
            }
            _dungeonDataList.Add( dungeonData );
            dungeonNo = TableDungeon.GetLinkedDungeonNo( dungeonNo );
        }        
        SetDataListWithRefresh<DungeonSimpleData>( ResponsePacketType.DungeonSimpleInfo, _dungeonDataList );


        SetSimpleInfoFunc( OpenHireFriendView );
        _eventTooltip.SetActive(false);
        // The tooltip is hidden first and shown again only when an event is active for this region
        // or for region number 0.
        if (GSingleton<StorageDungeon>.instance.IsActiveEventRegion(region.regionNo) || GSingleton<StorageDungeon>.instance.IsActiveEventRegion(0))
        {
            SetEventTooltip(region.regionNo);
        }
    }

    /// <summary>
    /// Handles a tap on the selected entry. A locked dungeon shows a caution popup. A full creature
    /// inventory, where the slot count is not above the owned count, shows a popup whose confirm
    /// runs EnterCreatureInven. Otherwise the supporter selection view opens.
    /// </summary>
    public void OpenHireFriendView()
    {
        DungeonSimpleData data = ( DungeonSimpleData )SimpleInfoBase.current.infoData;        
        if( data.state == DungeonState.Lock )
        {
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup( "Title_Caution", "kDungeonOver", false );
            return;
        }

        if (GSingleton<StorageUser>.instance.creatureSlotCount <= GSingleton<StorageUser>.instance.invenCreatures.Count)
        {
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Title_OverInven", "Cont_OverInven", true);
            GlobalSystemPopup.SetConfirmationFunc(EnterCreatureInven);
            return;
        }
        SupporterSelectListViewer view = ( SupporterSelectListViewer )GetView( ViewNo.SupporterSelectListViewer );
        view.OpenView();
    }

    private void SetEventTooltip(int regionNo)
    {
        string tooltipMsg = string.Empty;
        int totalApBonus = GSingleton<StorageDungeon>.instance.GetTotalBonusByType(EventBonusType.ApBonus, regionNo);
        int totalExpBonus = GSingleton<StorageDungeon>.instance.GetTotalBonusByType(EventBonusType.ExpBonus, regionNo);
        int totalGoldBonus = GSingleton<StorageDungeon>.instance.GetTotalBonusByType(EventBonusType.GoldBonus, regionNo);
        int totalDropBonus = GSingleton<StorageDungeon>.instance.GetTotalBonusByType(EventBonusType.DropBonus, regionNo);
        if (totalApBonus != 0)
        {
            // Each nonzero bonus adds one localized line plus a newline, in the order AP, EXP,
            // gold, drop rate.
            tooltipMsg = Util.StringFormat(tooltipMsg, Util.GetLocalizeText("APBonus", totalApBonus), "\n");
        }
        if (totalExpBonus != 0)
        {
            tooltipMsg = Util.StringFormat(tooltipMsg, Util.GetLocalizeText("ExpBonus", totalExpBonus), "\n");
        }
        if (totalGoldBonus != 0)
        {
            tooltipMsg = Util.StringFormat(tooltipMsg, Util.GetLocalizeText("GoldBonus", totalGoldBonus), "\n");
        }
        if(totalDropBonus != 0)
        {
            tooltipMsg = Util.StringFormat(tooltipMsg, Util.GetLocalizeText("DropRateBonus", totalDropBonus), "\n");
        }
        _eventTooltipLabel.text = tooltipMsg;
        // Sizes the background to the text plus two font sizes of padding: 60 px of printed text
        // at font size 20 gives a height of 100.
        _eventTooltipBack.height = (int)_eventTooltipLabel.printedSize.y + _eventTooltipLabel.fontSize * 2;
        
        _eventTooltip.SetActive(true);
    }

    private RegionSimpleInfo _regionSimpleInfo;
    private WorldMap _worldMap;
    private int tutorialFlag = 0;
    private List< DungeonSimpleData > _dungeonDataList = new List<DungeonSimpleData>();

    private GameObject _eventTooltip;
    private UISprite _eventTooltipBack;
    private UILabel _eventTooltipLabel;
}
}
