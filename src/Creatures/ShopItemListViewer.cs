/*
 * Drives the shop's right-hand item list: the category tabs, a tip label, a currency readout and a
 * VIP refresh button. A tab click goes to OpenSecondListViewer. For most categories it builds the
 * rows from the shop tables. For VIP and Event it asks the server and fills the rows in the
 * response handler. Both paths end in SetItemNoList, which wires each row to OnBuyItem or to a
 * not-for-sale popup. A purchase runs OnBuyItem, then RunBuyItem, then ReponseBuyItem, which all
 * share the row index in _selectedShopItem. OpenView also opens package banners picked by
 * CheckPackagePopupList.
 */
namespace Creatures
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    
    /**
     * 상점 우측 아이템 리스트 UI
     */
    public class ShopItemListViewer : ListViewerBase
    {
        /// <summary>
        /// Category of the list last filled by SetItemNoList; ReponseBuyItem uses it to decide
        /// which currency readout to update.
        /// </summary>
        private ShopCategory _category;
        private UILabel _shopTip;
        private UIButton _vipRefresh;
        /// <summary>
        /// Set by VipRefresh after a successful Buy call, so that ReponseBuyItem treats the next
        /// purchase response as a VIP list refresh and clears the flag.
        /// </summary>
        private bool _isVipRefresh = false;
        /// <summary>
        /// Table numbers of the rows now shown. ReponseBuyItem ignores any response whose last
        /// purchased item is not in this list.
        /// </summary>
        private List<int> _currentItemNoList = new List<int>();
        /// <summary>
        /// Keyed by tab index 1 to 6; each value is the first child of that tab button, which OnTab
        /// turns on only for the active tab.
        /// </summary>
        private Dictionary<int, Transform> _tabOnList = new Dictionary<int, Transform>();
        private UILabel _exchangeLabel;
        private UISprite _exchangeIcon;
        /// <summary>
        /// Row index into _simpleInfoList of the item being bought; -1 until OnBuyItem first stores
        /// a row.
        /// </summary>
        private int _selectedShopItem = -1;
        private bool _isRetentionEvent = true;    // 붙들기 이벤트로 인한 구매 가능 여부
        private const int kRetentionMininumDay = 5;
        /// <summary>
        /// UILabel children of the VIP refresh button; entry 0 shows the refresh cost.
        /// </summary>
        private Dictionary<int, UILabel> _vipRefreshChild = new Dictionary<int, UILabel>();
        /// <summary>
        /// Shop table number of the VIP refresh product, read from TableInitCost in OnInitialize
        /// and used for its cost, name, tooltip and purchase.
        /// </summary>
        private int _vipRefreshItemNo = -1;

        /// <summary>
        /// Part indices passed to GetPart. Values 1 to 6 are the tab buttons, and Count is the loop
        /// bound that stops before it.
        /// </summary>
        private enum ChildParts
        {
            GambleButton = 1,
            Charge = 2,
            APBPListButton = 3,
            VIPListButton = 4,
            GuildListButton = 5,
            EventListButton = 6,
            Count = 7,
            TipLabel = 10,
            VipRefreshButton = 11,
            ExchangeValue = 20
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // Runs for i = 1 to 6, one pass per tab button.
            for (int i = 1; i < (int)ShopItemListViewer.ChildParts.Count; i++)
            {
                // 뽑기, 충전, AP/BP, VIP, 길드, 이벤트 (TutorialGamble은 번외)
                EventDelegate buttonEvent = new EventDelegate(this, "OpenSecondListViewer");
                // The loop index is the argument OpenSecondListViewer receives, so each tab's part
                // index is used directly as its ShopCategory value.
                buttonEvent.parameters[0].value = i;
                UIButton tabButton = GetPart<UIButton>((ShopItemListViewer.ChildParts)i);
                EventDelegate.Add(tabButton.onClick, buttonEvent);

                // Stores the tab's first child under the same index, so OnTab can later compare
                // the key with a category.
                _tabOnList.Add(i, tabButton.transform.GetChild(0));
            }

            _vipRefreshItemNo = TableInitCost.GetVipRefreshGem(1);
            _shopTip = GetPart<UILabel>(ShopItemListViewer.ChildParts.TipLabel);
            _vipRefresh = GetPart<UIButton>(ShopItemListViewer.ChildParts.VipRefreshButton);
            EventDelegate.Add(_vipRefresh.onClick, VipRefreshCheckPopup);
            _vipRefreshChild = UI.GetUIChildList<UILabel>(_vipRefresh.gameObject);
            // The refresh cost label is built from "x" and the product's buy cost, and it is set
            // once here rather than on every open.
            _vipRefreshChild[0].text = Util.StringFormat("x", TableShop.GetBuyCostAmount(_vipRefreshItemNo).ToString());
            // Hidden until OpenSecondListViewer shows the VIP category for a VIP level whose
            // market flag is 1.
            _vipRefresh.gameObject.SetActive(false);

            _exchangeLabel = GetPart<UILabel>(ShopItemListViewer.ChildParts.ExchangeValue);
            Dictionary<int, UISprite> exchangeMark = UI.GetUIChildList<UISprite>(_exchangeLabel.gameObject);
            _exchangeIcon = exchangeMark[0];
            // Hidden until SetActiveExchangeAmount is called with Cp or Gp.
            _exchangeLabel.gameObject.SetActive(false);

            // 월정액 잔여 일수가 5일을 넘으면 이벤트 아이템 구매불가
            if (GSingleton<StorageUser>.instance.remainMonthlyItemDays > kRetentionMininumDay)
            {
                // ReponseBuyItem also clears this flag after a RetentionGem purchase, and
                // OnBuyItem then refuses further RetentionGem items.
                _isRetentionEvent = false;
            }

            // Row spacing settings passed to the base list viewer.
            SetSimpleInfoGap(200, 2);
        }

        public override void OpenView()
        {
            base.OpenView();
            MonoSingleton<TutorialHandler>.instance.CheckRunTutorial(TutorialUINo.ShopMainView);
            // Every open starts on the Gamble tab, so the Cp readout is shown to match.
            OpenSecondListViewer(ShopCategory.Gamble);
            SetActiveExchangeAmount(ItemType.Cp);

            // 팝업 오픈
            OpenPackagePopup();
        }

        /// <summary>
        /// Sets the tip text, fills or requests the item rows for the category, and highlights its
        /// tab. Any category other than VIP and Event is filled at once from TableShopMain. VIP and
        /// Event are filled later by the server response handlers, while the tab is highlighted
        /// right away.
        /// </summary>
        public void OpenSecondListViewer(ShopCategory category)
        {
            // None has no list; OpenShop can also pass categories through here.
            if (category == ShopCategory.None)
            {
                return;
            }

            scrollView.DisableSpring();  // 지속 스크롤이 남아있지 않도록 처리

            if (MonoSingleton<TutorialHandler>.instance.IsHaveTutorial(TutorialUINo.ShopMainView))
            {
                // While the shop tutorial is pending, any tab request shows the Gamble shop
                // instead.
                category = ShopCategory.Gamble;    // 튜토리얼 중에는 뽑기상점 못 보고 보낸다.
            }

            Transform buttonTrans = GetPart<Transform>((int)category + (int)ShopItemListViewer.ChildParts.APBPListButton);
            _vipRefresh.gameObject.SetActive(false);

            if (category == ShopCategory.Gamble)
            {
                // During the tutorial this text is replaced below, because the category turns into
                // TutorialGamble and the else branch writes that category's tip.
                _shopTip.text = TableShopMain.GetShopDescription((int)ShopCategory.Gamble);

                if (MonoSingleton<TutorialHandler>.instance.IsHaveTutorial(TutorialUINo.ShopMainView))
                {
                    category = ShopCategory.TutorialGamble;    // 튜토리얼 중에 뽑는거 주기 위해 설정한다.
                }
            }

            if (category == ShopCategory.Vip)
            {
                _shopTip.text = TableShopMain.GetShopDescription((int)ShopCategory.Vip);
                if (TableVipBenefit.GetVipMarketEnable(GSingleton<StorageUser>.instance.vipLevel) == 1)
                {
                    // The refresh button is shown only when the VIP benefit table returns 1 for
                    // the user's VIP level; the start of this method hid it for every other case.
                    _vipRefresh.gameObject.SetActive(true);
                }

                creatures.Request request = new creatures.Request();
                request.serial = 1;
                // The reply goes to ResponseVipShopItemList, which calls SetItemNoList; until then
                // the previous rows stay on screen.
                NetSingleton<GameNetHandler_Clone>.instance.Send(creatures.C2S_Command.GET_VIP_SHOP_ITEMS, request, ResponseVipShopItemList);
            }
            else if (category == ShopCategory.Event)
            {
                _shopTip.text = TableShopMain.GetShopDescription((int)ShopCategory.Event);

                creatures.Request request = new creatures.Request();
                request.serial = 1;
                // Event items come from the server with their end times; ResponseEventShopItemList
                // builds the rows.
                NetSingleton<GameNetHandler_Clone>.instance.Send(creatures.C2S_Command.GET_SHOP_ITEMS, request, ResponseEventShopItemList);
            }
            else
            {
                if (category == ShopCategory.Charge)
                {
                    _shopTip.text = TableShopMain.GetShopDescription((int)ShopCategory.Charge);
                }
                else if (category == ShopCategory.ApBp)
                {
                    _shopTip.text = TableShopMain.GetShopDescription((int)ShopCategory.ApBp);
                }
                else if (category == ShopCategory.Guild)
                {
                    _shopTip.text = TableShopMain.GetShopDescription((int)ShopCategory.Guild);
                }
                else if (category == ShopCategory.TutorialGamble)
                {
                    _shopTip.text = TableShopMain.GetShopDescription((int)ShopCategory.TutorialGamble);
                }

                // Each product number from the category's table row becomes a ShopItemData built
                // only from that table number.
                List<int> productNoList = TableShopMain.GetProductNoList((int)category);
                List<ShopItemData> shopItemList = new List<ShopItemData>();

                for (int i = 0; i < productNoList.Count; i++)
                {
                    ShopItemData data = new ShopItemData(productNoList[i]);
                    shopItemList.Add(data);
                }

                SetItemNoList(category, shopItemList);
            }

            // Uses the category after the tutorial swap, so during the tutorial OnTab receives
            // TutorialGamble.
            OnTab(category);
        }

        /// <summary>
        /// Compares the refresh cost with the user's gem count. If gems are short, the popup
        /// confirms into EnterChargeShop; otherwise it shows the product name and tooltip and
        /// confirms into VipRefresh.
        /// </summary>
        private void VipRefreshCheckPopup()
        {
            if (TableShop.GetBuyCostAmount(_vipRefreshItemNo) > GSingleton<StorageUser>.instance.gem)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_Caution", "Cont_NotEnoughGem", true);
                GlobalSystemPopup.SetConfirmationFunc(EnterChargeShop);
            }
            else
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup(TableShop.GetProductName(_vipRefreshItemNo), TableShop.GetProductToolTip(_vipRefreshItemNo), true);
                GlobalSystemPopup.SetConfirmationFunc(VipRefresh);
            }
        }

        private void VipRefresh()
        {
            // The current _selectedShopItem is passed along with the refresh product, even though
            // the refresh is not a row of the list.
            bool ret = GSingleton<PurchaseManager>.instance.Buy(_vipRefreshItemNo, ReponseBuyItem, _selectedShopItem);
            if (ret == false)
            {
                // When Buy returns false, the product's linked shop is opened instead and the
                // refresh flag is left unset.
                OpenShop(_vipRefreshItemNo);
                return;
            }
            _isVipRefresh = true;
        }

        public void ResponseEventShopItemList(creatures.Response msg)
        {
            List<ShopItemData> shopItemList = new List<ShopItemData>();

            for (int i = 0; i < msg.shop_items.Count; i++)
            {
                // Event rows are never marked sold out here; their end time comes from the server
                // entry.
                ShopItemData data = new ShopItemData(msg.shop_items[i].shop_data_id, false, msg.shop_items[i].end_time);
                shopItemList.Add(data);
            }

            SetItemNoList(ShopCategory.Event, shopItemList);
        }

        public void ResponseVipShopItemList(creatures.Response msg)
        {
            // Without a server list, the method returns and the previous rows remain.
            if (msg.shop_items == null)
            {
                return;
            }

            List<ShopItemData> shopItemList = new List<ShopItemData>();

            for (int i = 0; i < msg.shop_items.Count; i++)
            {
                // VIP rows take their sold-out state from the server and have an end time of 0.
                ShopItemData data = new ShopItemData(msg.shop_items[i].shop_data_id, msg.shop_items[i].sold_out, 0);
                shopItemList.Add(data);
            }

            SetItemNoList(ShopCategory.Vip, shopItemList);
        }

        /**
         * 선택된 Tab 클릭 처리
         */
        public void OnTab(ShopCategory category)
        {
            IDictionaryEnumerator e = _tabOnList.GetEnumerator();

            while (e.MoveNext())
            {
                ShopCategory enumCategory = (ShopCategory)(int)e.Key;
                Transform tab = (Transform)e.Value;
                if (category == enumCategory)
                {
                    tab.gameObject.SetActive(true);
                }
                else
                {
                    tab.gameObject.SetActive(false);
                }
            }
        }

        public void SetItemNoList(ShopCategory category, List<ShopItemData> itemList)
        {
            // The list and _category are replaced before the rows are rebuilt, so ReponseBuyItem
            // always checks against the latest list.
            _currentItemNoList.Clear();
            _category = category;
            for (int i = 0; i < itemList.Count; i++)
            {
                _currentItemNoList.Add(itemList[i]._tableNo);
            }

            // Rebuilds the row objects from itemList; the loop below assumes row i holds
            // itemList[i].
            SetDataListWithRefresh<ShopItemData>(ResponsePacketType.ShopItemSimpleInfo, itemList);

            for (int i = 0; i < this._simpleInfoList.Count; i++)
            {
                ShopItemSimpleInfo info = (ShopItemSimpleInfo)this._simpleInfoList[i];
                ShopItemData data = (ShopItemData)info.infoData;
                // The row's name is set to its table number. ReponseBuyItem parses it back from
                // ShopItemSimpleInfo.current to find a guild item's cost.
                info.name = data._tableNo.ToString();

                // 구매불가 상품
                bool noSale = (TableShop.GetSaleType(data._tableNo).Contains("NotSale"));
                if (noSale == true)
                {
                    info.SetSimpleInfoFuncUnit(OnNotSalePopup);
                }
                else
                {
                    EventDelegate buyEvent = new EventDelegate(this, "OnBuyItem");
                    buyEvent.parameters[0].value = data;
                    // OnBuyItem receives the row index i, which it uses to look the row up again
                    // in _simpleInfoList.
                    buyEvent.parameters[0].value = i;
                    info.SetSimpleInfoFuncUnit(buyEvent);
                }
            }

            // Gamble shows creature points, Guild shows guild points, and all other categories
            // hide the readout.
            if (category == ShopCategory.Gamble)
            {
                SetActiveExchangeAmount(ItemType.Cp);
            }
            else if (category == ShopCategory.Guild)
            {
                SetActiveExchangeAmount(ItemType.Gp);
            }
            else
            {
                SetActiveExchangeAmount(ItemType.None);
            }

            // The empty-list panel's first two labels get category-specific text for VIP and
            // Event; other categories keep the panel's current text.
            if (_noData.activeSelf)
            {
                if (category == ShopCategory.Vip)
                {
                    UILabel[] label = _noData.GetComponentsInChildren<UILabel>();
                    label[0].text = Localization.Get("NoList_ShopVipMain");
                    label[1].text = Localization.Get("NoList_ShopVipDescription");
                }
                else if (category == ShopCategory.Event)
                {
                    UILabel[] label = _noData.GetComponentsInChildren<UILabel>();
                    label[0].text = Localization.Get("NoList_ShopEventMain");
                    label[1].text = Localization.Get("NoList_ShopEventDescription");
                }
            }
        }

        public void OnNotSalePopup()
        {
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Coming soon!", "Not for sale", true);
        }

        /**
         * 상품 구매 처리(팔아라 이 상점!)
         */
        public void OnBuyItem(int order)
        {
            // The index is stored before any check, so RunBuyItem and ReponseBuyItem use this row
            // even when the popup is only a warning.
            _selectedShopItem = order;
            ShopItemData purchaseInfo = (ShopItemData)this._simpleInfoList[order].infoData;
            // Sold-out rows do nothing on click and show no popup.
            if (purchaseInfo._isSoldOut)
            {
                return;
            }

            // RetentionGem items are blocked once _isRetentionEvent is false, which happens after
            // initialisation with more than 5 monthly days left or after buying one.
            if (TableShop.GetItem(purchaseInfo._tableNo) == ItemType.RetentionGem && !_isRetentionEvent)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_Caution", "Cont_CautionAlreadyBuy25DaysGem", false);
                return;
            }

            string message = Util.StringFormat(TableShop.GetProductToolTip(purchaseInfo._tableNo));
            // When LackGoodsCheck returns false, the user lacks the cost currency. The tooltip
            // then gets a red line built from "kInsufficient" plus the cost type name, for example
            // "kInsufficientGem".
            if (!Util.LackGoodsCheck(purchaseInfo._tableNo))
            {
                string buyType = TableShop.GetBuyCostType(purchaseInfo._tableNo).ToString();
                string errorCode = "kInsufficient" + buyType;
                string insuf = Util.StringFormat("\n\n", "[ff0000]", errorCode);
                message = Util.StringFormat(message, insuf);
            }
            else
            {
                message = Util.StringFormat(message, "\n\n", Localization.Get("Cont_BuyShopProduct"));
            }

            GlobalSystemPopup.OpenPopup();
            // With too little currency and no linked shop, the popup only informs. Otherwise
            // confirming runs RunBuyItem, whose failed Buy call opens the linked shop.
            if ((Util.LackGoodsCheck(purchaseInfo._tableNo) == false) && (TableShop.GetLinkedShop(purchaseInfo._tableNo) == ShopCategory.None))
            {
                GlobalSystemPopup.SetPopup(TableShop.GetProductName(purchaseInfo._tableNo), message, false);
            }
            else
            {
                GlobalSystemPopup.SetPopup(TableShop.GetProductName(purchaseInfo._tableNo), message, true);
                GlobalSystemPopup.SetConfirmationFunc(RunBuyItem);
            }
        }

        /// <summary>
        /// Reopens this shop view on the category linked to a product. It does nothing for None or
        /// for any category after Event in the enum.
        /// </summary>
        private void OpenShop(int shopNo)
        {
            ShopCategory category = TableShop.GetLinkedShop(shopNo);
            if (category == ShopCategory.None || category > ShopCategory.Event)
            {
                return;
            }

            ShopItemListViewer shopList = GetView<ShopItemListViewer>(ViewNo.ShopItemListViewer);
            shopList.OpenView();
            shopList.OpenSecondListViewer(category);
        }

        private void RunBuyItem()
        {
            ShopItemData purchaseInfo = (ShopItemData)this._simpleInfoList[_selectedShopItem].infoData;
            // The row index is passed to PurchaseManager with ReponseBuyItem as the reply handler.
            bool ret = GSingleton<PurchaseManager>.instance.Buy(purchaseInfo._tableNo, ReponseBuyItem, _selectedShopItem);
            if (ret == false)
            {
                OpenShop(purchaseInfo._tableNo);
            }

            // 튜토리얼 끝나고 뽑기샵 처음 방문해서 뽑기하면 강제로 창닫아줌
            if (GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstContents) == true)
            {
                if (GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstCpGamble) == false)
                {
                    GSingleton<StorageScenario>.instance.CompleteTutorial(TutorialNo.FirstCpGamble);
                    MonoSingleton<TutorialHandler>.instance.ForceCloseTutorialButton();
                }
                else if (GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstGemGamble) == false)
                {
                    GSingleton<StorageScenario>.instance.CompleteTutorial(TutorialNo.FirstGemGamble);
                    MonoSingleton<TutorialHandler>.instance.ForceCloseTutorialButton();
                }
            }
        }

        /// <summary>
        /// Applies a purchase result. The steps are: hand off a VIP refresh, drop replies for items
        /// no longer listed, store rewards, play a draw animation, sync currencies from server
        /// values, update the readout and the row's sold-out state.
        /// </summary>
        private void ReponseBuyItem(creatures.Response msg)
        {
            if (_isVipRefresh)
            {
                // A VIP refresh only costs gems; the method updates them, re-requests the VIP
                // list, and skips all regular purchase handling.
                GSingleton<StorageUser>.instance.gem = msg.server_gem;
                ContentsViewBase._topUserInfo.RefreshData(ItemType.Gem);

                creatures.Request request = new creatures.Request();
                request.serial = 1;
                NetSingleton<GameNetHandler_Clone>.instance.Send(creatures.C2S_Command.GET_VIP_SHOP_ITEMS, request, ResponseVipShopItemList);
                _isVipRefresh = false;
                return;
            }

            // If the shown list changed since the purchase began, the reply is ignored without
            // syncing currencies.
            if (!_currentItemNoList.Contains(GSingleton<PurchaseManager>.instance.lastPurchaseItemNo))
            {
                return;
            }

            ShopItemData purchaseInfo = (ShopItemData)this._simpleInfoList[_selectedShopItem].infoData;
            TableShopData purchaseItem = TableShop.GetData(purchaseInfo._tableNo);

            List<CreatureData> creatureList = new List<CreatureData>();

            for (int i = 0; i < msg.rewards.Count; i++)
            {
                if (purchaseItem.item == ItemType.Gacha)
                {
                    // Gacha는 상점 응답 1개만 온다
                    creatures.Creature drop = msg.rewards[i].creature;
                    CreatureData creature = GSingleton<StorageUser>.instance.AddCreature(
                        drop.creature_id, drop.creature_data_id, drop.level,
                        drop.exp, drop.skill_level, 0, 0);
                    creatureList.Add(creature);
                }
                else if (purchaseItem.item == ItemType.CpGacha)
                {
                    // CpGacha는 3개 중에 크리쳐 나온 결과 처리
                    if (msg.rewards[i].type == (int)ItemType.Creature)
                    {
                        creatures.Creature drop = msg.rewards[i].creature;
                        CreatureData creature = GSingleton<StorageUser>.instance.AddCreature(
                            drop.creature_id, drop.creature_data_id, drop.level,
                            drop.exp, drop.skill_level, 0, 0);
                        creatureList.Add(creature);
                    }
                }
                else
                {
                    // Non-gacha products open the purchased popup once per reward, and each reward
                    // is added to local storage.
                    GlobalSystemPopup.OpenPopup();
                    GlobalSystemPopup.SetPopup("Title_PurchasedItem", "Cont_PurchasedItem", false);
                    GSingleton<StorageUser>.instance.AddReward(msg.rewards[i]);
                }
            }

            // A CpGacha plays the raid animation with the first creature found. If no creature
            // dropped, it plays with the first reward's type and value.
            if (purchaseItem.item == ItemType.CpGacha)
            {
                RaidGambleDirectionPopup raidDirection = (RaidGambleDirectionPopup)PopupBase.GetPopup(PopupUINo.RaidGambleDirectionPopup);
                if (0 < creatureList.Count)
                {
                    raidDirection.OpenDirection(creatureList[0]);
                }
                else
                {
                    raidDirection.OpenDirection((ItemType)msg.rewards[0].type, msg.rewards[0].value);
                }
            }
            else if (creatureList.Count > 0)
            {
                // Several creatures play the big draw animation. A single one plays the normal
                // animation, with the cost currency cast to GambleType.
                if (creatureList.Count > 1)
                {
                    BigGambleDirectionPopup bigDirection = (BigGambleDirectionPopup)PopupBase.GetPopup(PopupUINo.BigGambleDirectionPopup);
                    bigDirection.OpenDirection(creatureList);
                }
                else
                {
                    GambleDirectionPopup direction = (GambleDirectionPopup)PopupBase.GetPopup(PopupUINo.GambleDirectionPopup);
                    direction.OpenDirection((GambleType)purchaseItem.buyCostType, creatureList[0], true);
                }
            }

            // Only the cost currency is copied from the server reply, and the top bar refresh then
            // targets that currency.
            ItemType topRefreshItem = ItemType.None;
            if (purchaseItem.buyCostType == ItemType.Gem)
            {
                GSingleton<StorageUser>.instance.gem = msg.server_gem;
                topRefreshItem = ItemType.Gem;
            }
            else if (purchaseItem.buyCostType == ItemType.Gold)
            {
                GSingleton<StorageUser>.instance.gold = msg.server_gold;
                topRefreshItem = ItemType.Gold;
            }
            else if (purchaseItem.buyCostType == ItemType.Cp)
            {
                GSingleton<StorageUser>.instance.creaturePoint = msg.server_cp;
                topRefreshItem = ItemType.Cp;
            }

            if (purchaseItem.item == ItemType.RetentionGem)
            {
                GSingleton<StorageUser>.instance.gem = msg.server_gem;
                topRefreshItem = ItemType.Gem;
                // After a RetentionGem purchase, the remaining monthly days come from the
                // retention table entry of the first monthly reward, and further RetentionGem
                // purchases are blocked.
                GSingleton<StorageUser>.instance.remainMonthlyItemDays = TableRetentionItem.GetRetentionDay(TableInitData.GetMonthlyRewardNo(1));
                _isRetentionEvent = false;
            }

			ContentsViewBase._topUserInfo.RefreshData(topRefreshItem, purchaseItem.item);

            if (_category == ShopCategory.Gamble)
            {
                UpdateExchangeAmount(ItemType.Cp);
            }
            else if (_category == ShopCategory.Guild)
            {
                if (purchaseItem.buyCostType != ItemType.Gem)
                {
                    // Guild points are not in the server reply, so the cost is subtracted locally.
                    // The cost is found by the table number stored in the current row's name, and
                    // Gem-priced guild items are skipped.
                    GSingleton<StorageUser>.instance.guildPoint -= TableShop.GetBuyCostAmount(int.Parse(ShopItemSimpleInfo.current.name));
                }
                UpdateExchangeAmount(ItemType.Gp);
            }
            else
            {
                UpdateExchangeAmount(ItemType.None);
            }

            // The server's VIP purchase result becomes the row's sold-out state, and the row
            // redraws.
            purchaseInfo._isSoldOut = msg.vip_purchase_result;
            _simpleInfoList[_selectedShopItem].RefreshSimpleInfo();
            ContentsViewBase._topUserInfo.RefreshData();
        }

        private void UpdateExchangeAmount(ItemType type = ItemType.Cp)
        {
            switch (type)
            {
                case ItemType.Cp:
                    _exchangeIcon.spriteName = "icon_cp";
                    // Shows the value with thousands separators, for example 1234567 as
                    // "1,234,567", and 0 as "0".
                    _exchangeLabel.text = string.Format("{0:#,###0}", GSingleton<StorageUser>.instance.creaturePoint);
                    break;
                case ItemType.Gp:
                    _exchangeIcon.spriteName = "icon_gp";
                    _exchangeLabel.text = string.Format("{0:#,###0}", GSingleton<StorageUser>.instance.guildPoint);
                    break;
                // Any other type leaves the icon and text as they were.
                default:
                    break;
            }
        }

        private void SetActiveExchangeAmount(ItemType type = ItemType.Cp)
        {
            // The readout is hidden for None but still updated, which changes nothing for None.
            if (type == ItemType.None)
            {
                _exchangeLabel.gameObject.SetActive(false);
            }
            else
            {
                _exchangeLabel.gameObject.SetActive(true);
            }

            UpdateExchangeAmount(type);
        }

        private void OpenPackagePopup()
        {
            List<string> urlList = new List<string>();
            // Passes true only while isShopFirstOpen is still false, so banners with a zero period
            // are listed only until this method first sets the flag.
            CheckPackagePopupList(urlList, !GSingleton<StorageUser>.instance.isShopFirstOpen);
            MonoSingleton<WebViewPopupList>.instance.OpenNormalWebViewList("Title_WebviewAdvertise", urlList, null);

            if (GSingleton<StorageUser>.instance.isShopFirstOpen == false)
            {
                GSingleton<StorageUser>.instance.isShopFirstOpen = true;
            }
        }

        /// <summary>
        /// packagePopUp 배너가 지정한 기간에 보여줄 수 있는 배너인지 체크
        /// </summary>
        /// <param name="urlList">보여질 팝업 url 리스트"></param>
        private void CheckPackagePopupList(List<string> urlList, bool isWheneverLogin)
        {
            // Fills urlList with the banners to show. Zero-period banners are added only when
            // isWheneverLogin is true. A banner with a period is added the first time it is seen,
            // and again once more than its period has passed since it was last shown. Each shown
            // time is stored in PlayerPrefs under "ShopPackagePopup_" plus the banner's seq.
            List<ServiceModule.PackagePopup> popUpList = GSingleton<ServiceModule>.instance.packagePopupShopOpenList;

            for (int i = 0; i < popUpList.Count; ++i)
            {
                if (isWheneverLogin)
                {
                    if (0 == popUpList[i].firstPeriod)
                    {
                        urlList.Add(popUpList[i].url);
                        continue;
                    }
                }

                if (0 != popUpList[i].firstPeriod)
                {
                    string[] keyArrayStr = { "ShopPackagePopup_", popUpList[i].seq.ToString() };
                    int firstTime;
                    int curTime;

                    firstTime = PlayerPrefs.GetInt(Util.StringFormat(keyArrayStr), -1);

                    // -1 means no stored time yet: the banner is shown now and the current time is
                    // saved.
                    if (-1 == firstTime)
                    {
                        PlayerPrefs.SetInt(Util.StringFormat("ShopPackagePopup_", popUpList[i].seq.ToString()), Util.GetDateTimeNowSecond());
                        urlList.Add(popUpList[i].url);
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        curTime = Util.GetDateTimeNowSecond();

                        // Example: with a period of 86400, a stored time of 1000 and a current
                        // time of 90000, the gap of 89000 exceeds the period. The banner is shown
                        // and the stored time resets, so the wait starts again.
                        if (popUpList[i].firstPeriod < (curTime - firstTime))
                        {
                            PlayerPrefs.SetInt(Util.StringFormat("ShopPackagePopup_", popUpList[i].seq.ToString()), Util.GetDateTimeNowSecond());
                            urlList.Add(popUpList[i].url);
                            PlayerPrefs.Save();
                        }
                    }
                }
            }
        }
    }
}
