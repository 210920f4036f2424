/*
 * Runs the in-game HUD: the top bar (area, bag and gold counters, menu, auto, speed, pause and
 * leave controls, battle timer), the creature portraits, and the menu, result, continue and raid
 * last-attack popups. OnInitialize looks up child parts by Parts id and chooses which to wire from
 * GameHandler.gameData.processorType (replay, tutorial, PvP or dungeon). It records each found
 * part's layout Y as its shown position, then snaps everything off-screen;
 * StartGameShowUICoroutine later slides the parts back in through ShowUiTween. At battle end,
 * OpenResult branches on result and region into the result, PvP/replay, raid or continue flows,
 * and server responses lead back to GotoContentsScene. Auto, pause, replay speed and exit all
 * write Time.timeScale and gameData.speed, so these must stay in step.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;

namespace Creatures{
	
	/// <summary>
	/// クリーチャーズム
	/// ゲーム画面UI以下をPage化
	/// Window（開閉）、GameObject（表示・非表示）
	/// </summary>
	public class InGameMain : ContentsViewBase{
				
		// 回収フラグFALSEの時に使用するデリゲート
		public delegate void ContinueDungeonFunc();
		/// <summary>
		/// Called by ContinuePlay, after the continue purchase is requested or straight away in
		/// test mode; while null, accepting a continue changes nothing here beyond the purchase.
		/// </summary>
		private ContinueDungeonFunc _continueDungeon = null;
		public delegate void RewindReplayFunc();
		/// <summary>
		/// Called by ReWindReplay after it closes the replay result popup, which happens when the
		/// player confirms that popup.
		/// </summary>
		private RewindReplayFunc _rewindReplayFunc = null;
		/// <summary>
		/// OnAutoToggle invokes this after every accepted toggle, in either direction, but only
		/// while combatState is SelectTile.
		/// </summary>
		public EventDelegate.Callback _directRunPlayerAI = null;

		private UIButton _menuButton = null;
		// WinContentsView
		private UILabel _areaCurrentLabel = null;
		private UILabel _areaCountLabel = null;
		private UISprite _areaIcon = null;
		private UILabel _bagInfo = null;
		private UISprite _bagIcon = null;
		private UILabel _goldInfo = null;
		private UISprite _goldIcon = null;
		// auto button
		private UIToggle _autoToggle = null;
		/// <summary>
		/// Its active state mirrors isPlayerAIMode; OnInitialize hides it and OnAutoToggle sets it
		/// on each accepted toggle.
		/// </summary>
		private GameObject _autoToggleBgObject = null;

		/// <summary>
		/// Shown when auto is off and hidden when auto is on, always the opposite of the background
		/// object above.
		/// </summary>
		private UISprite _checkMarkSprite = null;
		private UILabel _autoSpeedLabel = null;
		private UIToggle _pauseToggle = null;

		private UIButton _leaveButton = null;
		private UIButton _speedButton = null;
		private UILabel _speedLabel = null;
		private UISprite _directionIcon = null;

		private UILabel _battleTimer = null;

		private GameObject _tileInfoObject = null;

		/// <summary>
		/// Total number of areas, set only by ResetTopLayoutInfomation and shown as the "/N" part
		/// of the area label.
		/// </summary>
		private int _areaCount = 0;
		/// <summary>
		/// Running item count; RunAcquireDirection adds to it and SetBagCountLabel overwrites it.
		/// </summary>
		private int _bagCount = 0;
		/// <summary>
		/// Highest gold value shown so far; RunAcquireDirection only ever raises it to
		/// gameData.acquireGold.
		/// </summary>
		private int _goldCount = 0;

		// ポートレイト表示座標
		public float _topUiShowPosY = 379f;
		/// <summary>
		/// Shared off-screen Y used as the hide target for top-bar parts, the friend mark, and the
		/// enemy and boss portraits. The show positions below are defaults: OnInitialize overwrites
		/// each with the part's layout Y whenever that part exists in the current mode.
		/// </summary>
		public float _topUiHidePosY = 600f;
		public float _menuBtnShowPosY = 375;
		public float _autoBtnShowPosY = 410;
		public float _speedBtnShowPosY = 410;
		public float _friendMarkShowPosY = 376f;
		public float _battleTimerShowPosY = 362f;	
		public float _enemyPortraitShowPosY = 303f;	
		public float _bossPortraitShowPosY = 290f;	
		/// <summary>
		/// User portraits sit at the bottom, so they slide down to _userPortraitHidePosY instead of
		/// up to _topUiHidePosY.
		/// </summary>
		public float _userPortraitShowPosY = -380f;	
		public float _userPortraitHidePosY = -600f;	

		/// <summary>
		/// Set by ShowTopUI; OnBackButton ignores the back key past the replay check while this is
		/// false.
		/// </summary>
		private bool _isShowTopUI = false;
		
		// トップUIの非表示の際に、ダイアログなら復旧するため、ダイアログの表示状態を検知する
		private bool _isShowTopUIOpenDialog = false;
	
		/// <summary>
		/// The first onChange call of each toggle only sets its flag and returns, so only later
		/// calls switch the mode.
		/// </summary>
		private bool _isInitAutoToggle = false;
		private bool _isInitPauseToggle = false;

		private InGamePortrait _currentPortrait = null;
		private InGamePortrait _bossPortrait = null;		
		private Formation _formation = Formation.None;		

		private List <InGamePortrait> _userPortraits = new List<InGamePortrait>();
		private List <InGamePortrait> _enemyPortraits = new List<InGamePortrait>();
		
		private GameObject _friendMarkObject = null;

		private CreatureSkillTooltip _skillToolTip = null;	
		private InGameMenuPopup _inGameMenuPopup = null;		
		private ImageIconPopup _lastAttackPopup = null;		
		private ImageIconPopup _continuePopup = null;		
		private InGameResultPopup _inGameResultPopup = null;		
		private InGameRaidResultPopup _inGameRaidResultPopup = null;		
		private InGamePvPResultPopup _inGamePvPResultPopup = null;		
		private InGameReplayResultPopup _inGameReplayResultPopup = null;
		
		private UIFont _defaultFont = null;

		private AudioSource _audioSource = null;
		public AudioClip _backButtonClick = null;
		
		/// <summary>
		/// Time scale used when auto is switched on outside test mode; OnInitialize loads it from
		/// the VIP table for dungeon modes, otherwise it stays 1.
		/// </summary>
		private float _autoSpeed = 1f;
		/// <summary>
		/// _isEnableClick and _stopWatch debounce the auto toggle; see OnAutoToggle for the 0.5
		/// second rule.
		/// </summary>
		private bool _isEnableClick = true;
		private Stopwatch _stopWatch = new Stopwatch();
		/// <summary>
		/// Damage reported to the server for a raid; it stays -1 until SendRaidResult computes it.
		/// </summary>
		private float _raidDamage = -1;

		/*--------------------------------------------------
		 * Property
		*/
		public List<InGamePortrait> userPortraits{
			get{return _userPortraits;}
		}
		public List<InGamePortrait> enemyPortraits{
			get{return _enemyPortraits;}
		}

		public InGamePortrait bossPortrait{
			get{return _bossPortrait;}
		}

		public GameObject friendMarkObject{
			get{return _friendMarkObject;}
			set{_friendMarkObject = value;}
		}

		public bool isShowTopUIOpenDialog{
			get{return _isShowTopUIOpenDialog;}
			set{_isShowTopUIOpenDialog = value;}
		}

		public UIToggle autoToggle{
			get{return _autoToggle;}
			set{_autoToggle = value;}
		}

		public GameObject autoToggleBgObject{
			set{_autoToggleBgObject = value;}
		}

		public UISprite checkMarkSprite{
			get{return _checkMarkSprite;}
			set{_checkMarkSprite = value;}
		}

		public InGameMenuPopup inGameMenuPopup{
			get{return _inGameMenuPopup;}
		}

		public InGameResultPopup inGameResultPopup{
			get{return _inGameResultPopup;}
		}
		
		public UIFont defaultFont{
			get{return _defaultFont;}
		}

		/*--------------------------------------------------
		 * Function
		*/
		public void SetContinueDungeonFunc(ContinueDungeonFunc func){
			_continueDungeon = func;
		}
		public void SetRewindReplayFunc(RewindReplayFunc func){
			_rewindReplayFunc = func;
		}
		
		/// <summary>
		/// Values are the ids handed to GetPart. Members without an explicit value count on from
		/// the previous one, so TileInfo through FriendMark run 1 to 14 and AutoToggle through
		/// LeaveButton run 21 to 25. Inserting a member shifts every later implicit value up to the
		/// next explicit one.
		/// </summary>
		public enum Parts{
			TileInfo = 1,
			BagInfo,
			GoldInfo,
			MenuButton,
			BossPortrait,
			UserLeader,
			UserFirst,
			UserSecond,
			UserThird,
			EnemyLeader,
			EnemyFirst,
			EnemySecond,
			EnemyThird,
			FriendMark,
			SkillToolTip = 20,
			
			AutoToggle,
			BattleTimer,
			SpeedButton,
			PauseToggle,
			LeaveButton,
			
			TestResultButton = 99,
			RaidResultPopup = 113,
			LastAttackPopup = 114,
			ReplayResultPopup = 115,
			ContinuePopup = 116,
		}
		/// <summary>
		/// Keys into the int-keyed child dictionary that UI.GetUIChildList returns for the tile
		/// info object: 1 current area label, 2 total label, 3 icon.
		/// </summary>
		public enum TileInfoParts {
			areaCurrent = 1,
			areaTotal,
			areaIcon,
		}
		/// <summary>
		/// Same scheme as TileInfoParts, applied to the children of the bag info part.
		/// </summary>
		public enum BagInfoParts {
			bagLabel = 1,
			bagIcon,
		}
		public enum GoldInfoParts {
			goldLabel = 1,
			goldIcon,
		}
		
        void Update()
        {
            // Escape is polled only in the Windows editor and on Android; on other platforms
            // nothing here reacts to a back key.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    Util.PlaySound(_audioSource, _backButtonClick, true);
                    OnBackButton();
                }
            }
        }
        /// <summary>
        /// Handles back in priority order: an open dialog swallows it; tutorial shows a notice for
        /// 3 seconds; an open result or raid result popup blocks it; the continue popup counts as
        /// declining; the last-attack popup counts as cancelling; replay always exits; otherwise,
        /// with the top UI shown, it closes PopupBase.current or toggles the menu popup.
        /// </summary>
        void OnBackButton()
        {
            // SetPopupで作成したポップアップは、ダイアログでブロックされないためチェック
            if (MonoSingleton<DialogPopup>.instance.isOpen)
            {
                return;
            }
            // チュートリアル中は処理しない
            if (GameHandler.tutorial.isRunTutorial)
            {
                InstancePopup.OpenAndSetPopup("Cont_DoNotUseKey", 3f);
                return;
            }

            // リザルト表示中は処理しない
            if (_inGameResultPopup != null && _inGameResultPopup.isOpen)
            {
                return;
            }
            // 継続確認ポップアップ表示中
            if (_continuePopup != null && _continuePopup.isOpen)
            {
                // Treated like pressing cancel: abandoning first records the abandon state and
                // sends the request, then the popup closes.
                SendAbandonDungeon();
                _continuePopup.ClosePopup();
                return;
            }

            // ラストアタック確認ポップアップ表示中
            if (_lastAttackPopup != null && _lastAttackPopup.isOpen)
            {
                // Closing first, then sending the result, gives the same outcome as the popup's
                // cancel handler, which is also SendRaidResult.
                _lastAttackPopup.ClosePopup();
                SendRaidResult();
                return;
            }

            // レイドリザルト表示中
            if (_inGameRaidResultPopup != null && _inGameRaidResultPopup.isOpen)
            {
                return;
            }

            // リプレイの場合は退場する
            if (GameHandler.gameData.processorType == ProcessorType.InGameReplay)
            {
                // リザルト表示中でも退場
                if (_inGameReplayResultPopup != null && _inGameReplayResultPopup.isOpen)
                {
                    // Both branches exit the replay, so an open replay result popup makes no
                    // difference to what the back key does.
                    ExitReplay();
                    return;
                }
                ExitReplay();
                return;
            }

            // Topメニューが非表示なら、表示していないのでリターンして終了
            if (!_isShowTopUI)
            {
                return;
            }
            // 特殊能力詳細表示
            if (PopupBase.current != null && PopupBase.current.isOpen)
            {
                // Any popup registered as current, such as the skill detail view, is closed before
                // the menu popup is considered.
                PopupBase.current.ClosePopup();
                return;
            }

            // メニューポップアップ表示中は、メニューを閉じる
            if(_inGameMenuPopup != null){
				// With no menu popup the back key does nothing here; otherwise it opens the menu
				// if closed and closes it if open.
				if(_inGameMenuPopup.isOpen){
					_inGameMenuPopup.ClosePopup();
					return;
				}
				else{
					OpenMenuPopup();
					return;
				}
			}
        }
		
		
		/// <summary>
		/// Drops references to child UI before the base class teardown; portrait list entries are
		/// nulled and then the lists are cleared.
		/// </summary>
		void OnDestroy(){
			_areaCurrentLabel = null;
			_areaCountLabel = null;
			_areaIcon = null;
			_bagInfo = null;
			_bagIcon = null;
			_goldInfo = null;
			_goldIcon = null;
			_bossPortrait = null;

			for(int i=0; i<_userPortraits.Count; i++)_userPortraits[i] = null;
			for(int i=0; i<_enemyPortraits.Count; i++)_enemyPortraits[i] = null;

			_userPortraits.Clear();
			_enemyPortraits.Clear();

			_friendMarkObject = null;
			_skillToolTip = null;
			base.OnDestroy();
		}
		
		
		/// <summary>
		/// Order matters: popups are found first, then the mode-specific controls, then portraits,
		/// and only then is everything snapped hidden, so each show position is read from the
		/// layout before ShowTopUI and ShowPortraits move the parts.
		/// </summary>
		public override void OnInitialize(){
			// ポップアップ初期化
			_inGameMenuPopup = transform.FindChild("110_Popup_Menu").GetComponent <InGameMenuPopup> ();
			_inGameMenuPopup.gameObject.SetActive(false);

			_inGameResultPopup = transform.FindChild("111_Popup_Result").GetComponent <InGameResultPopup> ();
			_inGameResultPopup.gameObject.SetActive(false);

			_inGamePvPResultPopup = transform.FindChild("112_Popup_PvPResult").GetComponent <InGamePvPResultPopup> ();
			_inGamePvPResultPopup.gameObject.SetActive(false);

			_inGameRaidResultPopup = transform.FindChild("113_Popup_RaidResult").GetComponent <InGameRaidResultPopup> ();
			_inGameRaidResultPopup.gameObject.SetActive(false);
			
			// Unlike the four popups found by FindChild above, the replay result popup may be
			// absent, so it is null-checked.
			_inGameReplayResultPopup = GetPart <InGameReplayResultPopup> (Parts.ReplayResultPopup);
			if (null != _inGameReplayResultPopup){
				_inGameReplayResultPopup.gameObject.SetActive(false);
			}
			
			// Centred at the local origin before being hidden, so it opens in the middle of the
			// view.
			_continuePopup = GetPart <ImageIconPopup> (Parts.ContinuePopup);
			_continuePopup.transform.localPosition = Vector3.zero;
			_continuePopup.gameObject.SetActive(false);

			// スキルツールチップ初期化
			_skillToolTip = GetPart <CreatureSkillTooltip> (Parts.SkillToolTip);
			_skillToolTip.gameObject.SetActive(true);
			
			//リプレイ用UI初期化
			if (GameHandler.gameData.processorType == ProcessorType.InGameReplay){
				//倍速ボタン
				_speedButton = GetPart <UIButton> (Parts.SpeedButton);
				// Reads the layout Y before anything is hidden, so that later tweens return the
				// button to its designed place.
				_speedBtnShowPosY = _speedButton.transform.localPosition.y;
				EventDelegate.Add(_speedButton.onClick, ChangeReplaySpeed);
				_speedLabel = _speedButton.transform.FindChild("Label").GetComponent <UILabel>();
				_speedLabel.gameObject.SetActive(true);
				// Uses an NGUI colour code for the "x" prefix; the int cast drops the fraction, so
				// speed 2.0 shows as 2.
				_speedLabel.text = string.Format("[eed4b2]x[ffffff]{0}", (int)GameHandler.gameData.speed);
				//一時停止ボタン
				_pauseToggle = GetPart <UIToggle> (Parts.PauseToggle);
				if (null != _pauseToggle){
					// Starts the pause toggle in its active state; OnPauseToggle ignores its first
					// onChange call.
					_pauseToggle.startsActive = true;
				}
				EventDelegate.Add(_pauseToggle.onChange, OnPauseToggle);
				//終了ボタン
				_leaveButton = GetPart <UIButton> (Parts.LeaveButton);
				EventDelegate.Add(_leaveButton.onClick, ExitReplay);
			}else{
				if (GameHandler.gameData.processorType == ProcessorType.InGameTutorial){
					// The CombatBigboss tutorial gets no menu button, so _menuButton stays null
					// and every later use of it is skipped.
					TutorialNo tutorialNo = TableDungeon.GetGameTutorialNo(GameHandler.gameData._currentDungeonNo);
					if (tutorialNo != TutorialNo.CombatBigboss){
						// Topボタン Configボタン
						_menuButton = GetPart <UIButton> (Parts.MenuButton);
						_menuBtnShowPosY = _menuButton.transform.localPosition.y;
					}
				}else{
					// Topボタン Configボタン
					_menuButton = GetPart <UIButton> (Parts.MenuButton);
					_menuBtnShowPosY = _menuButton.transform.localPosition.y;
				}
				// Only a found menu button is wired to OpenMenuPopup; replay mode never reaches
				// this branch.
				if (_menuButton != null)EventDelegate.Add(_menuButton.onClick, OpenMenuPopup);

				// オートボタン
				_autoToggle = GetPart <UIToggle>(Parts.AutoToggle);
				// The auto toggle needs children named Background, Checkmark and value; FindChild
				// is used here without null checks.
				_autoToggleBgObject = _autoToggle.transform.FindChild("Background").gameObject;
				_checkMarkSprite = _autoToggle.transform.FindChild("Checkmark").GetComponent <UISprite>();
				_autoToggleBgObject.SetActive(false);

				_autoSpeedLabel = _autoToggle.transform.FindChild("value").GetComponent <UILabel>();
				_autoBtnShowPosY = _autoToggle.transform.localPosition.y;
				EventDelegate.Add(_autoToggle.onChange, OnAutoToggle);

				// バトル時のボスポートレイト
				_bossPortrait = GetPart <InGamePortrait>(Parts.BossPortrait);
				// The boss portrait exists in every non-replay mode; its show Y also comes from
				// the layout.
				_bossPortraitShowPosY = _bossPortrait.transform.localPosition.y;

				// PvP has no tile, bag or gold display, so those fields stay null and ShowTopUI
				// skips them in PvP.
				if (GameHandler.gameData.processorType != ProcessorType.InGamePvP){
					// タイルの先頭部分の表示。（常時表示しておく部分）
					_tileInfoObject = GetPart <GameObject>(Parts.TileInfo);
					// Activated so its layout position can be read; the top bar's shown Y is taken
					// from this object and shared with the bag and gold parts.
					_tileInfoObject.SetActive(true);
					// 子オブジェクトをリスト化する。
					Dictionary <int, GameObject> list = UI.GetUIChildList<GameObject>(_tileInfoObject);
					// アワード表示座標を確定するため一度表示しておく。
					_topUiShowPosY = _tileInfoObject.transform.localPosition.y;

					// エリア数の表示
					_areaCurrentLabel = list[(int)TileInfoParts.areaCurrent].GetComponent <UILabel>();
					// Children are looked up by the numeric keys in TileInfoParts; a missing key
					// would throw KeyNotFoundException.
					_areaCountLabel = list[(int)TileInfoParts.areaTotal].GetComponent <UILabel>();
					_areaIcon = list[(int)TileInfoParts.areaIcon].GetComponent <UISprite>();

					// アエテムの表示
					GameObject bagInfoObj = GetPart <GameObject>(Parts.BagInfo);
					bagInfoObj.SetActive(true);
					Dictionary <int, GameObject>bagInfoList = UI.GetUIChildList<GameObject>(bagInfoObj);
					// Bag and gold parts are found the same way; their parents are the objects
					// that ShowTopUI moves.
					_bagInfo = bagInfoList[(int)BagInfoParts.bagLabel].GetComponent <UILabel>();
					_bagIcon = bagInfoList[(int)BagInfoParts.bagIcon].GetComponent <UISprite>();

					// ゴールドの表示
					GameObject goldInfoObj = GetPart <GameObject>(Parts.GoldInfo);
					goldInfoObj.SetActive(true);
					Dictionary <int, GameObject>goldInfoList = UI.GetUIChildList<GameObject>(goldInfoObj);
					_goldInfo = goldInfoList[(int)GoldInfoParts.goldLabel].GetComponent <UILabel>();
					_goldIcon = goldInfoList[(int)GoldInfoParts.goldIcon].GetComponent <UISprite>();
					

					// Auto speed depends on the user's VIP level; for example, a rate of 2 shows
					// "x2" on the auto button.
					_autoSpeed = TableVipBenefit.GetVipAutoSpeedRate(GSingleton<StorageUser>.instance.vipLevel);
					StringBuilder speedText = new StringBuilder();
					speedText.Append("x");
					speedText.Append(_autoSpeed.ToString());
					_autoSpeedLabel.text = speedText.ToString();
				}
			}
			// Only PvP has a battle timer; elsewhere _battleTimer stays null and SetTimer does
			// nothing.
			if (GameHandler.gameData.processorType == ProcessorType.InGamePvP){
				_battleTimer = GetPart<UILabel>(Parts.BattleTimer);
				_battleTimer.gameObject.SetActive(true);
				_battleTimerShowPosY = _battleTimer.transform.localPosition.y;
			}

			// 敵ポートレイト
			if (GameHandler.gameData.processorType == ProcessorType.InGamePvP || GameHandler.gameData.processorType == ProcessorType.InGameReplay){
				// Enemy portraits exist only in PvP and replay; in other modes the list stays
				// empty, so loops over it do nothing and the boss portrait is used instead.
				_enemyPortraits.Add(GetPart <InGamePortrait>(Parts.EnemyLeader));
				_enemyPortraits.Add(GetPart <InGamePortrait>(Parts.EnemyFirst));
				_enemyPortraits.Add(GetPart <InGamePortrait>(Parts.EnemySecond));
				_enemyPortraits.Add(GetPart <InGamePortrait>(Parts.EnemyThird));

				_enemyPortraitShowPosY = GetPart <InGamePortrait>(Parts.EnemyLeader).transform.localPosition.y;
			}
			
			// 自分ポートレイト
			_userPortraits.Add(GetPart <InGamePortrait>(Parts.UserLeader));
			// Always four entries in slot order; SetUserCreaturePortrait and MoveUpPortrait index
			// this list with (int)Formation, so this order must match the Formation values.
			_userPortraits.Add(GetPart <InGamePortrait>(Parts.UserFirst));
			_userPortraits.Add(GetPart <InGamePortrait>(Parts.UserSecond));
			_userPortraits.Add(GetPart <InGamePortrait>(Parts.UserThird));
			
			_userPortraitShowPosY = GetPart <InGamePortrait>(Parts.UserLeader).transform.localPosition.y;

			// The friend mark appears only when a friend creature is assigned and the area type is
			// Normal.
			if (GSingleton<StorageDungeon>.instance.friendCreature != null && GameHandler.gameData.GetAreaType() == AreaType.Normal){
				// 助っ人配置
				_friendMarkObject = GetPart <GameObject>(Parts.FriendMark);
				_friendMarkObject.SetActive(true);
				_friendMarkShowPosY = _friendMarkObject.transform.localPosition.y;
				Dictionary <int, GameObject>friendMarkList = UI.GetUIChildList<GameObject>(_friendMarkObject);
				// Child 3 hosts a portrait prefab of the friend at 0.65 scale with its level
				// hidden, and child 4 is switched off.
				GameObject circle = friendMarkList[3];
				IconPortrait friend = ResourceLoader.CreatePrefab("UI/", "Portrait", circle.transform).GetComponent <IconPortrait>();
				friend.SetPortrait(GSingleton<StorageDungeon>.instance.friendCreature);
				friend.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
				friend.EnableLevel(false);
				friendMarkList[4].SetActive(false);
			}
			
			// A time of 0 snaps parts instantly, so everything starts off-screen until
			// StartGameShowUICoroutine shows it.
			ShowTopUI(false, 0f);
			ShowPortraits(false, 0f);
			
			_audioSource = GetComponent<AudioSource>();
			// The font prefab is instantiated under this object; defaultFont exposes its UIFont.
			GameObject go = ResourceLoader.CreatePrefab("Fonts/YoonGo100", transform);
			_defaultFont = go.GetComponent<UIFont>();
		}

		/// <summary>
		/// Waits waitTime seconds, then slides parts in over tweenTime. The top bar is skipped for
		/// the tutorial processor, and portraits are skipped while a tutorial is running.
		/// </summary>
		public IEnumerator StartGameShowUICoroutine(float tweenTime, float waitTime){
			yield return new WaitForSeconds(waitTime);
			
			if (GameHandler.gameData.processorType != ProcessorType.InGameTutorial){
				ShowTopUI(true, tweenTime);
			}
			
			if (!GameHandler.tutorial.isRunTutorial)ShowPortraits(true, tweenTime);
		}

		/// <summary>
		/// 上部のエリア数や、ゴールド数。メニューボタンなどの表示、非表示。
		/// </summary>
		/// <param name="isShow">If set to <c>true</c> is show.</param>
		/// <param name="time">Time.</param>
		public void ShowTopUI(bool isShow, float time){
			// OpenDialogの表示状況を保存する。
			if (!MonoSingleton<DialogPopup>.instance.isOpen){
				// The dialog flag is recorded only when no dialog is open, so hiding the top UI
				// under a dialog keeps the earlier value for restoring it afterwards.
				_isShowTopUIOpenDialog = isShow;
			}
			
			// TopUiの表示状況を保存しておく
			_isShowTopUI = isShow;

			// Each part is null-checked because which parts exist depends on the processor mode
			// chosen in OnInitialize.
			if (_tileInfoObject != null)ShowUiTween(_tileInfoObject, _topUiShowPosY, _topUiHidePosY, isShow, time);
			if (_bagInfo != null)ShowUiTween(_bagInfo.transform.parent.gameObject, _topUiShowPosY, _topUiHidePosY, isShow, time);
			if (_goldInfo != null)ShowUiTween(_goldInfo.transform.parent.gameObject, _topUiShowPosY, _topUiHidePosY, isShow, time);
			
			// Pause and leave buttons have no show Y of their own and use the speed button's row.
			if (_pauseToggle != null)ShowUiTween(_pauseToggle.transform.gameObject, _speedBtnShowPosY, _topUiHidePosY, isShow, time);
			if (_leaveButton != null)ShowUiTween(_leaveButton.transform.gameObject, _speedBtnShowPosY, _topUiHidePosY, isShow, time);
			
			ShowFriendMark(isShow, time);
			// The auto toggle is not moved for the tutorial processor.
			if (GameHandler.gameData.processorType != ProcessorType.InGameTutorial && null != _autoToggle){
				ShowUiTween(_autoToggle.gameObject, _autoBtnShowPosY, _topUiHidePosY, isShow, time);
			}
			if (_menuButton != null)ShowUiTween(_menuButton.gameObject, _menuBtnShowPosY, _topUiHidePosY, isShow, time);
			if (null != _speedButton){
				ShowUiTween(_speedButton.gameObject, _speedBtnShowPosY, _topUiHidePosY, isShow, time);
			}
			if (null != _battleTimer){
				ShowUiTween(_battleTimer.gameObject, _battleTimerShowPosY, _topUiHidePosY, isShow, time);
			}
		}
		
		/// <summary>
		/// オートボタンの表示、非表示。
		/// </summary>
		/// <param name="isShow">If set to <c>true</c> is show.</param>
		/// <param name="time">Time.</param>
		public void ShowAutoButton(bool isShow, float time){
			// Unlike ShowTopUI, this assumes _autoToggle was found.
			ShowUiTween(_autoToggle.gameObject, _autoBtnShowPosY, _topUiHidePosY, isShow, time);
		}
		
		/// <summary>
		/// 助っ人を表示、非表示。
		/// </summary>
		/// <param name="isShow">If set to <c>true</c> is show.</param>
		/// <param name="time">Time.</param>
		public void ShowFriendMark(bool isShow, float time){
			// Does nothing when no friend mark was set up in OnInitialize.
			if (null != _friendMarkObject){
				_friendMarkObject.SetActive(isShow);
				ShowUiTween(_friendMarkObject, _friendMarkShowPosY, _topUiHidePosY, isShow, time);
			}
		}
		
		/// <summary>
		/// 攻撃ボタンにあたるポートレイトの表示
		/// </summary>
		/// <param name="isShow">If set to <c>true</c> is show.</param>
		/// <param name="time">Time.</param>
		public void ShowPortraits(bool isShow, float time){
			// Showing moves only portraits with a creatureSkill, so empty slots stay off-screen;
			// hiding moves every portrait. User portraits hide downward to their own Y, enemies
			// upward to the top hide Y.
			for(int i=0; i<_userPortraits.Count; i++){
				if(isShow){
					if(_userPortraits[i].creatureSkill != null){
						ShowUiTween(_userPortraits[i].gameObject, _userPortraitShowPosY, _userPortraitHidePosY, isShow, time);
					}
					
				}else{
					// 非表示時は強制的に非表示。
					ShowUiTween(_userPortraits[i].gameObject, _userPortraitShowPosY, _userPortraitHidePosY, isShow, time);
				}	
			}
			for(int i=0; i<_enemyPortraits.Count; i++){
				if(isShow){
					if(_enemyPortraits[i].creatureSkill != null){
						ShowUiTween(_enemyPortraits[i].gameObject, _enemyPortraitShowPosY, _topUiHidePosY, isShow, time);
					}
				}else{
					// 非表示時は強制的に非表示。
					ShowUiTween(_enemyPortraits[i].gameObject, _enemyPortraitShowPosY, _topUiHidePosY, isShow, time);
				}	
			}
			// The boss portrait moves only once OpenBossPortrait has given it a skill, in both
			// directions.
			if(_bossPortrait != null && _bossPortrait.creatureSkill != null){
				ShowUiTween(_bossPortrait.gameObject, _bossPortraitShowPosY, _topUiHidePosY, isShow, time);
			}
		}

		/// <summary>
		/// Moves only the Y of the local position and keeps X and Z. The object is always activated
		/// first, even when hiding, so hidden parts stay active but off-screen.
		/// </summary>
		private void ShowUiTween(GameObject uiGameObject, float showPosY, float hidePosY, bool isShow, float time){
			Vector3 position = Vector3.zero;

			uiGameObject.SetActive(true);
			position = uiGameObject.transform.localPosition;
			if(isShow){
				position.y = showPosY;
				// A time of 0 or less snaps the part into place; otherwise iTween moves it in
				// local space, easing in when showing and out when hiding. Hiding the top bar with
				// time 0.3, for example, moves it from Y 379 to 600 over 0.3 seconds.
				if (time <= 0f){
					uiGameObject.transform.localPosition = position;
				}else{
					iTween.MoveTo(uiGameObject, iTween.Hash("position", position, "easeType", "easeInQuad", "time", time, "islocal", true));
				}
			}else{
				position.y = hidePosY;
				if (time <= 0f){
					uiGameObject.transform.localPosition = position;
				}else{
					iTween.MoveTo(uiGameObject, iTween.Hash("position", position, "easeType", "easeOutQuad", "time", time, "islocal", true));
				}
			}
		}

		/// <summary>
		/// ボスのポートレイトを出していて、ボスが死ぬときに呼ばれます。
		/// </summary>
		/// <param name="isShow">If set to <c>true</c> is show.</param>
		/// <param name="time">Time.</param>
		public void HideBigBossPortrait(bool isShow, float time){
			// Passing isShow true would show the portrait instead; it works the same way as the
			// boss branch of ShowPortraits.
			if(_bossPortrait != null && _bossPortrait.creatureSkill != null){
				ShowUiTween(_bossPortrait.gameObject, _bossPortraitShowPosY, _topUiHidePosY, isShow, time);
			}
		}

		/*--------------------------------------------------
		 * AutoToggleProcess
		*/
		public void OnAutoToggle(){
			// The first call only marks the toggle as initialised. After that, each accepted tap
			// starts a stopwatch, and taps are ignored until 0.5 s have passed. Example: accepted
			// at 0 s, ignored at 0.3 s (0.3 < 0.5), accepted at 0.6 s, when the stopwatch is reset
			// and restarted.
			if(null == _autoToggle)return;
			if(!_isInitAutoToggle){
				_isInitAutoToggle = true;
				return;
			}
			double totalSecond = _stopWatch.Elapsed.TotalSeconds;
			if (totalSecond >= 0.5f){
				_stopWatch.Stop();
				_stopWatch.Reset();
				_isEnableClick = true;
			}
			if (!_isEnableClick){
				return;
			}
			_stopWatch.Start();
			_isEnableClick = false;

			// り進化アイテムの特殊能力詳細表示を閉じる
			if (_skillToolTip != null){
				// Runs the portrait tooltip path again for the current portrait; it returns at
				// once unless the skill tooltip is open.
				OnCancelClickUserPortrait();
			}
			// Auto mode is a flip of the shared flag, not a read of the toggle's value.
			GameHandler.gameData.isPlayerAIMode = !GameHandler.gameData.isPlayerAIMode;
			_autoToggleBgObject.SetActive(GameHandler.gameData.isPlayerAIMode);
			if (GameHandler.gameData.isPlayerAIMode){
				// Test mode keeps the current gameData.speed; otherwise the VIP auto speed goes
				// into both gameData.speed and Time.timeScale.
				if (GameHandler.gameRule.isTestMode){
					Time.timeScale = GameHandler.gameData.speed;
				}
				else{
					float speed = _autoSpeed;
					GameHandler.gameData.speed = speed;
					Time.timeScale = speed;
				}
				// The auto state is stored in the game options so it carries over.
				GSingleton<StorageGameOption>.instance.stateAutoButton = GameOptionState.ON;
				_checkMarkSprite.gameObject.SetActive(false);
			}
			else{
				// Turning auto off always returns to speed 1, whatever the speed was before.
				float speed = 1f;
				GameHandler.gameData.speed = speed;
				Time.timeScale = speed;
				GSingleton<StorageGameOption>.instance.stateAutoButton = GameOptionState.OFF;
				_checkMarkSprite.gameObject.SetActive(true);
			}
			// Lets the player AI act at once when auto changes during tile selection, instead of
			// waiting for the next turn.
			if (GameHandler.gameData.combatState == CombatState.SelectTile && _directRunPlayerAI != null){
				_directRunPlayerAI();
			}
		}

		private void OnPauseToggle(){
			// Chooses pause or resume from Time.timeScale, not from the toggle's state. Pausing
			// sets the scale to 0 and also halts damage fonts and iTweens on the direction object
			// and the main camera; resuming restores gameData.speed.
			if (_pauseToggle == null)return;
			if (!_isInitPauseToggle){
				_isInitPauseToggle = true;
				return;
			}

			if (Time.timeScale == 0f){
				Time.timeScale = GameHandler.gameData.speed;
				GameHandler.damage.ResumeAllDamageFont();
				iTween.Resume(GameHandler.direction.gameObject);
				iTween.Resume(Camera.main.gameObject);
			}else{
				Time.timeScale = 0;
				GameHandler.damage.PauseAllDamageFont();
				iTween.Pause(GameHandler.direction.gameObject);
				iTween.Pause(Camera.main.gameObject);
			}
		}

		public void SetTimer(int time){
			if (null != _battleTimer){
				// Negative times are shown as 0.
				if (time < 0)time = 0;
				_battleTimer.text = time.ToString();
			}
		}

		/*--------------------------------------------------
		 * ボタンイベント
		*/
		/// <summary>
		/// リプレイ退場ボタンタップ時
		/// </summary>
		public void ExitReplay(){
			// Restores the time scale if the replay is paused, so the scene change does not happen
			// at scale 0.
			if (Time.timeScale <= 0f){
				Time.timeScale = GameHandler.gameData.speed;
			}
			
			GotoContentsScene();
		}

		private void ReWindReplay(){
			// Closes the replay result popup before the rewind callback runs.
			_inGameReplayResultPopup.ClosePopup();
			
			if (_rewindReplayFunc != null){
				_rewindReplayFunc();
			}
		}
		
		/// <summary>
		/// リプレイの速度の切り替え
		/// </summary>
		private void ChangeReplaySpeed(){
			// Cycles 1 → 2 → 4 → 1. Any other value is left unchanged but is still copied into
			// Time.timeScale and the label.
			if (GameHandler.gameData.speed == 1f){
				GameHandler.gameData.speed = 2f;
			}else if (GameHandler.gameData.speed == 2f){
				GameHandler.gameData.speed = 4f;
			}else if (GameHandler.gameData.speed == 4f){
				GameHandler.gameData.speed = 1f;
			}

			Time.timeScale = GameHandler.gameData.speed;
			_speedLabel.text = string.Format("[eed4b2]x[ffffff]{0}", (int)GameHandler.gameData.speed);
		}
		public void ResetReplaySpeed(){
			// Puts replay speed back to 1 and updates the label in the same format as
			// ChangeReplaySpeed.
			GameHandler.gameData.speed = 1f;
			Time.timeScale = GameHandler.gameData.speed;
			_speedLabel.text = string.Format("[eed4b2]x[ffffff]{0}", (int)GameHandler.gameData.speed);
		}
		public void SetPauseButtonDelegate(EventDelegate.Callback func){
			// Adds the callback only in replay mode and only when a menu button exists.
			if (null != _menuButton && GameHandler.gameData.processorType == ProcessorType.InGameReplay){
				EventDelegate.Add(_menuButton.onClick, func);
			}
		}

		public void SendRaidResult(){
			// Setting isSendGiveUp makes OpenMenuPopup refuse to open from now on.
			GameHandler.gameData.isSendGiveUp = true;

			// Damage is the boss's max HP minus the first red-team creature's HP, or the full max
			// HP when the red team is empty. Example: max 10000 and 3500 HP left gives 6500. The
			// int cast below drops any fraction.
			CreatureActivation activeCreature = GameHandler.gameData.redTeamCreatures.Count > 0 ? GameHandler.gameData.redTeamCreatures[0] : null;
			_raidDamage = 0;
			float bossMaxHp = GSingleton<StorageDungeon>.instance.raidBossHp;
			if (GameHandler.gameData.redTeamCreatures.Count == 0){
				_raidDamage = bossMaxHp;
			}else{
				_raidDamage = bossMaxHp - activeCreature.hp;
			}

			// レイド開始処理リクエスト生成
			creatures.Request request = new creatures.Request();
			// The raid id is sent with the damage; ResponseEndTryingRaid then shows the server's
			// raid_damage, not _raidDamage.
			request.raid_id = GSingleton<StorageDungeon>.instance.currentRaidId;
			request.damage = (int)_raidDamage;
			// レイド開始処理送信
			SendGameServer(creatures.C2S_Command.END_TRYING_RAID, request, ResponseEndTryingRaid, false);
		}

		private void SendArenaGiveUp(){
			GameHandler.gameData.isSendGiveUp = true;

			creatures.Request request = new creatures.Request();
			request.serial = 1;
			// Collider id 10002 is opened here and closed with the same id in ResponseGiveUp,
			// blocking input until the server answers.
			SendArenaServer(creatures.C2S_Command.GIVE_UP, request, ResponseGiveUp, false);
			// 通信中コリジョンを有効
			WaitCollider.Open(10002);
			_inGameMenuPopup.ClosePopup();
		}

		private void SendAbandonDungeon(){
			// チュートリアル中は処理しない
			if (GameHandler.tutorial.isRunTutorial){
				// Does nothing during a tutorial, so the back key and cancel buttons cannot
				// abandon it.
				return;
			}
			
			GameHandler.gameData.isSendGiveUp = true;

			// ダンジョン放棄リクエスト生成
			creatures.Request request = new creatures.Request();
			// The save data is deleted and the result state set right away; the scene change waits
			// for ResponseAbandonDungeon.
			request.serial = 1;
			// ダンジョン放棄処理送信
			SendGameServer(creatures.C2S_Command.ABANDON_DUNGEON, request, ResponseAbandonDungeon, false);
			// ダンジョンセーブデータを消去
			GameHandler.gameData.DeleteSaveData();
			// メイン画面へ戻ったらダイアログを出す
			GSingleton<StorageDungeon>.instance.dungeonResultState = DungeonResultState.AbandonDungeon;
		}

		private void ResponseEndTryingRaid(creatures.Response msg){
			// Sets the combat state to Result, so OpenMenuPopup refuses to open from here on.
			GameHandler.gameData.combatState = CombatState.Result;
			
			_inGameRaidResultPopup.totalDamage = msg.raid_damage;
			_inGameRaidResultPopup.OpenPopup(false);
		}

		private void ResponseAbandonDungeon(creatures.Response msg){
			// The scene changes only after the server answers the abandon request.
			GotoContentsScene();
		}

		private void ResponseGiveUp(creatures.Response msg){
			WaitCollider.Close(10002);
		}

		private void ResponseBuyShopItem(creatures.Response msg){
			// Finds out which purchase finished by comparing the last item number with the
			// continue and last-attack shop items; other items are ignored. Both matching cases
			// take the gem balance from the server's value.
			if (GSingleton<PurchaseManager>.instance.lastPurchaseItemNo == TableInitCost.GetContinuePlayGem(1)){
				GSingleton<StorageUser>.instance.gem = msg.server_gem;
			}else if (GSingleton<PurchaseManager>.instance.lastPurchaseItemNo == TableInitCost.GetRaidLastAttackGem(1)){
				// A last-attack purchase closes its popup and starts the raid last-attack sequence
				// on the direction object.
				_lastAttackPopup.ClosePopup();
				StartCoroutine(GameHandler.direction.RaidLastAttackCoroutine());
				GSingleton<StorageUser>.instance.gem = msg.server_gem;
			}
		}

		public void OpenResult(){
			// HUD parts are snapped off-screen at once before any result popup opens.
			ShowTopUI(false, 0f);
			ShowPortraits(false, 0f);

			// The rescued friend is cleared on every result, so a later battle starts without one.
			GameHandler.direction.HideDungeonTextRoot();
			
			// 救出中の仲間を削除
			GSingleton<StorageDungeon>.instance.friendCreature = null;
			
			//エリア攻略の場合、設定を保存
			if (GameHandler.gameData.regionType == RegionType.Advent ||
				GameHandler.gameData.regionType == RegionType.Ruins ||
				GameHandler.gameData.regionType == RegionType.Normal){
				// Options are saved only for Advent, Ruins and Normal regions.
				GSingleton<StorageGameOption>.instance.Save();
			}

			// Victory: BattleField opens the PvP or replay result, Raid reports damage, others
			// open the normal result. Defeat: BattleField as above, Raid may offer a last attack,
			// others offer a continue. Draw always uses the PvP path and Giveup the continue path.
			if (GameHandler.gameData.resultState == ResultState.Victory){
				if (GameHandler.gameData.regionType == RegionType.BattleField){
					OpenPvPResultPopup();
				}else if(GameHandler.gameData.regionType == RegionType.Raid){
					SendRaidResult();
				}else{
					_inGameResultPopup.OpenPopup(false);
				}
			}else if (GameHandler.gameData.resultState == ResultState.Defeat){
				if (GameHandler.gameData.regionType == RegionType.BattleField){
					OpenPvPResultPopup();
				}
				else if (GameHandler.gameData.regionType == RegionType.Raid){
					OpenRaidResult();
				}
				else{
					OpenContinuePopup();
				}
			}else if (GameHandler.gameData.resultState == ResultState.Draw){
				OpenPvPResultPopup();
			}else if (GameHandler.gameData.resultState == ResultState.Giveup){
				OpenContinuePopup();
			}
		}

		public void OpenPvPResultPopup(){
			// Replay shows its own result popup: confirm rewinds the replay and cancel leaves it.
			if (GameHandler.gameData.processorType == ProcessorType.InGameReplay){
				_inGameReplayResultPopup.OpenPopup(false);
				_inGameReplayResultPopup.SetConfirmationFunc(ReWindReplay);
				_inGameReplayResultPopup.SetCancelFunc(ExitReplay);
			}else{
				_inGamePvPResultPopup.OpenPopup(false);
			}
		}

		public void OpenRaidResult(){
			bool isLastAttackActive = false;
			// ラストアタックの確率算出
			int lastRate = TableRaidList.GetGemAttackActiveRate(GSingleton<StorageDungeon>.instance.currentRaidTableNo);
			lastRate += TableVipBenefit.GetVipGemAttackChance(GSingleton<StorageUser>.instance.vipLevel);
			// The chance is on a 1 to 10000 scale: the raid table's rate plus a VIP bonus.
			// Example: 500 + 100 = 600, so a roll of 600 or less offers the last attack.
			int randomValue = Util.GetRandomValue(1, 10000);
			if (randomValue <= lastRate){
				isLastAttackActive = true;
			}

			if (isLastAttackActive){
				if (null == _lastAttackPopup){
					// The last-attack popup is looked up only the first time it is needed.
					_lastAttackPopup = GetPart <ImageIconPopup> (Parts.LastAttackPopup);
				}
				// ストアから値段を取る。
				int shopItemNo = TableInitCost.GetRaidLastAttackGem(1);
				int price = TableShop.GetBuyCostAmount(shopItemNo);
				_lastAttackPopup.OpenIconPopup(false);
				_lastAttackPopup.SetCostValue(price, ItemType.Gem);
				// With enough gems, confirming buys the attack; otherwise confirming opens the
				// warning. Cancel always reports the raid result.
				if (GSingleton<StorageUser>.instance.gem >= price){
					_lastAttackPopup.SetConfirmationFunc(RequestLastAttack);
				}else{
					_lastAttackPopup.SetConfirmationFunc(OpenNoGemsWarningPopup);
				}
				_lastAttackPopup.SetCancelFunc(SendRaidResult);
			}else{
				SendRaidResult();
			}
		}

		private void OpenNoGemsWarningPopup(){
			// Confirming the warning reopens the last-attack popup, whose confirm again leads
			// here, so the player stays in the loop until they cancel.
			GlobalSystemPopup.OpenPopup();
			GlobalSystemPopup.SetPopup("Warning", "Not enough gems.", false);
			GlobalSystemPopup.SetConfirmationFunc(OpenNoGemLastAttackPopup);
		}

		/// <summary>
		/// Same set-up as the last-attack branch of OpenRaidResult, except that confirm always
		/// leads to the warning.
		/// </summary>
		private void OpenNoGemLastAttackPopup(){
			// ストアから値段を取る。
			int shopItemNo = TableInitCost.GetRaidLastAttackGem(1);
			int price = TableShop.GetBuyCostAmount(shopItemNo);
			_lastAttackPopup.OpenIconPopup(false);
			_lastAttackPopup.SetCostValue(price, ItemType.Gem);
			_lastAttackPopup.SetConfirmationFunc(OpenNoGemsWarningPopup);
			_lastAttackPopup.SetCancelFunc(SendRaidResult);
		}

		public void RequestLastAttack(){
			// The result comes back to ResponseBuyShopItem, which starts the last attack.
			GSingleton<PurchaseManager>.instance.Buy(TableInitCost.GetRaidLastAttackGem(1), ResponseBuyShopItem, -1);
		}

		public void OpenContinuePopup(){
			
			// In the CombatBigboss tutorial, a defeat restarts the tutorial instead of offering a
			// continue; the cast assumes the tutorial processor is running.
			if (TableDungeon.GetGameTutorialNo(GameHandler.gameData._currentDungeonNo) == TutorialNo.CombatBigboss){
				InGameProcessorTutorial tuto = (InGameProcessorTutorial)GameHandler.gameData.inGameProcessor;
				tuto.ReStartTutorial();
				return;
			}
			
			// With no VIP continues left, the dungeon is abandoned without showing the popup.
			if (0 >= GameHandler.gameData.vipContinueCount){
				SendAbandonDungeon();
				return;
			}
			
			int shopItemNo = TableInitCost.GetContinuePlayGem(1);
			int gemPrice = TableShop.GetBuyCostAmount(shopItemNo);
			
			int continueCostType = TableInitCost.GetContinuePlayGem(1);
			ItemType type = TableShop.GetBuyCostType(continueCostType);
			int price = TableShop.GetBuyCostAmount(continueCostType);

			// The popup shows the continue's gem price and the remaining continue count. Cancel
			// abandons the dungeon and confirm goes to ContinuePlay.
			_continuePopup.OpenIconPopup(false);
			_continuePopup.SetCostValue(gemPrice, ItemType.Gem);
			_continuePopup.SetContinueCount(GameHandler.gameData.vipContinueCount);
			// Cancel、Deny processing
			_continuePopup.SetCancelFunc(SendAbandonDungeon);
			// Confirmation、Accept processing
			_continuePopup.SetConfirmationFunc(ContinuePlay);
			_continuePopup.SetIconDescTitleKey("Cont_ContinueGame_02");
			
		}

		/// <summary>
		/// メニューポップアップを開く
		/// </summary>
		void OpenMenuPopup(){
			// The menu is blocked once a give-up has been sent or the result phase has started.
			if (GameHandler.gameData.isSendGiveUp)return;
			if (GameHandler.gameData.combatState == CombatState.Result)return;
			
			EventDelegate.Callback func = null;
			// The menu's give-up button gets a handler that fits the region; any other region
			// leaves giveFunc null.
			switch(GameHandler.gameData.regionType){
				case RegionType.BattleField:
					func = SendArenaGiveUp;
					break;
				case RegionType.Raid:
					func = SendRaidResult;
					break;
				case RegionType.Ruins:
				case RegionType.Advent:
				case RegionType.Normal:
					func = SendAbandonDungeon;
					break;
			}
			
			_inGameMenuPopup.giveFunc = func;
			_inGameMenuPopup.OpenPopup(false);
		}

		void ContinuePlay(){
			Util.DebugUI("ContinuePlay()");
			// Test mode skips the gem check and purchase and continues at once.
			if (GameHandler.gameRule.isTestMode){
				if (_continueDungeon != null){
					_continueDungeon ();
				}
			}else{
				// Gem value currently owned、Gem consumption allocation at purchase
				if (TableShop.GetBuyCostAmount(TableInitCost.GetContinuePlayGem(1)) > GSingleton<StorageUser>.instance.gem){
					GlobalSystemPopup.OpenPopup();
					GlobalSystemPopup.SetPopup("Title_ContinueFailByGem", "Cont_ContinueFailByGem", false);
					// If OK is pressed in system popup、The processing to be performed after closing.
					GlobalSystemPopup.SetCloseAfterFunc(SendAbandonDungeon);
					return;
				}
				// The continue callback runs right after the purchase request, without waiting for
				// ResponseBuyShopItem.
				GSingleton<PurchaseManager>.instance.Buy(TableInitCost.GetContinuePlayGem(1), ResponseBuyShopItem, -1);
				if (_continueDungeon != null){
					_continueDungeon ();
				}
			}
		}

		/// <summary>
		/// コンテンツメイン画面へ
		/// </summary>
		public void GotoContentsScene(){
			// Only speeds above 1 are lowered; a paused scale of 0 is left as it is here.
			if (Time.timeScale > 1){
				Time.timeScale = 1;
			}
			DestroyAllView();
			// Restores the multi-touch setting that gameData kept, before leaving the scene.
			Input.multiTouchEnabled = GameHandler.gameData.isOriginMultiTouchEnabled;
			SceneChanger.ChangeScene(SceneList.Contents);
		}

		/// <summary>
		/// タイトルシーンへ
		/// </summary>
		public void GoToTitleScene(){
			// Same multi-touch restore as GotoContentsScene, but without the time-scale clamp or
			// view teardown.
			Input.multiTouchEnabled = GameHandler.gameData.isOriginMultiTouchEnabled;
			SceneChanger.ChangeScene(SceneList.Title);
		}
		
		
		public void OpenEnemyPortrait(){  
			// Deactivates every enemy portrait.
			foreach(InGamePortrait portrait in _enemyPortraits){
				portrait.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// 方向別にアニメーションして情報追加している
		/// </summary>
		/// <param name="type">Type.</param>
		public void RunAcquireDirection(ResDirectionType type){
			// Area, Bag and Gold each update one counter, then animate that counter's icon; All
			// updates every counter and returns without animating. The area label is
			// currentAreaOrder + 1, so order 0 shows "1".
			switch (type){
			case ResDirectionType.Area:
				_directionIcon = _areaIcon;
				_areaCurrentLabel.text = (GameHandler.gameData.currentAreaOrder + 1).ToString();
				_areaCountLabel.text = "[eed4b2]/" + _areaCount.ToString();
				break;
			case ResDirectionType.Bag:
				_directionIcon = _bagIcon;
				++_bagCount;
				_bagInfo.text = _bagCount.ToString();
				break;
			case ResDirectionType.Gold:
				_directionIcon = _goldIcon;
				// Gold only goes up: with 300 shown and acquireGold 250, the label stays 300.
				if(_goldCount < GameHandler.gameData.acquireGold){
					_goldCount = GameHandler.gameData.acquireGold;
				_goldInfo.text = _goldCount.ToString();
				}
				break;
			case ResDirectionType.All:
				_areaCurrentLabel.text = (GameHandler.gameData.currentAreaOrder + 1).ToString();
				_areaCountLabel.text = "[eed4b2]/" + _areaCount.ToString();
				// All adds the dropped-creature count on top of the current bag count, so calling
				// it twice counts the drops twice.
				_bagCount += GameHandler.gameData.acquireDropCreatures.Count;
				_bagInfo.text = _bagCount.ToString();
				// ゴールドの更新が多い場合（1エリアに1度しかカウントされないようにした際（ダミー表示対策））
				if(_goldCount < GameHandler.gameData.acquireGold){
					_goldCount = GameHandler.gameData.acquireGold;
				_goldInfo.text = _goldCount.ToString();
				}
				return;
			}
			// The icon is punched to 1.2× scale over 1.2 s and tinted yellow over 0.6 s;
			// EndIconAni then tints it back to white.
			iTween.PunchScale(_directionIcon.gameObject, Vector3.one * 1.2f, 1.2f);
			TweenColor tween = TweenColor.Begin(_directionIcon.gameObject, 0.6f, Color.yellow);
			// Actions after tween execution
			tween.AddOnFinished(EndIconAni);
		}

		public void EndIconAni(){
			// Uses whichever icon was set last, so a later RunAcquireDirection call redirects the
			// fade-back to its own icon.
			TweenColor.Begin(_directionIcon.gameObject, 0.6f, Color.white);
		}

		public void SetBagCountLabel(int count){
			// Replaces the running bag count, so later Bag or All updates count on from this
			// value.
			_bagCount = count;
			_bagInfo.text = _bagCount.ToString();
		}

		public void EndAreaIconAni(){
		}

		public void SetGold(int value) {
			// Changes only the label, not _goldCount, so the next gold update still compares
			// against the old count.
			_goldInfo.text = value.ToString();
		}

		/// <summary>
		/// 瀕死のクリーチャーから手に入れたゴールドの表示。
		/// </summary>
		/// <param name="acquireGold">Acquire gold.</param>
		public void AcquireGold(int acquireGold){
			// Also changes only the label; _goldCount is not touched.
			_goldInfo.text = acquireGold.ToString();
		}

		public void ResetTopLayoutInfomation(int areaCount){
			//エリア数
			_areaCount = areaCount;
			//エリア数
			_areaCurrentLabel.text = "1";
			// Resets all three counters for a new run; the area label restarts at "1" out of
			// areaCount.
			_areaCountLabel.text = "[eed4b2]/" + _areaCount.ToString();
			//アイテム
			_bagCount = 0;
			_bagInfo.text = _bagCount.ToString();
			//ゴールド
			_goldCount = 0;
			_goldInfo.text = _goldCount.ToString();
		}

		/// <summary>
		/// ボスポートレイトを表示させる。
		/// </summary>
		/// <param name="creatureSkill">Creature skill.</param>
		public void OpenBossPortrait(CreatureSkill creatureSkill){
			// Giving the portrait a skill is what lets ShowPortraits and HideBigBossPortrait move
			// it.
			_bossPortrait.isBoss = true;
			_bossPortrait.gameObject.SetActive(true);
			_bossPortrait.creatureSkill = creatureSkill;
			_bossPortrait.SetPortrait(creatureSkill);
		}
		public void SetClickUserPortratFunc(InGamePortrait portrait){
			// Wires a single portrait's button to the tap handler.
			EventDelegate.Add(portrait.GetComponent<UIButton>().onClick, OnClickUserPortrait);
		}

		/// <summary>
		/// 味方クリーチャーの表示数に合わせたポートレイト配置
		/// </summary>
		public void SetUserCreaturePortrait(){
			// Assigns each slot its Formation by index and hides it, then activates only the slots
			// that match a player team creature and wires their tap handler.
			for(Formation form = Formation.Leader; (int)form < 4; ++form){
				_userPortraits[(int)form].formation = form;
				_userPortraits[(int)form].gameObject.SetActive(false);
			}

			var formationList = new List<Formation>();
			var creatureList = GameHandler.gameData.GetPlayerTeamList();
			foreach(CreatureActivation creature in creatureList){
				var cFormation = creature.formation;
				for(int i = 0; i < _userPortraits.Count; ++i){
					if(cFormation == _userPortraits[i].formation){
						EventDelegate.Add(_userPortraits[i].GetComponent<UIButton>().onClick, OnClickUserPortrait);
						formationList.Add(cFormation);
					}
				}
			}
			foreach(var formation in formationList){
				for(int i = 0; i < _userPortraits.Count; ++i){
					if(formation == _userPortraits[i].formation){
						_userPortraits[i].gameObject.SetActive(true);
					}
				}
			}
		}
		public void SetEnemyCreaturePortrait(){
			// Same layout as SetUserCreaturePortrait, using the enemy team and enemy portraits;
			// taps go to the same handler.
			for(Formation form = Formation.Leader; (int)form < 4; ++form){
				_enemyPortraits[(int)form].formation = form;
				_enemyPortraits[(int)form].gameObject.SetActive(false);
			}

			var formationList = new List<Formation>();
			var creatureList = GameHandler.gameData.GetEnemyTeamList();
			foreach(CreatureActivation creature in creatureList){
				var cFormation = creature.formation;
				for(int i = 0; i < _enemyPortraits.Count; ++i){
					if(cFormation == _enemyPortraits[i].formation){
						EventDelegate.Add(_enemyPortraits[i].GetComponent<UIButton>().onClick, OnClickUserPortrait);
						formationList.Add(cFormation);
					}
				}
			}
			foreach(var formation in formationList){
				for(int i = 0; i < _enemyPortraits.Count; ++i){
					if(formation == _enemyPortraits[i].formation){
						_enemyPortraits[i].gameObject.SetActive(true);
					}
				}
			}
		}
		
		/// <summary>
		/// ポートレイトタップ
		/// </summary>
		private void OnClickUserPortrait(){
			// スキル詳細表示開始
			_currentPortrait = UIButton.current.GetComponent <InGamePortrait>();
			//生きているか
			if(!_currentPortrait.isLife)return;
			//スキルを発動できるかどうか
			if(!_currentPortrait.IsEnableCastSkill())return;	
			
			// UIButton.current picks the tapped portrait. Dead portraits and portraits that cannot
			// cast are ignored; otherwise the portraits rearrange and the skill tooltip opens. The
			// drag collider is enabled only if the skill can be used now.
			MoveUpPortrait ();
			
			EventDelegate.Callback callbackUseSkill = _currentPortrait.UseSkill;
			
			int skillId = _currentPortrait.creatureSkill.skillId;
			int skillLevel = _currentPortrait.creatureSkill.skillLevel;
			// スキル使用ORクールタイム中によって、ドラッグ可能、不可能を判定する
			if (null != _currentPortrait.creatureSkill){
				if (_currentPortrait.creatureSkill.IsEnableUseSkill()){
					OpenBackCollider();
				}else{
					CloseBackCollider();
				}
				_skillToolTip.OpenSkillTooltip(skillId, skillLevel, callbackUseSkill, MoveUpPortrait, _currentPortrait);
			}
		}

		public void OnCancelClickUserPortrait(){
			// タップしているポートレイトが消えていないかどうかを判定
			if (!_skillToolTip.IsOpen()) return;
			// Runs only while the tooltip is open and a portrait has been tapped, then repeats the
			// tap path for that portrait.
			if(_currentPortrait == null)return;

			//生きているか
			if(!_currentPortrait.isLife)return;

			//スキルを発動できるかどうか
			if(!_currentPortrait.IsEnableCastSkill())return;	
			
			MoveUpPortrait ();
			
			EventDelegate.Callback callbackUseSkill = _currentPortrait.UseSkill;
			
			int skillId = _currentPortrait.creatureSkill.skillId;
			int skillLevel = _currentPortrait.creatureSkill.skillLevel;
			// スキル使用OR]クールタイム中によって、ドラッグ可能、不可能を判定する
			if (null != _currentPortrait.creatureSkill){
				if (_currentPortrait.creatureSkill.IsEnableUseSkill()){
					OpenBackCollider();
				}else{
					CloseBackCollider();
				}
				_skillToolTip.OpenSkillTooltip(skillId, skillLevel, callbackUseSkill, MoveUpPortrait, _currentPortrait);
			}
		}
		
		private void MoveUpPortrait(){
			// The tooltip state picks the direction. Closed: the chosen portrait slides to X -186
			// and shows its skill range, while the others drop to the hide Y. Open: the skill is
			// cancelled, the chosen one returns to X -186 + slot × 124 (slot 2 gives 62), and the
			// others with skills rise back to the show Y. Each move takes 0.2 s.
			if(null == _currentPortrait)return;
			for(int i = 0; i < _userPortraits.Count; ++i){
				if(SkillTooltipState.Close == _skillToolTip.skillTooltipState){
					_formation = _currentPortrait.formation;
					_userPortraits[(int)_formation].ShowPortraitSkillRange();
					Vector3 vector = _userPortraits[i].transform.localPosition;
					if((int)_formation == i){
						vector.x = -186f;
						iTween.MoveTo(_userPortraits[i].gameObject
						              , iTween.Hash("position", vector
						              , "time", 0.2f
						              , "islocal", true));
					}else{
						vector.y = _userPortraitHidePosY;
						iTween.MoveTo(_userPortraits[i].gameObject
						              , iTween.Hash("position", vector
						              , "time", 0.2f
						              , "islocal", true));
					}
				}else if(SkillTooltipState.Open == _skillToolTip.skillTooltipState){
					_userPortraits[(int)_formation].CancelSkill();
					if((int)_formation == i){
						Vector3 vector = _userPortraits[i].transform.localPosition;
						vector.x = -186f;
						vector.x += i * 124;
						iTween.MoveTo(_userPortraits[i].gameObject
						              , iTween.Hash("position", vector
						              , "time", 0.2f
						              , "islocal", true));
					}else if(null != _userPortraits[i].creatureSkill){
						Vector3 vector = _userPortraits[i].transform.localPosition;
						vector.y = _userPortraitShowPosY;
						iTween.MoveTo(_userPortraits[i].gameObject
						              , iTween.Hash("position", vector
						              , "time", 0.2f
						              , "islocal", true));
					}
				}
			}
		}

		private void CloseBackCollider(){
			// The back collider is the tooltip's enable state; OnClickUserPortrait turns it on
			// only for skills usable right now.
			_skillToolTip.SetEnableState(false);
		}
		
		private void OpenBackCollider(){
			_skillToolTip.SetEnableState(true);
		}

		// For escape room（Ability effect when used 0 times）
		public void UseSkillCount(){
			// Tells every user portrait, and every enemy portrait if there are any, to run its
			// UseSkillCount.
			for(int i = 0; i < _userPortraits.Count; ++i){
				_userPortraits[i].UseSkillCount();
			}
			if(_enemyPortraits.Count != 0){
				for(int i = 0; i < _enemyPortraits.Count; ++i){
					_enemyPortraits[i].UseSkillCount();
				}
			}
		}
	}
}
