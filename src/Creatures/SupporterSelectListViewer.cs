/*
 * Shows the supporter list before entering a dungeon, made of the server's friend list followed by
 * bot friends built once from the dummy-friend table. Clicking a row toggles a single selected
 * supporter. The start button checks AP, creature inventory space and, for a bot, gold. It then
 * sends the enter-dungeon request with the supporter's id or a locally built bot creature. The
 * reply stores the dungeon data, may schedule an AP push, and changes scene after half a second.
 */
namespace Creatures
{
    using System.Collections.Generic;
    using UnityEngine;

    public class SupporterSelectListViewer : ListViewerBase
    {
        private UIButton _startButton;
        private UILabel _costAP;
        private Transform _deckParent;
        /// <summary>
        /// Supporter row picked by SelectHireFriend, or null when none is picked; EnterInGame reads
        /// it to fill the request.
        /// </summary>
        private FriendSimpleData _selecetedData = null;
        private CreatureDeck _deck = null;
        /// <summary>
        /// Set once the enter request is sent, so further start presses return at once.
        /// </summary>
        private bool _isStart = false;
        /// <summary>
        /// Bot supporters built in OnInitialize; SetFriendDataListWithRefresh always places them
        /// after the real friends.
        /// </summary>
        private List<FriendSimpleData> _hireBotList = new List<FriendSimpleData>();

        public enum ChildParts
        {
            StartButton = 1,
            APCost = 2,
            DeckPos = 3
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            SetSimpleInfoGap(93, 1);

            _startButton = GetPart<UIButton>(SupporterSelectListViewer.ChildParts.StartButton);
            EventDelegate.Add(_startButton.onClick, EnterInGame);

            _costAP = GetPart<UILabel>(SupporterSelectListViewer.ChildParts.APCost);
            _deckParent = GetPart<Transform>(SupporterSelectListViewer.ChildParts.DeckPos);

            // hire friends(bot)
            Dictionary<int, TableDummyFriendData> dummyFriendSheet = TableDummyFriend.GetSheet();
            // Each dummy friend row becomes a logged-on friend at the user's own rank, with a
            // ladder score of 0 and the row number as user id, wrapped with the true flag.
            foreach (TableDummyFriendData data in dummyFriendSheet.Values)
            {
                creatures.Response.Friend friend = new creatures.Response.Friend();
                friend.leader_creature_data_id = data.leaderCreature;
                friend.ladder_score = 0;
                friend.nickname = data.name;
                friend.rank = GSingleton<StorageUser>.instance.rank;
                friend.is_logon = true;
                friend.user_id = data.no;

                FriendSimpleData hireCharacter = new FriendSimpleData(friend, true);
                _hireBotList.Add(hireCharacter);
            }
        }

        public override void OpenView()
        {
            base.OpenView();
            // The friend list is requested again on every open, and the rows are rebuilt when the
            // reply arrives.
            GetFaceBookFriends();
            // The creature deck is attached under the DeckPos part each time the view opens.
            _deck = (CreatureDeck)AddAttachUI(AttachUINo.CreatureDeck, _deckParent);
            // Shows the AP cost of the current dungeon, built from "x" and the table value.
            _costAP.text = Util.StringFormat("x", TableDungeon.GetReqAp(GSingleton<StorageDungeon>.instance.currentDungeonNo).ToString());
        }

        private void GetFaceBookFriends()
        {
            creatures.Request request = new creatures.Request();
            request.serial = 1;
            NetSingleton<GameNetHandler_Clone>.instance.Send(creatures.C2S_Command.GET_FRIENDS, request, ResponseGetFriends);
        }

        private void ResponseGetFriends(creatures.Response msg)
        {
            List<FriendSimpleData> superSimpleDataList
               = GSingleton<StorageUser>.instance.SetFriendList(msg.friends_info);
            SetFriendDataListWithRefresh(superSimpleDataList);
        }

        /// <summary>
        /// Keeps at most one row selected. Every row other than the clicked one is deselected.
        /// Clicking the already selected row clears the selection and the stored friend creature;
        /// clicking a new row selects it.
        /// </summary>
        public void SelectHireFriend()
        {
            foreach (SupporterSimpleInfo simpleInfo in _simpleInfoList)
            {
                bool isMatchGameObject = (simpleInfo.gameObject == SupporterSimpleInfo.current.gameObject);

                if (!isMatchGameObject)
                {
                    simpleInfo.SelectedSimpleInfo(false);
                    continue;
                }

                if (_selecetedData == ((FriendSimpleData)simpleInfo.infoData))
                {
                    simpleInfo.SelectedSimpleInfo(false);
                    _selecetedData = null;
                    GSingleton<StorageDungeon>.instance.friendCreature = null;
                }
                else
                {
                    simpleInfo.SelectedSimpleInfo(true);
                    _selecetedData = (FriendSimpleData)simpleInfo.infoData;
                }
            }
        }

        private void EnterApBpShop()
        {
            ShopItemListViewer shopList = GetView<ShopItemListViewer>(ViewNo.ShopItemListViewer);
            shopList.OpenView();
            shopList.OpenSecondListViewer(ShopCategory.ApBp);
        }

        private void EnterChargeShop()
        {
            ShopItemListViewer shopList = GetView<ShopItemListViewer>(ViewNo.ShopItemListViewer);
            shopList.OpenView();
            shopList.OpenSecondListViewer(ShopCategory.Charge);
        }

        public void EnterInGame()
        {
            if (_isStart) return;

            // The dungeon's AP cost is compared with the current AP; when AP is short, confirming
            // opens the AP/BP shop.
            if (GSingleton<StorageUser>.instance.actionPoint < TableDungeon.GetReqAp(GSingleton<StorageDungeon>.instance.currentDungeonNo))
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_Caution", "Cont_NotEnoughAp", true);
                GlobalSystemPopup.SetConfirmationFunc(EnterApBpShop);
                return;
            }

            // The inventory counts as full when its creature count has reached the slot count, for
            // example 50 creatures in 50 slots.
            if (GSingleton<StorageUser>.instance.creatureSlotCount <= GSingleton<StorageUser>.instance.invenCreatures.Count)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup ("Title_OverInven", "Cont_OverInven", true);
                GlobalSystemPopup.SetConfirmationFunc (EnterCreatureInven);
                return;
            }

            // A bot costs the table's join gold times rank times 0.1. For example, a join gold of
            // 100 at rank 30 needs 300 gold.
            if (_selecetedData != null && _selecetedData.isBotPlayer == true && TableInitCost.GetDummyFriendJoinGold(1) * (GSingleton<StorageUser>.instance.rank * 0.1) > GSingleton<StorageUser>.instance.gold)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_Caution", "Cont_NotEnoughGold", true);
                GlobalSystemPopup.SetConfirmationFunc(EnterChargeShop);
                return;
            }

            creatures.Request request = new creatures.Request();
            request.dungeon_info = new creatures.Request.Dungeon();
            request.dungeon_info.region_id = GSingleton<StorageDungeon>.instance.currentRegionNo;
            request.dungeon_info.dungeon_id = GSingleton<StorageDungeon>.instance.currentDungeonNo;
            request.dungeon_info.dungeon_type = (int) TableRegion.GetType(GSingleton<StorageDungeon>.instance.currentRegionNo);
            // -1 is sent when no supporter is selected.
            request.dungeon_info.friend_user_id = -1;

            if (_selecetedData != null)
            {
                // A positive facebookID marks a real friend, whose user id is sent. Anything else
                // is treated as a bot: friend id 0 is sent and a creature is built locally.
                if (0 < _selecetedData.facebookID)
                {
                    request.dungeon_info.friend_user_id = _selecetedData.userID;
                }
                else
                {
                    request.dungeon_info.friend_user_id = 0;
                    int creatureId = _selecetedData.leaderCreatureTableID;
                    int level = GSingleton<StorageUser>.instance.rank;
                    // The bot's creature level is the user's rank capped at the creature's max
                    // level; for example, rank 40 with a max of 30 gives level 30.
                    if (level > TableCreature.GetMaxLevel(creatureId))
                    {
                        level = TableCreature.GetMaxLevel(creatureId);
                    }
                    GSingleton<StorageDungeon>.instance.friendCreature = new CreatureData(0, _selecetedData.leaderCreatureTableID, level, 1, 0, 0, 0, false);
                }
            }

            SendGameServer(creatures.C2S_Command.ENTER_DUNGEON, request, ResponseEnterDungeon, false);
            // Set after sending, so the checks above can still return without locking the button.
            _isStart = true;
        }

        private void ResponseEnterDungeon(creatures.Response msg)
        {
            StorageDungeon storageDungeon = GSingleton<StorageDungeon>.instance;
            if (msg.dungeon_info.friend_leader_creature != null)
            {
                // A friend creature sent by the server replaces the locally built one.
                storageDungeon.friendCreature = new CreatureData(msg.dungeon_info.friend_leader_creature);
            }
            storageDungeon.SetCurrentDungeonData(storageDungeon.currentRegionNo, storageDungeon.currentDungeonNo, msg.dungeon_info.area_data_ids, msg.dungeon_info.dropped_creature);
            GSingleton<StorageDungeon>.instance.lastViewNo = ViewNo.SupporterSelectListViewer;

            if (GSingleton<StorageGameOption>.instance.isPushOn == true)
            {
                int maxAP = TableUserRank.GetMaxAp(GSingleton<StorageUser>.instance.rank);
                // AP still missing after paying this dungeon's cost. Example: max 100, current 60,
                // cost 10 gives 50. Multiplied by the AP charge time, this is the delay of the
                // push.
                int diffAP = maxAP - GSingleton<StorageUser>.instance.actionPoint + TableDungeon.GetReqAp(GSingleton<StorageDungeon>.instance.currentDungeonNo);
                int diffTime = diffAP * TableInitData.GetApChargeTime(1);

                if (diffAP > 0)
                {
                    ServiceModule.AddLocalPushActionPoint(diffTime);
                }
            }

            // The scene change runs after 0.5 seconds and is invoked by method name, so renaming
            // StartInGame would break it.
            Invoke("StartInGame", 0.5f);
            IGAWorks.AdBrix_RetentionCombine("EnterDungeon_", storageDungeon.currentDungeonNo.ToString());
        }

        private void StartInGame()
        {
        	//당분간 튜토리얼에만 사용
            if ( MonoSingleton<TutorialHandler>.instance.IsHaveTutorial ( TutorialUINo.FriendListViewer ) )
            {
                SceneChanger.ChangeScene(SceneList.Tutorial);
            }
            else
            {
	            SceneChanger.ChangeScene ( SceneList.InGame );
            }
        }

        public void SetFriendDataListWithRefresh(List<FriendSimpleData> dataList)
        {
            // A new list, so the incoming friend list is not changed by appending the bots.
            List<FriendSimpleData> superSimpleDataList = new List<FriendSimpleData>();
            superSimpleDataList.AddRange(dataList);
            superSimpleDataList.AddRange(_hireBotList);
            
            SetDataListWithRefresh<FriendSimpleData>(ResponsePacketType.SupporterSimpleInfo, superSimpleDataList);
        }

        public UIButton GetEnterEnterDungeonButton()
        {
            return _startButton;
        }
    }
}
