/*
 * Shows the guild's raids one at a time. The player can page through them, donate key creatures to
 * summon a boss, spend raid points on gacha or exchange rewards, and start a raid battle.
 * OnInitialize caches the UI parts and wires the button handlers. OpenView restores a saved raid
 * index and requests the raid list; its response fills _raidList and calls SetRaidView.
 * SetRaidView chooses the sub-menu and calls RefreshDonateInfo, which switches between the
 * donation layout and the battle layout. _raidOrder is the shared index behind _currentRaid, and
 * it is written back to StorageDungeon when a battle starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using creatures;

namespace Creatures
{
public class RaidView : ContentsViewBase {

    /// <summary>
    /// Indices into the children that UI.GetUIChildList returns for the battle layout in
    /// OnInitialize.
    /// </summary>
    public enum BattleParts {
        BattleButton =      3,
        BP =                4,
        CloseTime =         5,
        GageValue =         6,
        GageProgress =      7,
        RaidPlayCount =     8,            
    }

    /// <summary>
    /// Part indices passed to GetPart for the view's top-level elements.
    /// </summary>
    private enum Parts {
        GuildRaidBg =               0,
        RaidType =                  1,
        RaidLeftTime =              2,
        CreatureName =              3,
        BossImage =                 4,
        ReadyLayout =               5,
        BattleLayout =              6,
        HistoryButton =             8,
        PrevButton =                11,
        NextButton =                12,
        RaidPoint =                 13,
        GambleButton =              15,
        ExchangeButton =            16,
        DropListParent =            17,
        SupportList =               18,
    }

    /// <summary>
    /// Child indices within the ready (key donation) layout.
    /// </summary>
    public enum ReadyParts {
        ActiveKey =                 0,
        KeyPortraitDescription =    6,
    }

    /// <summary>
    /// Child indices within the key creature description panel.
    /// </summary>
    public enum StoneDecriptionPart {
        Portratit =                 1,
        Count =                     2,
        Description =               3,
    }

    /// <summary>
    /// Index into _raidList of the raid being shown.
    /// </summary>
    private int _raidOrder;
    // Background list
    private Transform _raidBgParent;

    // Raid List 타입
    private GameObject _raidType;
    // Raid List(한정과 상시)
    private GameObject _fixedRaid;
    private GameObject _limiteRaid;

    // Raid list
    private List<RaidData> _raidList = new List<RaidData>();
    private UILabel _leftTime;
    private UILabel _creatureName;
    
    private GameObject _readyLayout;
    private GameObject _battleLayout;
    
    /// <summary>
    /// Background instances created so far, keyed by prefab name. Returning to a raid reuses its
    /// instance instead of creating another.
    /// </summary>
    private Dictionary<string, GameObject> _bgList = new Dictionary<string, GameObject>();
    private UISprite _bossImage;

    /// <summary>
    /// Same caching for the stone prefabs placed under the boss image.
    /// </summary>
    private Dictionary<string, GameObject> _stoneList = new Dictionary<string, GameObject>();
    
    private UIButton _historyButton;

    private UIButton _prevButton;
    private UIButton _nextButton;

    /// <summary>
    /// Yields null rather than throwing when _raidOrder is at or past the list end, for example
    /// before the server list arrives or when it is empty.
    /// </summary>
    private RaidData _currentRaid { get { return (_raidList.Count > _raidOrder) ? _raidList[_raidOrder] : null; } }

    private UILabel _raidPoint;
    private UISprite _raidIcon;
    private UIButton _gambleButton;
    private UILabel _gambleCost;
    private UIButton _exchangeButton;
    private UILabel _exchangeCost;

    private Transform _dropListParent;
    /// <summary>
    /// Drop portrait sprites keyed by child index; the code here treats the keys as starting at 1.
    /// </summary>
    private Dictionary<int, UISprite> _dropList;

    private Transform _supportListParent;
    /// <summary>
    /// Support name labels; RefreshDonateInfo reads them with keys from 0 up to Count - 1.
    /// </summary>
    private Dictionary<int, UILabel> _supportList;

    private GameObject _keyCreatureDescParent;
    private UISprite _keyCreatureSprite;
    private UILabel _keyCreatureCount;
    private UILabel _keyCreatureDesc;
    private UIButton _activeKey;
    private UIButton _battleButton;

    private UILabel _consumeBP;
    private UILabel _closeTime; 
    private UILabel _hpGaugeValue;
    private UISprite _hpGaugeProgress;
    private UILabel _raidPlayCount;
    /// <summary>
    /// Key slot sprites from the ready layout; RefreshDonateInfo uses keys 1 to 5 for the five key
    /// slots.
    /// </summary>
    private Dictionary<int, UISprite> _keys = new Dictionary<int, UISprite>();

    /// <summary>
    /// creatureId of an inventory creature that may be donated, or -1 when there is none.
    /// GetKeyCreatureCount sets it and RemoveSelectedCreature clears it.
    /// </summary>
    private int _donatedCreatureNo = -1;
    /// <summary>
    /// Set when a TRY_RAID request goes out, so that later taps on the battle button send nothing
    /// more.
    /// </summary>
    private bool _isStart = false;
   
    /// <summary>
    /// Point amount of the last gamble or exchange request (10 or 300). ResponseGambleRaidPoint
    /// reads it to choose which retention event to log.
    /// </summary>
    private int _usageRaidPoint;
    
    /// <summary>
    /// Every other method dereferences the references cached here, so this must run before OpenView
    /// or any Set method.
    /// </summary>
    public override void OnInitialize() {
        _raidBgParent = GetPart<Transform>(Parts.GuildRaidBg);
        _raidType = GetPart<GameObject>(Parts.RaidType);        

        // Entry 1 of this child list is the fixed-raid badge and entry 2 is the limited-raid
        // badge; SetRaidView toggles them.
        var uiDic = UI.GetUIChildList<GameObject>(_raidType);
        _fixedRaid = uiDic[1];
        _limiteRaid = uiDic[2];

        _leftTime = GetPart<UILabel>(Parts.RaidLeftTime);
        _creatureName = GetPart<UILabel>(Parts.CreatureName);

        _readyLayout = GetPart<GameObject>(Parts.ReadyLayout);
        _battleLayout = GetPart<GameObject>(Parts.BattleLayout);

        _bossImage = GetPart<UISprite>(Parts.BossImage);

        _historyButton = GetPart<UIButton>(Parts.HistoryButton);
        EventDelegate.Add(_historyButton.onClick, OpenRaidUserListViewer);

        _prevButton = GetPart<UIButton>(Parts.PrevButton);        
        EventDelegate.Add(_prevButton.onClick, SetPrevRaid);
        _nextButton = GetPart<UIButton>(Parts.NextButton);
        EventDelegate.Add(_nextButton.onClick, SetNextRaid);

        _raidPoint = GetPart<UILabel>(Parts.RaidPoint);
        // The first child sprite of the raid point label shows the boss portrait for non-fixed
        // raids.
        _raidIcon = UI.GetUIChildList<UISprite>(_raidPoint.gameObject)[0];
        _gambleButton = GetPart<UIButton>(Parts.GambleButton);
        EventDelegate.Add(_gambleButton.onClick, RaidGamble);
        // The cost labels are read as UILabel components from the same parts as their buttons.
        _gambleCost = GetPart<UILabel>(Parts.GambleButton);
        _exchangeButton = GetPart<UIButton>(Parts.ExchangeButton);
        EventDelegate.Add(_exchangeButton.onClick, RaidExchange);
        _exchangeCost = GetPart<UILabel>(Parts.ExchangeButton);

        _dropListParent = GetPart<Transform>(Parts.DropListParent);
        _dropList = UI.GetUIChildList<UISprite>(_dropListParent.gameObject);

        _supportListParent = GetPart<Transform>(Parts.SupportList);
        _supportList = UI.GetUIChildList<UILabel>(_supportListParent.gameObject);

        // Drop sprite i shows the boss of entry i - 1 in the fixed raid list that init data entry
        // 1 selects. That list therefore needs at least as many entries as there are drop sprites.
        var fixedRaidListNo = TableInitData.GetFixedRaidListNo(1);
        var raidNoList = TableFixedRaidList.GetFixedRaidNoList(fixedRaidListNo);
        int bossNo = 0;
        for(int i = 1; i <= _dropList.Count; i++)
        {
            bossNo = TableRaidList.GetRaidBossNo(raidNoList[i - 1]);
            Util.ChangeAtlasWithSprite(_dropList[i],TableCreature.GetPotraitAtlasName(bossNo),TableCreature.GetPortraitName(bossNo));
        }
        
        // The same children are read twice: as GameObjects indexed by ReadyParts, and again as
        // sprites for _keys.
        var readyes = UI.GetUIChildList<GameObject>(_readyLayout);
        _activeKey = readyes[(int)ReadyParts.ActiveKey].GetComponent<UIButton>();
        EventDelegate.Add(_activeKey.onClick, OpenDonatedConfirmPopup);        
        _keys = UI.GetUIChildList<UISprite>(_readyLayout);
        _keyCreatureDescParent = readyes[(int)ReadyParts.KeyPortraitDescription];
        var descriptions = UI.GetUIChildList<GameObject>(_keyCreatureDescParent);
        _keyCreatureSprite = descriptions[(int)StoneDecriptionPart.Portratit].GetComponent<UISprite>();
        _keyCreatureCount = descriptions[(int)StoneDecriptionPart.Count].GetComponent<UILabel>();
        _keyCreatureDesc = descriptions[(int)StoneDecriptionPart.Description].GetComponent<UILabel>();
        

        var uiObj = UI.GetUIChildList<GameObject>(_battleLayout);
        _battleButton = uiObj[(int)BattleParts.BattleButton].GetComponent<UIButton>();
        // Clear removes any click handlers already on the button, so OnBattle is the only one.
        _battleButton.onClick.Clear();
        EventDelegate.Add(_battleButton.onClick, OnBattle);
        _consumeBP = uiObj[(int)BattleParts.BP].GetComponent<UILabel>();
        _closeTime = uiObj[(int)BattleParts.CloseTime].GetComponent<UILabel>();
        _hpGaugeValue = uiObj[(int)BattleParts.GageValue].GetComponent<UILabel>();
        _hpGaugeProgress = uiObj[(int)BattleParts.GageProgress].GetComponent<UISprite>();
        _raidPlayCount = uiObj[(int)BattleParts.RaidPlayCount].GetComponent<UILabel>();
       
       
    }

    /// <summary>
    /// A saved lastRaidNum is used once and then reset to -1, so only the first opening after a
    /// battle jumps to that raid. Otherwise the previous _raidOrder is kept.
    /// </summary>
    public override void OpenView() {
        base.OpenView();

        if (GSingleton<StorageDungeon>.instance.lastRaidNum != -1) {
            _raidOrder = GSingleton<StorageDungeon>.instance.lastRaidNum;
            GSingleton<StorageDungeon>.instance.lastRaidNum = -1;
        }

        Request reqMsg = new Request();
        reqMsg.serial = 1;

        // The list arrives asynchronously. Until ResponseGetRaid runs, _currentRaid still points
        // into the old list.
        SendGameServer(C2S_Command.GET_RAIDS, reqMsg, ResponseGetRaid, false);

        // Opens the tab frame with tab 1 selected. That tab's callback is null because this view
        // is already the one showing.
        _contentsFrame.OpenTabFrame(1, new string[] { "Tab_Guild", "Tab_Raid", "Tab_MEMBER","Tab_Request"});
        _contentsFrame.SetTabdelegate(new EventDelegate.Callback[] { GetView(ViewNo.GuildMain).OpenView, null, GetView(ViewNo.GuildMemberListViewer).OpenView 
        ,  GetView<RequestUpgradeView>(ViewNo.RequestUpgradeView).OpenRequestUpgradeView});
    }

    /// <summary>
    /// Deactivates every cached stone without destroying it.
    /// </summary>
    private void DisableStone() {
        IDictionaryEnumerator stoneEnumerator = _stoneList.GetEnumerator();
        while (stoneEnumerator.MoveNext()) {
            GameObject stoneObj = (GameObject)stoneEnumerator.Value;
            stoneObj.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the boss illustration and shows only the current raid's stone. The prefab is created
    /// under the boss image the first time its name is seen and reused afterwards.
    /// </summary>
    private void SetStone() {
        _bossImage.enabled = false;
        string stonePrefabName = TableRaidList.GetRaidStonePrefabName(_currentRaid.tableNo);

        DisableStone();
        if(_stoneList.ContainsKey(stonePrefabName)) {
            _stoneList[stonePrefabName].SetActive(true);
        }
        else {
            var newStone = ResourceLoader.CreatePrefab("RaidUI/", stonePrefabName, _bossImage.transform);
            _stoneList.Add(stonePrefabName, newStone);
        }
    }

    /// <summary>
    /// Hides every cached background, then shows the current raid's background, creating it under
    /// _raidBgParent on first use.
    /// </summary>
    public void SetBackground() {
        var bgName = TableRaidList.GetRaidBackgroundPrefabName(_currentRaid.tableNo);

        IDictionaryEnumerator bgEnumerator = _bgList.GetEnumerator();
        while (bgEnumerator.MoveNext()) {
            GameObject bgObj = (GameObject)bgEnumerator.Value;
            bgObj.SetActive(false);
        }

        if (_bgList.ContainsKey(bgName)) {
            _bgList[bgName].SetActive(true);        
        }
        else {
            var newBg = ResourceLoader.CreatePrefab("RaidUI/", bgName, _raidBgParent.transform);
            _bgList.Add(bgName, newBg);
        }
    }

    /// <summary>
    /// Does nothing when already at index 0.
    /// </summary>
    private void SetPrevRaid() {
        if (0 >= _raidOrder) { return; }
        _raidOrder--;

        SetRaidView(_raidOrder);
    }

    /// <summary>
    /// Does nothing once _raidOrder has reached the list count.
    /// </summary>
    private void SetNextRaid() {
        if (_raidList.Count <= _raidOrder) { return; }
        _raidOrder++;

        SetRaidView(_raidOrder);
    }

    /// <summary>
    /// Replaces the whole list with the server's. The current index is kept only if there are at
    /// least two raids and it is still in range; otherwise the first raid is shown. With an empty
    /// list, SetRaidView(0) returns early because _currentRaid is null.
    /// </summary>
    private void ResponseGetRaid(Response msg) {
        _raidList.Clear();
        for(int i = 0; i < msg.raid_list.Count; i++) {
            RaidData tmpData = new RaidData(msg.raid_list[i]);            
            _raidList.Add(tmpData);
        }

        if (1 < _raidList.Count && _raidOrder < _raidList.Count) {
            SetRaidView(_raidOrder);
        }
        else {
            SetRaidView(0);
        }             
    }   
    
    /// <summary>
    /// Runs every frame and shows the time until endTime as hours, minutes and seconds, for example
    /// "01:02:03". Once endTime has passed, the label keeps its last text.
    /// </summary>
    public void Update() {
        if (_currentRaid != null)
        {
            var time = _currentRaid.endTime - DateTime.Now;
            if (time.TotalSeconds >= 0)
            {
                _closeTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
            }
        }
    }

    /// <summary>
    /// When the raid has no history it shows a caution popup instead of opening the history viewer.
    /// </summary>
    public void OpenRaidUserListViewer() {
        int historySize = _currentRaid.historySize;
        if(historySize <= 0) {
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Title_Caution", "kNotExistRaid", false);
            return;
        }

        RaidHistoryListViewer raidHistoryLister = (RaidHistoryListViewer)GetView(ViewNo.RaidHistoryListViewer);
        raidHistoryLister.OpenView();
        // Opens the history viewer first, then requests this raid's records with 0 as the last
        // argument.
        raidHistoryLister.RequestRecordList(_currentRaid.id, _currentRaid,0);
    }

    /// <summary>
    /// Stores the index first, so the _currentRaid checks below read the new raid. If no raid
    /// exists at that index, nothing on screen changes.
    /// </summary>
    public void SetRaidView(int raidOrder) {
        _raidOrder = raidOrder;
        if (_currentRaid == null) { return; }

        if(_currentRaid.historySize <= 0) {
            _historyButton.gameObject.SetActive(false);
        }
        else {
            _historyButton.gameObject.SetActive(true);
        }

        // Next shows only if a raid follows this one, and prev only past index 0. With 3 raids at
        // index 2, only prev shows.
        if (_raidList.Count - 1 > _raidOrder) {
            _nextButton.gameObject.SetActive(true);
        }
        else {
            _nextButton.gameObject.SetActive(false);
        }
        if (0 < _raidOrder) {
            _prevButton.gameObject.SetActive(true);
        }
        else {
            _prevButton.gameObject.SetActive(false);
        }

        // Every type other than Limit shows the fixed badge.
        if(_currentRaid.type == RaidType.Limit) {
            _fixedRaid.SetActive(false);
            _limiteRaid.SetActive(true);
        }
        else {
            _fixedRaid.SetActive(true);
            _limiteRaid.SetActive(false);
        }

        // Resets the countdown label; Update overwrites it on the next frame while endTime is
        // still in the future.
        _closeTime.text = string.Format("00:00:00");

        // Fixed raids show the drop portraits for the guild's current fixed raid list. Because the
        // keys start at 1, key 1 maps to order 0.
        if(_currentRaid.type == RaidType.Fixed) {
            //submenu of fixed raid

            SetActiveExchangeMenu(false);

            int currentFixedNo = GSingleton<StorageUser>.instance.guildData.currentFixedRaidNo;
            IDictionaryEnumerator orderEnumerator = _dropList.GetEnumerator();
            while(orderEnumerator.MoveNext()) {
                UISprite sprite = (UISprite)orderEnumerator.Value;
                int dropOrder = (int)orderEnumerator.Key - 1;
                int currentRaidNo = TableFixedRaidList.GetFixedRaidNoByOrder(currentFixedNo, dropOrder);
                int raidBossNo = TableRaidList.GetRaidBossNo(currentRaidNo);
                sprite.spriteName = TableCreature.GetPortraitName(raidBossNo);
            }           
        }
        else {
            //submenu of exchange raid
            
            SetActiveExchangeMenu(true);

            // Other raid types show the point gacha and exchange costs from the raid table, the
            // player's raid points and the boss portrait icon.
            _gambleCost.text = TableRaidList.GetPointGachaCost(_currentRaid.tableNo).ToString();
            _exchangeCost.text = TableRaidList.GetPointExchangeCost(_currentRaid.tableNo).ToString();
            _raidPoint.text = _currentRaid.raidPoint.ToString();
            Util.ChangeAtlasWithSprite(_raidIcon,TableCreature.GetPotraitAtlasName(_currentRaid.bossTableNo) , TableCreature.GetPortraitName(_currentRaid.bossTableNo));
        }

        // Both helpers below read _currentRaid, which is the raid just selected.
        SetLeftTime();
        SetBackground();
        RefreshDonateInfo();
    }

    /// <summary>
    /// Turns limitedRemainTime (in seconds) into its largest whole unit: days, else hours, else
    /// minutes. For example, 90000 s shows DaysLeft with 1 and 3000 s shows MinsLeft with 50. At
    /// zero or below, the label is hidden.
    /// </summary>
    private void SetLeftTime() {
        TimeSpan leftTime = TimeSpan.FromSeconds(_currentRaid.limitedRemainTime);
        if(leftTime.TotalSeconds <= 0) {
            _leftTime.gameObject.SetActive(false);
            return;
        }

        _leftTime.gameObject.SetActive(true);
        string resultString = string.Empty;

        if (1 <= leftTime.Days) {
            resultString = Util.GetLocalizeText("DaysLeft", leftTime.Days);
        }
        else if (1 <= leftTime.Hours) {
            resultString = Util.GetLocalizeText("HoursLeft", leftTime.Hours);
        }
        else {
            resultString = Util.GetLocalizeText("MinsLeft", leftTime.Minutes);
        }
       
        _leftTime.text = resultString;
    }

    /// <summary>
    /// The exchange controls and the drop list are never shown together: true shows points and
    /// costs and hides the drops.
    /// </summary>
    private void SetActiveExchangeMenu(bool isActive) {
        _raidPoint.gameObject.SetActive(isActive);
        _gambleCost.gameObject.SetActive(isActive);
        _exchangeCost.gameObject.SetActive(isActive);
        _dropListParent.gameObject.SetActive(!isActive);
    }

    /// <summary>
    /// Rebuilds the boss name and supporter list, then shows either the donation layout or the
    /// battle layout for the current raid.
    /// </summary>
    public void RefreshDonateInfo() {
        string creatureName = TableCreature.GetName(_currentRaid.bossTableNo);
        // The bracketed codes are NGUI colour tags, one for the level and one for the name.
        _creatureName.text = string.Format("[f5d526]LV.{0} [ffffff]{1}",_currentRaid.creatureLevel, creatureName);

        // Cleared so the donate button only sees a creature that GetKeyCreatureCount finds below
        // for this raid.
        _donatedCreatureNo = -1;
        // Label i shows supporter i, or a dash when there are fewer supporters than labels.
        for (int i = 0; i < _supportList.Count; i++) {
            if(_currentRaid.supportNameList.Count > i) {
                _supportList[i].text   = Util.StringFormat("[a29780]", Localization.Get("Key"), (i + 1).ToString(), " [56d91f]", _currentRaid.supportNameList[i]);
            }
            else {
                _supportList[i].text   = Util.StringFormat("[a29780]", Localization.Get("Key"), (i + 1).ToString(), " [56d91f] -"); 
            }
        }

        // The donation layout shows while the boss is still summoning and fewer than five keys are
        // in; every other case shows the battle layout.
        if (_currentRaid.state == creatures.Response.RaidInfo.RaidState.Summoning && 5 > _currentRaid.donatedCount) {
            _readyLayout.SetActive(true);
            _keyCreatureDescParent.SetActive(false);
            _battleLayout.SetActive(false);
            _supportListParent.gameObject.SetActive(true);

            // All five slots are reset to off, then the first donatedCount slots get the raid's
            // icon. With 2 donated, keys 1 and 2 light up and key 3 is the next slot.
            for (int i = 0; i < 5; i++) {  
                _keys[i + 1].spriteName = "ui_icon_keycreature_off";
            }
                        
            for (int i = 0; i < _currentRaid.donatedCount; i++) {
                _keys[i + 1].spriteName = TableRaidList.GetKeyCreatureSlotIconName(_currentRaid.tableNo);
            }            
            // Positions the panel 90 units above the next empty slot, key donatedCount + 1; that
            // key exists because donatedCount is below 5 in this branch.
            Vector3 v = _keys[_currentRaid.donatedCount + 1].transform.localPosition + Vector3.up * 90;

            _keyCreatureDescParent.SetActive(true);
            // Owned count shows in white when positive and in red at zero. The out argument stores
            // the creature a donation would send.
            int count = GetKeyCreatureCount(out _donatedCreatureNo);
            if(count > 0) {
                _keyCreatureCount.text = Util.StringFormat("[ffffff]", count.ToString());
            }
            else {
                _keyCreatureCount.text = Util.StringFormat("[ff0000]", count.ToString());
            }
            
            _keyCreatureDescParent.transform.localPosition = v;
            // Moves the donate button onto the next empty slot.
            _activeKey.transform.parent = _keys[_currentRaid.donatedCount + 1].transform;
            _activeKey.transform.localPosition = Vector3.zero;

            Util.ChangeAtlasWithSprite(_keyCreatureSprite, TableCreature.GetPotraitAtlasName(_currentRaid.keyCreatureNo), TableCreature.GetPortraitName(_currentRaid.keyCreatureNo));          
            // SetStone also hides the boss illustration during the donation phase.
            SetStone();                  
        }
        else {
            _readyLayout.SetActive(false);
            _battleLayout.SetActive(true);
            _supportListParent.gameObject.SetActive(false);
            _consumeBP.text           = Util.StringFormat("x", _currentRaid.costBP.ToString());
            
            // Maximum HP comes from the boss table index and level. The gauge fill is current /
            // max, so 2500 of 10000 fills a quarter.
            float maxHP = TableCreature.GetCreatureHP(_currentRaid.bossTableNo, _currentRaid.creatureLevel, 0);            
            _hpGaugeValue.text        = string.Format("{0} / {1}", _currentRaid.bossCurrentHP, maxHP);            
            _hpGaugeProgress.fillAmount = _currentRaid.bossCurrentHP / maxHP;
            // This table value replaces the costBP text set above.
            _consumeBP.text = Util.StringFormat("x", TableRaidList.GetRequireBp(_currentRaid.tableNo).ToString());

            var atlasName = TableCreature.GetIllustAtlasName(_currentRaid.bossTableNo);
            var spriteName = TableCreature.GetIllustName(_currentRaid.bossTableNo);
            Util.ChangeAtlasWithSprite(_bossImage, atlasName, spriteName);

            // Shows raid plays against guild member count, for example "3/20".
            _raidPlayCount.text = Util.StringFormat(_currentRaid.raidPlayCount.ToString(), "/", GSingleton<StorageUser>.instance.guildData.memberCount.ToString());
            // The boss illustration is shown again, and the stone is hidden, for the battle phase.
            _bossImage.enabled = true;

            var raidStonePrefabName = TableRaidList.GetRaidStonePrefabName(_currentRaid.tableNo);
            if (_stoneList.ContainsKey(raidStonePrefabName)) {
                _stoneList[raidStonePrefabName].SetActive(false);
            }
            SetLeftTime();
            DisableStone();
        }
    }

    /// <summary>
    /// Opens the shop on the guild category; it is the confirm action when no key creature can be
    /// donated.
    /// </summary>
    public void OpenGuildShop() {
        ShopItemListViewer shopViewer = GetView<ShopItemListViewer>(ViewNo.ShopItemListViewer);
        shopViewer.OpenView();        
        shopViewer.OpenSecondListViewer(ShopCategory.Guild);
    }

    /// <summary>
    /// Opens the AP/BP shop category; it is the confirm action when BP runs out.
    /// </summary>
    void EnterApBpShop()
    {
        ShopItemListViewer shopViewer = GetView<ShopItemListViewer>(ViewNo.ShopItemListViewer);
        shopViewer.OpenView();
        shopViewer.OpenSecondListViewer(ShopCategory.ApBp);
    }

    /// <summary>
    /// Counts every inventory creature matching the raid's key creature, including ones in decks.
    /// Only creatures outside all decks can be donated; the last one enumerated becomes the
    /// candidate, and -1 means none.
    /// </summary>
    private int GetKeyCreatureCount(out int donateCreatureNo) {
        int count = 0;
        int currentCreatureNo = TableRaidList.GetKeyCreatureNo(_currentRaid.tableNo);
        IDictionaryEnumerator enumerator = GSingleton<StorageUser>.instance.invenCreatures.GetEnumerator();

        donateCreatureNo = -1;

        while (enumerator.MoveNext()) {
            CreatureData crtData = (CreatureData)enumerator.Value;
            if(crtData.tableIndex != currentCreatureNo) { continue; }            
            count++;

            if(FormationDeck.IsInMyDecks(crtData.creatureId)) {
                continue;
            }
            donateCreatureNo = crtData.creatureId;
        }

        return count;
    }

    /// <summary>
    /// With no candidate, the popup offers the guild shop; otherwise it asks to confirm the
    /// donation.
    /// </summary>
    private void OpenDonatedConfirmPopup() {
        if(_donatedCreatureNo < 0) {
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Title_NoKeyCreature", "Cont_NoKeyCreature", true);
            GlobalSystemPopup.SetConfirmationFunc(OpenGuildShop);  
        }
        else {
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Title_KeyCreatureDonate", "Cont_KeyCreatureDonate", true);
            GlobalSystemPopup.SetConfirmationFunc(OnDonateKeyCreature);
        }        
    }

    /// <summary>
    /// Sends the creature chosen by the last RefreshDonateInfo along with the current raid id.
    /// </summary>
    public void OnDonateKeyCreature() {  
        Request req = new Request();
        req.creature_id = _donatedCreatureNo;
        req.raid_id = _currentRaid.id;
        NetSingleton<GameNetHandler_Clone>.instance.Send(C2S_Command.DONATE_CREATURE, req, ResponseDonateCreature);
    }

    /// <summary>
    /// Stores the server's donation count and removes the donated creature from local storage. At
    /// five donations the boss is set up locally with full HP and endTime = now + the raid time
    /// limit, which starts the Update countdown. The refresh then switches to the battle layout.
    /// </summary>
    private void ResponseDonateCreature(Response msg) {
        int count = msg.donation_count;
        _currentRaid.donatedCount = count;
        RemoveSelectedCreature();

        if (msg.donation_count >= 5) {

            var hp = TableCreature.GetCreatureHP(_currentRaid.bossTableNo, _currentRaid.creatureLevel, 0);
            _currentRaid.bossCurrentHP = hp;
            _currentRaid.endTime = DateTime.Now.AddSeconds(TableRaidList.GetRaidTimeLimit(_currentRaid.tableNo));
        }
        // The server's donor nicknames replace the supporter names.
        _currentRaid.supportNameList = msg.donator_nickname;

        RefreshDonateInfo();

    }

    private void OpenGambleConfirmPopup() {
        GlobalSystemPopup.OpenPopup();
        GlobalSystemPopup.SetPopup("Exchange", "Exchange raid reward?", true);
    }

    /// <summary>
    /// Both this and RaidExchange send their responses to ResponseGambleRaidPoint; only
    /// _usageRaidPoint tells the two apart.
    /// </summary>
    private void RaidGamble() {

        _usageRaidPoint = 10;
        Request req = new Request();
        req.raid_id = _currentRaid.id;
        SendGameServer(C2S_Command.GACHA_RAID_POINT, req, ResponseGambleRaidPoint, false);
    }

    private void OpenExchangeConfirmPopup() {
        GlobalSystemPopup.OpenPopup();
        GlobalSystemPopup.SetPopup("Exchange", "Exchange raid reward?", true);
    }

    /// <summary>
    /// Same flow as RaidGamble, with 300 points recorded and the exchange command.
    /// </summary>
    private void RaidExchange() {
        _usageRaidPoint = 300;
        Request req = new Request();
        req.raid_id = _currentRaid.id;
        SendGameServer(C2S_Command.EXCHANGE_RAID_POINT, req, ResponseGambleRaidPoint, false);
    }

    /// <summary>
    /// Removes the donated creature from the sorted list and from the inventory, then re-sorts with
    /// the last sort type. It does nothing when no creature is selected.
    /// </summary>
    public void RemoveSelectedCreature() {
        if (_donatedCreatureNo < 0) { return; }

        GSingleton<StorageUser>.instance.creatureSort.Remove(GSingleton<StorageUser>.instance.GetCreatureDataAsNo(_donatedCreatureNo));
        GSingleton<StorageUser>.instance.invenCreatures.Remove(_donatedCreatureNo);
        GSingleton<StorageUser>.instance.creatureSort.Sort(new SortCreatures(GSingleton<StorageUser>.instance.lastSortType, true));
        
        _donatedCreatureNo = -1;
    }
    
    /// <summary>
    /// Checks run in order. A battle already started stops here; a full inventory (slot count at or
    /// below creature count) offers the creature inventory; zero BP offers the BP shop. Only then
    /// is TRY_RAID sent and further taps locked out.
    /// </summary>
    public void OnBattle() {
        if (_isStart) { return; }
        if (GSingleton<StorageUser>.instance.creatureSlotCount <= GSingleton<StorageUser>.instance.invenCreatures.Count) {
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Title_OverInven", "Cont_OverInven", true);
            GlobalSystemPopup.SetConfirmationFunc(EnterCreatureInven);
            return;
        }

        if (0 >= GSingleton<StorageUser>.instance.battlePoint)
        {
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Title_Caution", "Cont_NotEnoughBp", true);
            GlobalSystemPopup.SetConfirmationFunc(EnterApBpShop);
            return;
        }
        
        Request reqMsg = new Request();
        reqMsg.raid_id = _currentRaid.id;            
        NetSingleton<GameNetHandler_Clone>.instance.Send(C2S_Command.TRY_RAID, reqMsg, ResponseTryRaid);        
        _isStart = true;
    }

    /// <summary>
    /// Shows an entry confirmation whose confirm action is EnterFight.
    /// </summary>
    private void OpenFightPopup() {
        SystemPopup systemPopup = (SystemPopup)PopupBase.GetPopup(PopupUINo.SystemSmallPopup);
        systemPopup.OpenPopup(false);
        systemPopup.SetPopup("Enter Raid", "Are you sure enter the dungeon?", true);
        systemPopup.SetConfirmationFunc(EnterFight);
    }

    /// <summary>
    /// Compares action points with the requirement for the raid's region and shows an error popup
    /// instead of sending TRY_RAID when they fall short.
    /// </summary>
    private void EnterFight() {
        int needAp = TableDungeon.GetReqAp(_currentRaid.regionTableIndex);
        if(GSingleton<StorageUser>.instance.actionPoint < needAp) {
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Error", "Not enough BP", true);
            return;
        }
        Request reqMsg = new Request();
        reqMsg.raid_id = _currentRaid.id;
        NetSingleton<GameNetHandler_Clone>.instance.Send(C2S_Command.TRY_RAID, reqMsg, ResponseTryRaid);
    }

    /// <summary>
    /// Shows or hides the battle button's whole GameObject.
    /// </summary>
    public void SetEnableFightButton(bool isEnable)
    {
        GameObject fightButton = _battleButton.gameObject;
        fightButton.SetActive(isEnable);
    }

    /// <summary>
    /// Saves this view and the raid index in StorageDungeon so that OpenView returns to the same
    /// raid after the battle. It updates BP from the server and passes the raid id, table number,
    /// level and remaining boss HP to the dungeon data.
    /// </summary>
    private void ResponseTryRaid(Response msg) {
        StorageDungeon sDungeon = GSingleton<StorageDungeon>.instance;
        sDungeon.lastViewNo = ViewNo.RaidView;
        sDungeon.lastRaidNum = _raidOrder;

        GSingleton<StorageUser>.instance.battlePoint = msg.server_bp;

        sDungeon.SetRaidDataWithSetDungeonData(_currentRaid.id, _currentRaid.tableNo, _currentRaid.creatureLevel, msg.try_raid_info.remain_boss_hp);
        sDungeon.lastAttackTableNo = msg.try_raid_info.gem_attack_id;
        IGAWorks.AdBrix_RetentionCombine("Guild_Raid_", _currentRaid.tableNo.ToString());
        // Invoke finds the method by name, so this string must match StartRaidScene; the scene
        // changes after 0.5 s.
        Invoke("StartRaidScene", 0.5f);
    }

    private void StartRaidScene() {
        SceneChanger.ChangeScene(SceneList.InGame);
    }
    
    /// <summary>
    /// Only the first reward is handled. A creature is added to the new creature list, and to the
    /// new book list if not already there, and is shown as a portrait; any other type is shown by
    /// type and value.
    /// </summary>
    private void ResponseGambleRaidPoint(Response msg) {
        RaidGambleDirectionPopup gambleDirectionPopup = (RaidGambleDirectionPopup)PopupBase.GetPopup(PopupUINo.RaidGambleDirectionPopup);

        if (msg.rewards[0].type == (int)ItemType.Creature) {
            GSingleton<StorageUser>.instance.newCreatureList.Add(msg.rewards[0].creature.creature_id);
            if (!GSingleton<StorageUser>.instance.newBookCreatureList.Contains(msg.rewards[0].creature.creature_data_id))
            {
                GSingleton<StorageUser>.instance.newBookCreatureList.Add(msg.rewards[0].creature.creature_data_id);
            }
            
            CreatureData portraitData = new CreatureData(msg.rewards[0].creature);
            gambleDirectionPopup.OpenDirection(portraitData);

            int rarity =  TableCreature.GetRarity(msg.rewards[0].creature.creature_data_id);
            IGAWorks.AdBrix_RetentionCombine("Grade_Del_", rarity.ToString());
            IGAWorks.AdBrix_RetentionCombine("Creature_Del_", msg.rewards[0].creature.creature_data_id.ToString());
        }
        else {
            gambleDirectionPopup.OpenDirection((ItemType)msg.rewards[0].type,msg.rewards[0].value);
        }
        // Points are set from the server's value instead of being subtracted locally.
        _currentRaid.raidPoint = msg.server_raid_point;

        _raidPoint.text = _currentRaid.raidPoint.ToString();

        GSingleton<StorageUser>.instance.AddReward(msg.rewards[0]);
        _topUserInfo.RefreshData(new ItemType[] { (ItemType)msg.rewards[0].type });

        // The amount stored by the request method picks the event name; any other amount logs
        // nothing.
        if(_usageRaidPoint == 10) {
            IGAWorks.AdBrix_Retention("Guild_RaidPoint_10");
        }
        else if(_usageRaidPoint == 300) {
            IGAWorks.AdBrix_Retention("Guild_RaidPoint_300");
        }
    }

    /// <summary>
    /// Shows the first reward in a portrait popup with no cancel button and takes the raid points
    /// from the server.
    /// </summary>
    private void ResponseExchangeRaidPoint(Response msg) {
        var reward = msg.rewards[0];
        ItemType type = (ItemType)reward.type;

        PortraitPopup popup = (PortraitPopup)PopupBase.GetPopup(PopupUINo.PortraitSmallPopup);
        popup.OpenPopup(false);
        popup.HideCancelButton(true);

        popup.SetPopupLabel("Title_GetReward", "Cont_GetReward", string.Empty);

        _currentRaid.raidPoint = msg.server_raid_point;
        _raidPoint.text = _currentRaid.raidPoint.ToString();

        if (type == ItemType.Creature) {            
            GSingleton<StorageUser>.instance.newCreatureList.Add(msg.rewards[0].creature.creature_id);

            if (!GSingleton<StorageUser>.instance.newBookCreatureList.Contains(msg.rewards[0].creature.creature_data_id))
            {
                GSingleton<StorageUser>.instance.newBookCreatureList.Add(msg.rewards[0].creature.creature_data_id);
            }

            // Creatures are shown from the owned creature id. Other types use a sprite name made
            // of "ui_icon_" plus the lowercased enum name, and refresh the top bar for that type.
            popup.SetPortraitFromMyCreature(reward.creature.creature_id, 0);
        }
        else {
            string spriteName = "ui_icon_" + type.ToString();
            popup.SetSlotFromSprite(spriteName.ToLower(), reward.value, 0);
            _topUserInfo.RefreshData(new ItemType[] { type });
        }        
    }
}
}
