/*
 * Runs the deck-confirm screen shown before a PvP match. On open it picks a random enemy backdrop
 * and attaches the player's creature deck panel. It fills the map name, image and description from
 * the current dungeon, then starts a countdown coroutine. Pressing the ready button, or the
 * countdown running out, locks the screen and sends one READY request to the arena server. While
 * the component is enabled it receives arena notifications, and the start notification switches to
 * the in-game PvP scene. The escape key is intercepted so it closes popups instead of leaving this
 * screen.
 */
using System.Collections;
using UnityEngine;

namespace Creatures
{
    public class PvpSelectDeckView : ContentsViewBase
    {
        /// <summary>
        /// The numeric values are the part indices passed to GetPart, so they must match the slots
        /// of the view's layout. Gaps are slots this class does not read.
        /// </summary>
        public enum Parts
        {
            EnemyDeckBackground = 0,
            MyDeckViewPage = 3,
            MyLeaderSkillLabel = 5,
            LimitTimeProgress = 7,
            LimitTimeLabel = 8,
            MapName = 9,
            MapImage = 10,
            ReadyButton = 11,
            EnemyLadder = 12,
            HoldCollider = 13,
            EnemyState = 15,
            MapInfo = 16,
        }

        private UISprite _enemyBackground;
        private CreatureDeck _myDeckViewPage;
        private Transform _myDeckViewTrs;
        private UISprite _limitTimeProgress;
        private UILabel _limitTimeLabel;
        private UILabel _mapName;
        private UISprite _mapImage;
        private UIButton _readyButton;
        private GameObject _holdCollider;
        private UILabel _mapInfo;

        private PvpEnemySimpleInfo _pvpEnemySimpleInfo;

        /// <summary>
        /// Timer state is written by UpdateLimitTimer. The start is Time.time when counting begins,
        /// the limit is the allowed seconds, and the process time is the whole seconds elapsed as
        /// last drawn.
        /// </summary>
        private float _startTime;
        private float _limitTime;
        private float _processTime;

        public PvpEnemySimpleInfo pvpEnemySimpleInfo
        {
            get
            {
                return _pvpEnemySimpleInfo;
            }
        }

        #region ### override ###
        public override void OnInitialize()
        {
            _enemyBackground = base.GetPart<UISprite>(Parts.EnemyDeckBackground);
            _myDeckViewTrs = base.GetPart<Transform>(Parts.MyDeckViewPage);
            _limitTimeProgress = base.GetPart<UISprite>(Parts.LimitTimeProgress);
            _limitTimeLabel = base.GetPart<UILabel>(Parts.LimitTimeLabel);
            _mapName = base.GetPart<UILabel>(Parts.MapName);
            _mapImage = base.GetPart<UISprite>(Parts.MapImage);
            _readyButton = base.GetPart<UIButton>(Parts.ReadyButton);
            _holdCollider = base.GetPart<GameObject>(Parts.HoldCollider);
            _pvpEnemySimpleInfo = base.GetPart<PvpEnemySimpleInfo>(Parts.EnemyLadder);
            _mapInfo = base.GetPart<UILabel>(Parts.MapInfo);

            EventDelegate.Add(_readyButton.onClick, OnClickReadyButton);
        }

       void Update()
       {
           // On Android and in the Windows editor, the escape key closes the top popup if one is
           // open. Otherwise it shows a notice popup instead of navigating back.
           if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
           {
               if (Input.GetKeyUp(KeyCode.Escape))
               {
                   if (PopupBase.isOpenPopup)
                   {
                       PopupBase.current.ClosePopup();
                   }
                   else
                   {
                       InstancePopup.OpenAndSetPopup("Cont_DoNotUseKey", 3f);
                   }
               }
           }
       }

        public override void CloseView()
        {
            base.CloseView();
        }

        public override void OpenView()
        {
            base.OpenView();
            // Back handling is disabled while deck selection is open. It is re-enabled in
            // OnNotifyDelegate just before the scene change.
            _backController.isNotBackKey = true;

            //  튜토리얼 - 백키무시
            MonoSingleton<TutorialHandler>.instance.SetActiveBackCollider(false);

            // The random index is zero-padded to two digits, so 3 gives the sprite "img_deck_03".
            int mapImageIndex = Util.GetRandomValue(1, 5);
            _enemyBackground.spriteName = string.Format("img_deck_{0:D2}", mapImageIndex);

            // The hold collider stays hidden until ready is pressed.
            _holdCollider.SetActive(false);

            // A new deck panel is attached each time the view opens, parented under the
            // MyDeckViewPage transform.
            _myDeckViewPage = (CreatureDeck)AddAttachUI(AttachUINo.CreatureDeck, _myDeckViewTrs);
            _myDeckViewPage.GetComponent<UIPanel>().depth = 102;

            _mapName.text = TableDungeon.GetDungeonName(StorageDungeon.instance.currentDungeonNo);
            _mapImage.spriteName = TableDungeon.GetFieldIllustImg(StorageDungeon.instance.currentDungeonNo);
            _mapInfo.text = TableDungeon.GetDungeonDescription(StorageDungeon.instance.currentDungeonNo);

            // The countdown runs on this component, so it stops if the object is deactivated.
            StartCoroutine(UpdateLimitTimer());
        }
        #endregion

        #region ### UI Event ###
        /// <summary>
        /// This flag is set on the first press and never cleared here, so ready is sent at most
        /// once per instance. Later clicks, and the timer's automatic call, return early.
        /// </summary>
        bool _isClickReadyButton = false;
        private void OnClickReadyButton()
        {
            if (_isClickReadyButton)
            {
                return;
            }

            _readyButton.SetState(UIButtonColor.State.Disabled, true);

            // Showing the hold collider blocks further input on the screen while the READY request
            // is pending.
            _holdCollider.SetActive(true);
            _isClickReadyButton = true;

            // A friend match clears the return view and consumes the one-shot friend flag. Any
            // other match records the PvP view as the view to return to.
            if (SearchPopup.isFriendMatch == true)
            {
                StorageDungeon.instance.lastViewNo = ViewNo.None;
                SearchPopup.isFriendMatch = false;
            }
            else
            {
                StorageDungeon.instance.lastViewNo = ViewNo.PVP;
            }

            SendReady();
        }
        #endregion

        #region Network Send Methods
        private void SendReady()
        {
            creatures.Request msg = new creatures.Request();
            msg.serial = 1;
            SendArenaServer(creatures.C2S_Command.READY, msg, this.ResponseReady);
        }
        #endregion

        #region Network Recv Methods

        private void ResponseReady(creatures.Response msg)
        {
        }

        private void ResponseChangeDeck(creatures.Response msg)
        {
        }
        #endregion

        #region Network unConsumed Callback
        /// <summary>
        /// Arena notifications are routed to OnNotifyDelegate only while this component is enabled.
        /// Disabling resets the handler's delegate.
        /// </summary>
        public void OnEnable()
        {
            NetSingleton<ArenaNetHandler_Clone>.instance.SetNotifyDelegate(OnNotifyDelegate);
        }

        public void OnDisable()
        {
            NetSingleton<ArenaNetHandler_Clone>.instance.ResetNotifyDelegate();
        }
        #endregion

        #region Private Methods
        private IEnumerator UpdateLimitTimer()
        {
            // The countdown waits one second before reading the limit and showing the first value.
            yield return new WaitForSeconds(1);

            _limitTime = TableInitData.GetBattleReadyTime(1);
            _limitTimeLabel.text = ((int)_limitTime).ToString();

            _startTime = Time.time;

            // The loop polls every 0.05 seconds but redraws only when the whole-second count
            // changes. For example, with a 30 second limit at 12.4 s elapsed, the count is 12, the
            // bar fill is (30 - 12) / 30 = 0.6 and the label shows 18.
            while (true)
            {
                int time = (int)(Time.time - _startTime);
                if (_processTime != time)
                {
                    _processTime = time;

                    _limitTimeProgress.fillAmount = (_limitTime - _processTime) / (_limitTime);
                    _limitTimeLabel.text = ((int)(_limitTime) - (int)(_processTime)).ToString();
                }

                // When the elapsed seconds reach the ready time, the timer fields are cleared and
                // ready is sent as if pressed. If the player already pressed, the guard in
                // OnClickReadyButton makes this call do nothing.
                if (_processTime >= TableInitData.GetBattleReadyTime(1))
                {
                    _startTime = 0;
                    _limitTime = 0;
                    _processTime = 0;
                    OnClickReadyButton();
                    break;
                }
                yield return new WaitForSeconds(0.05f);
            }

            StopCoroutine(UpdateLimitTimer());
        }
        #endregion

        #region Unconsumed Callback
        /// <summary>
        /// Returns true for the two notification ids it handles and false for any other, so the
        /// caller can tell which messages went unconsumed.
        /// </summary>
        public bool OnNotifyDelegate(int rmiId, creatures.Response msg)
        {
            switch (rmiId)
            {
                // 상대 정보 수신 (Nop)
                case 6012:
                    break;

                // 응답: 시작
                case 6014:
                    {
                        // 화면 잠금 처리
                        _backController.isNotBackKey = false;
                        // Scene 전환: 4. 작전창 - PVP
                        SceneChanger.ChangeScene(SceneList.InGamePvP);
                    }
                    break;

                // 유효하지 않은 요청 (Nop)
                default:
                    return false;
            }
            return true;
        }
        #endregion
    }
}
