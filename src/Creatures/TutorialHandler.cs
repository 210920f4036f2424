/*
 * Runs scripted tutorials: a coroutine reads a text file line by line and turns tagged lines into
 * dialog openings, waits on timers or flags, and calls into two delegate tables indexed by enum.
 * Initialize fills those tables once. It adds a shared set plus either in-game combat helpers or
 * menu helpers, and builds the overlay: arrow, finger, help text, a blocking back collider and an
 * overlay button. Menu helpers lay that button over a real control and forward its click. Helpers
 * and outside code set flags such as _isOpenTutorialButton and _tutorialState, which release the
 * script's wait lines. CheckRunTutorial picks the script to start from stored tutorial progress.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Creatures;

namespace Creatures
{
    /// <summary>
    /// Scene-level singleton whose fields are shared between the script coroutine and the
    /// registered helpers: helpers store targets and raise flags, and the wait lines of the script
    /// poll those flags every 0.1 seconds until they change.
    /// </summary>
    public class TutorialHandler : MonoSingleton<TutorialHandler>
    {
        /// <summary>
        /// Delegate types for the public hook fields below; combat code outside this class assigns
        /// them so script helpers such as ChangeTurn, CombatStateNone and the turn effects can
        /// reach it.
        /// </summary>
        public delegate void ChangeCombatStateDelegate(CombatState state);
        public delegate void CheckDeadEnemyFreeCombatFunc();
        public delegate void ResetPickingDataDelegate();
        public delegate void ReviveAllPlayerCreatureDelegate();
        /// <summary>
        /// Signature of the action that WaitCompleteListViewerItemCreatedCoroutine runs once a list
        /// view has loaded; it receives the same parameter array the script line produced.
        /// </summary>
        public delegate void SetArrowToListViewerDelegate(params object[] parameters);
        /// <summary>
        /// Entry types of the two call tables: funcNoParamsDelegate serves '-callfunc: name' lines,
        /// and funcParamsDelegate serves lines with a parameter list, whose values arrive boxed by
        /// GetParameterValue as int, float, string, bool or an enum.
        /// </summary>
        public delegate void funcNoParamsDelegate();
        public delegate void funcParamsDelegate(params object[] parameters);

        /// <summary>
        /// Inspector-set test selectors: when _testTutorialUINo matches the UI passed to
        /// CheckRunTutorial, CheckRunTutorialTest runs a script regardless of saved progress, and
        /// _testTutorialNo picks between the two scripts offered for CreatureContentsView and
        /// ShopMainView.
        /// </summary>
        public TutorialNo _testTutorialNo;                                              //임시_튜토리얼 테스트 타입
        public TutorialUINo _testTutorialUINo = TutorialUINo.None;      //임시_튜토리얼 테스트 타입
        private TutorialNo _currentTutorialNo = TutorialNo.None;                        //튜토리얼 번호
        /// <summary>
        /// Hooks filled in by combat code through these public fields. ChangeTurn, CombatStateNone,
        /// SetPlayerTurnEffect, SetEnemyTurnEffect and ReviveAllPlayerCreature invoke them with no
        /// null check, so they must be assigned before a script calls those functions;
        /// ChangeCombatState and CheckDeadEnemyFreeCombat skip the call when the hook is null.
        /// </summary>
        public ChangeCombatStateDelegate _changeCombatStateFunc = null;                 //콤벳상태변경 함수
        public ResetPickingDataDelegate _resetPickingDataFunc = null;                   //타일 타치 재설정 함수
        public ReviveAllPlayerCreatureDelegate _ReviveAllPlayerCreatureFunc = null;     //살아남은 아군을 살리는 함수
        public CheckDeadEnemyFreeCombatFunc _checkDeadEnemyFreeCombatFunc = null;       //프리 콤벳시 적이 죽었는 지 체크 하는 함수

        /// <summary>
        /// Pending list-view action, set by SetArrowToListViewer or SetArrowToFriendSeleteButton
        /// and cleared after it runs once; only one is held, so a second request made before the
        /// view finishes loading replaces the first.
        /// </summary>
        private SetArrowToListViewerDelegate _setArrowToListViewerDelegateFunc = null;

        /// <summary>
        /// Call tables indexed by the int value of NoParamsFuncType and ParamsFuncType; slots that
        /// the current mode does not register stay null, so a script may only name functions
        /// registered for its mode.
        /// </summary>
        private funcNoParamsDelegate[] _funcNoParamsDelegates = null;
        private funcParamsDelegate[] _funcParamsDelegates = null;

        /// <summary>
        /// Lines of the current script, replaced by each RunTutorial call and read by index through
        /// _curLineNum.
        /// </summary>
        private List<string> _allLineTxt;
        /// <summary>
        /// All tags are found with Contains, so a tag can sit anywhere in a line and its argument
        /// follows a colon. _openDialogTag and _nextSceneNameTag are tested on the line as written,
        /// so they must be lowercase in the file; the rest are tested on a lowercased copy and
        /// match in any case.
        /// </summary>
        private readonly string _openDialogTag = "-opendialog";                 //다이얼로그 시작
        private readonly string _waitForSecTag = "-waitsec";                    //SEC단위로 기다리기 시작
        private readonly string _waitForCloseDialogSecTag = "-waitforclosedialog";                    //다이얼로그 끝까지 기다리기
        /// <summary>
        /// Both state waits take an enum member name after the colon; -waitfortutorialmovestate
        /// does not contain -waitfortutorialstate as a substring, so the earlier branch never
        /// swallows the move-state tag.
        /// </summary>
        private readonly string _waitForTutorialState = "-waitfortutorialstate";    //특정 상태까지 기다리기 시작
        private readonly string _waitForTutorialMoveState = "-waitfortutorialmovestate";    //특정 상태까지 기다리기 시작
        /// <summary>
        /// Waits for the combat result; any result other than Victory ends the whole script at that
        /// line.
        /// </summary>
        private readonly string _waitCombatResultTag = "-waitcombatresult";                //전투가 끝나면 가다 다이렉트 재생
        private readonly string _waitforclosetutorialbtn = "-waitforclosetutorialbtn";  //튜토리얼 버튼이 사라지길 기다리기 시작
        private readonly string _waitforclosegambleTag = "-waitforclosegamble";  //ui 겜블 다이렉션 버튼이 사라지길 기다리기 시작
        private readonly string _waitforcloseImage = "-waitforcloseimage";  //이미지프라브 끝까지 기다리기 시작
        private readonly string _waitforcloseDirection = "-waitforclosedirection";  //다이렉션 버튼이 사라지길 기다리기 시작
        private readonly string _waitforBossAppearTag = "-waitforbossapeear";  //보스 등장을 기다리기
        /// <summary>
        /// Only waits when WaitScreenTouch has been called first by a -callfunc line; otherwise
        /// _isScreenTouch is false and the line passes at once.
        /// </summary>
        private readonly string _waitforScreenTouch = "-waitforscreentouch";  //스크린 터치를 해야 넘어감
        /// <summary>
        /// Tested before _callFuncTag, so a callfunc line whose condition field is written with a
        /// leading hyphen would be handled as a check line instead of a call.
        /// </summary>
        private readonly string _checkTutorialNoTag = "-check_tutorialno";              //해당튜토리얼을 완룓ㅆ는지를 체크
        private readonly string _callFuncTag = "-callfunc";                     //함수호출 시작
        private readonly string _nextSceneNameTag = "-nextscenename";           //nextsceneName시작
        /// <summary>
        /// Any line containing // is skipped entirely, even when a command comes before the
        /// slashes.
        /// </summary>
        private readonly string _comment = "//";                               //"//" 뒤는 주석

        // "-callfunc:" Start
        private readonly string _tutorialStateTypeTag = "tutorialstate";    //TutorialState Type
        /// <summary>
        /// Type prefixes for GetParameterValue, compared by Contains with the text before the first
        /// underscore of a parameter, as in tutorialstate_move or combatstate_result.
        /// </summary>
        private readonly string _animTextTypeTag = "animtexttype";         //AnimTextType type
        private readonly string _combatStateTypeTag = "combatstate";         //CombatState type
        private readonly string _scenarioEnumTag = "scenariono";            //ScenarioNo type
        private readonly string _tutorialNoEnumTag = "tutorialno";            //TutorialNo type
        private readonly string _animTextTypeEnum = "animtexttype";            //AnimTextType type
        // "-callfunc:" End
        private int _curLineNum = -1;

        private GameObject _tutorialUI = null;    //튜토리얼 UI

        private GameObject _tutorialArrow = null;                   //화살표 오브젝트
        private TutorialArrowAlpha _tutorialArrowAlpha = null;      //화살표알파값 조절
        private TweenPosition _tutorialArrowTweenPos = null;                    //튜토리얼 화살표 UI
        /// <summary>
        /// Arrow sprite size read once in Initialize; ShowTutorialArrow and MoveTutorialArrow
        /// offset the arrow by half of it.
        /// </summary>
        private Vector2 _tutorialArrowLocalSize = Vector2.zero;     //튜토리얼 화살표 UI사이즈

        private GameObject _tutorialFinger = null;  //손모양 오브젝트
        private TutorialFingerAnimation _tutorialFingerAnimation = null;//손모양 알파값 조절
        private Vector2 _tutorialFingerLocalSize = Vector2.zero;     //손모양 UI

        /// <summary>
        /// Overlay button that the SetArrowTo helpers move over a real control and resize to that
        /// control's collider; tapping it closes the overlay and then fires the real button's
        /// handlers through RunOriginalBtnFunc.
        /// </summary>
        private UIButton _tutorialButton = null;    //튜토리얼 버튼 안에 다른 UI들이 이벤트를 받지 못 하게 하기 위해서 만들었다.

        /// <summary>
        /// Full-screen blocker toggled by SetActiveBackCollider; RunTutorial sets it from its
        /// isEnableBackCollider argument, and most SetArrowTo helpers switch it on.
        /// </summary>
        private GameObject _backCollider = null;//Collider를 막기 위해서 투명한 UI

        private GameObject _tutorialHelpText = null;    //도움말 텍스트
        private UILabel _tutorialHelpTextLabel = null;    //도움말 텍스트
        private UISprite _tutorialHelpTextBg = null;    //도움말 텍스트

        /// <summary>
        /// Progress markers polled by -waitfortutorialstate and -waitfortutorialmovestate; set by
        /// SetTutorialState, AfterTutorialUseSkill or outside code through the properties, and
        /// returned to None by ReseTutorialState.
        /// </summary>
        private TutorialState _tutorialState = TutorialState.None;//튜토리얼 진행상황을 알려주기 위한 변수
        private TutorialMoveState _tutorialMoveState = TutorialMoveState.None;//튜토리얼 이동 tutorialstate의 최초 이동이 끝났을 때 무브상태를 진행하기 위함
        /// <summary>
        /// Raised by each SetArrowTo helper that shows the overlay button and lowered by
        /// CloseTutorialButton or ForceCloseTutorialButton; -waitforclosetutorialbtn polls it.
        /// </summary>
        private bool _isOpenTutorialButton; //버튼이 열여 있는 지 체크
        /// <summary>
        /// Raised by SetGambleDirection; while it is set, CloseTutorialButton leaves the overlay
        /// up, and -waitforclosegamble waits until outside code lowers it through the property.
        /// </summary>
        private bool _isOpenGambleDirection = false;//일반 시작 에셋 팝업 다이렉션이 실행되고 있는 지 체크
        /// <summary>
        /// Raised by SetArrowToLevelUpAndEvolutionButton; -waitforclosedirection waits until it is
        /// lowered through isOpenDirection.
        /// </summary>
        private bool _isOpenDirection = false;//UI 에서 다이렉션이 실행되고 있는 지 체크
        private bool _isShowMoveableMark = true;

        /// <summary>
        /// Tutorial number read by a -check_tutorialno line; a later callfunc line with a fourth
        /// field containing check_tutorialno runs only if this tutorial is already completed.
        /// </summary>
        private TutorialNo _checkTutorialNo = TutorialNo.None;  //시나리오의 진행상황을 알려주기 위해 존재
        /// <summary>
        /// Raised by -waitcombatresult and lowered again when the battle is not won; outside code
        /// reads it through isWaitTutorialResult.
        /// </summary>
        private bool _isWaitTutorialResult = false; //튜토리얼 도쥼 전투종료를 체크
        /// <summary>
        /// True while a script coroutine is running; RunTutorialSceneCoroutine raises it on start
        /// and lowers it when its loop exits.
        /// </summary>
        private bool _isRunTutorial = false;    //전체 튜토리얼이 끈났는 지 체크

        /// <summary>
        /// Target tile for move guidance, -1 meaning none. SetMoveTarget and
        /// SetMoveTargetHealPotion set it with _tutorialTargetCreature, and ShowTutorialFinger,
        /// ShowSelectTileMark and ShowFingerToHealPotion read it later, so a move target must be
        /// set first.
        /// </summary>
        private int _tutorialTargetTile = -1;    //foucs, exclamation, finger를 보여주는 위치 타일인덱스
        private CreatureActivation _tutorialTargetCreature = null;    //foucs, exclamation을 보여주는 대상 크리쳐
        /// <summary>
        /// Set by ShowTutorialArrowToPortrait together with _tutorialTargetSprite and
        /// _targetPortraitPos.
        /// </summary>
        private InGamePortrait _tutorialTargetPortrait = null;  //화살표가 가르킬 초상화
        private UISprite _tutorialTargetSprite = null;
        private Vector3 _targetPortraitPos = Vector3.zero;  //화살표가 가르킬 초상화의 위치
        /// <summary>
        /// Extra delay in seconds after a -waitfortutorialstate: afteruseskill wait is satisfied;
        /// stored by AfterTutorialUseSkill.
        /// </summary>
        private float _skillRunWaitTime = 0f;   //스킬실행 직후 딜레이
        /// <summary>
        /// Raised by ShowImagePrefab; -waitforcloseimage polls it, and only the isShowImage setter
        /// lowers it.
        /// </summary>
        private bool _isShowImage = false;
        /// <summary>
        /// Raised by WaitScreenTouch and lowered by TouchCheck on the first detected press.
        /// </summary>
        private bool _isScreenTouch = false; // 스크린 터치 기능

        /// <summary>
        /// Guards Initialize so the UI prefab and the call tables are built only once per instance.
        /// </summary>
        private bool _isInitialize = false; //매니저 초기화 확인 작업
        /// <summary>
        /// Step chosen by CheckRunTutorial just before it starts the TutorialContinue script;
        /// ContinueTutorial reads it to choose which tab the arrow points at.
        /// </summary>
        private TutorialNo _continueTutorial = TutorialNo.None; //튜토리얼 동선 확인

        /// <summary>
        /// Real control hidden under the overlay button; RunOriginalBtnFunc fires its onClick list
        /// once and then clears this reference.
        /// </summary>
        private UIButton _originalButton = null;    //원래 버튼

        /// <summary>
        /// RegionSimpleInfo of the chosen list entry, stored only when the list helper receives a
        /// true fourth parameter.
        /// </summary>
        private RegionSimpleInfo _tutorialRegion = null; //튜토리라스세이지에서 사용하는 info

        public TutorialNo currentTutorialNo
        {
            get { return _currentTutorialNo; }
            set { _currentTutorialNo = value; }
        }

        public bool isOpenGambleDirection
        {
            get { return _isOpenGambleDirection; }
            set { _isOpenGambleDirection = value; }
        }

        public TutorialState tutorialState
        {
            get { return _tutorialState; }
            set { _tutorialState = value; }
        }

        public TutorialMoveState tutorialMoveState
        {
            get { return _tutorialMoveState; }
            set { _tutorialMoveState = value; }
        }

        public bool isWaitTutorialResult
        {
            get { return _isWaitTutorialResult; }
            set { _isWaitTutorialResult = value; }
        }

        public bool isRunTutorial
        {
            get { return _isRunTutorial; }
            set { _isRunTutorial = value; }
        }

        public bool isShowMoveableMark
        {
            get { return _isShowMoveableMark; }
            set { _isShowMoveableMark = value; }
        }

        public int tutorialTargetTile
        {
            get { return _tutorialTargetTile; }
            set { _tutorialTargetTile = value; }
        }

        public CreatureActivation tutorialTargetCreature
        {
            get { return _tutorialTargetCreature; }
            set { _tutorialTargetCreature = value; }
        }

        public InGamePortrait tutorialTargetPortrait
        {
            get { return _tutorialTargetPortrait; }
            set { _tutorialTargetPortrait = value; }
        }

        public Vector3 targetPortraitPos
        {
            get { return _targetPortraitPos; }
        }

        public UISprite tutorialTargetSprite
        {
            get { return _tutorialTargetSprite; }
            set { _tutorialTargetSprite = value; }
        }

        public bool isShowImage
        {
            get { return _isShowImage; }
            set { _isShowImage = value; }
        }

        public TutorialArrowAlpha tutorialArrowAlpha
        {
            get { return _tutorialArrowAlpha; }
        }

        public TutorialFingerAnimation tutorialFingerAnimation
        {
            get { return _tutorialFingerAnimation; }
        }

        public bool isOpenDirection
        {
            get { return _isOpenDirection; }
            set { _isOpenDirection = value; }
        }

        /// <summary>
        /// True once RevengeBigboss is completed, the last step of the MainUIView chain in
        /// CheckRunTutorial before the PvP steps.
        /// </summary>
        public bool isCompleteLastTutorial
        {
            get { return GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.RevengeBigboss); }
        }

        /// <summary>
        /// Builds the tutorial with in-game helpers when the scene being entered is Tutorial, and
        /// with menu helpers when it is Contents; in any other scene nothing is built until
        /// Initialize is called directly.
        /// </summary>
        void Awake()
        {
            if (SceneChanger.nextScene == SceneList.Tutorial)
            {
                Initialize(true);
            }
            else if (SceneChanger.nextScene == SceneList.Contents)
            {
                Initialize(false);
            }
        }

        /// <summary>
        /// Clears every slot of both call tables and the script lines and drops the UI references,
        /// then calls the base OnDestroy.
        /// </summary>
        void OnDestroy()
        {
            if (_funcNoParamsDelegates != null)
            {
                for (int i = 0; i < _funcNoParamsDelegates.Length; ++i)
                {
                    _funcNoParamsDelegates[i] = null;
                }
            }

            if (_funcParamsDelegates != null)
            {
                for (int i = 0; i < _funcParamsDelegates.Length; ++i)
                {
                    _funcParamsDelegates[i] = null;
                }
            }

            if (_allLineTxt != null)
            {
                _allLineTxt.Clear();
            }

            _tutorialUI = null;
            _tutorialButton = null;
            _backCollider = null;
            _tutorialHelpText = null;
            _tutorialHelpTextLabel = null;
            _tutorialHelpTextBg = null;
            _tutorialTargetCreature = null;

            base.OnDestroy();
        }

        /// <summary>
        /// Runs once per instance. The tables must exist before any Register call writes into them,
        /// and the common functions go in before the mode-specific ones. Because of the early
        /// return, one instance holds either the in-game or the menu helpers, never both.
        /// </summary>
        public void Initialize(bool isInGame)
        {
            if (_isInitialize)
                return;

            if (_isInitialize)
                return;

            // The tables are sized by the Count of each enum, so every registered function
            // type must have a value below Count.
            if (_funcNoParamsDelegates == null)
                _funcNoParamsDelegates = new funcNoParamsDelegate[(int)NoParamsFuncType.Count];

            if (_funcParamsDelegates == null)
                _funcParamsDelegates = new funcParamsDelegate[(int)ParamsFuncType.Count];

            RegisterCommonFunc();

            if (isInGame)
                RegisterInGameCallFuncs();
            else
                RegisterContentsCallFuncs();

            // Instantiates the overlay under the scene object named UI Root and finds its parts by
            // fixed child names; the prefab must contain Arrow, Finger, Button, BackCollider and
            // TutorialHelpText with its two named children.
            _tutorialUI = ResourceLoader.CreatePrefab("SystemPrefab/", "TutorialUI", GameObject.Find("UI Root").transform);
            Transform TutorialArrow = _tutorialUI.transform.FindChild("Arrow");

            _tutorialArrow = TutorialArrow.gameObject;
            _tutorialArrowAlpha = TutorialArrow.GetComponent<TutorialArrowAlpha>();
            _tutorialArrowTweenPos = TutorialArrow.GetComponent<TweenPosition>();
            _tutorialArrowLocalSize = TutorialArrow.GetComponent<UISprite>().localSize;

            _tutorialFinger = _tutorialUI.transform.FindChild("Finger").gameObject;
            // The finger animation component is added at run time rather than read from the
            // prefab.
            _tutorialFingerAnimation = _tutorialFinger.AddComponent<TutorialFingerAnimation>();
            _tutorialFingerLocalSize = _tutorialFinger.GetComponent<UISprite>().localSize;

            _tutorialButton = _tutorialUI.transform.FindChild("Button").GetComponent<UIButton>();
            _backCollider   = _tutorialUI.transform.FindChild("BackCollider").gameObject;

            _tutorialHelpText = _tutorialUI.transform.FindChild("TutorialHelpText").gameObject;
            _tutorialHelpTextLabel = _tutorialHelpText.transform.FindChild("01_HelpTextLabel").GetComponent<UILabel>();
            _tutorialHelpTextBg = _tutorialHelpText.transform.FindChild("02_HelpTextBg").GetComponent<UISprite>();

            _isInitialize = true;
        }

        /// <summary>
        /// Starts the script found at TextData/fileName after setting the back collider. The line
        /// counter and the line list are shared with any coroutine already running;
        /// ParseNextSceneName relies on this, because the old coroutine ends right after its call
        /// returns.
        /// </summary>
        public void RunTutorial(string fileName, bool isEnableBackCollider = true)
        {
            SetActiveBackCollider(isEnableBackCollider);

            _curLineNum = -1;
            _allLineTxt = null;
            string path = Util.StringFormat("TextData/", fileName);
            _allLineTxt = ReadLineTXT.LoadTxt(path);
            StartCoroutine(RunTutorialSceneCoroutine());
        }

        /// <summary>
        /// Main interpreter loop. Each pass reads one line and acts on at most one tag of the
        /// lowercase chain, yielding only on wait tags, so a run of non-waiting lines executes
        /// within one frame. Example: '-callfunc: hidearrow' runs HideArrow at once, while
        /// '-waitsec: 2' suspends the loop two seconds before the next line is read.
        /// </summary>
        IEnumerator RunTutorialSceneCoroutine()
        {
            _isRunTutorial = true;

            // One cached 0.1 second wait, reused by every polling loop below.
            WaitForSeconds wfs0_1 = new WaitForSeconds(0.1f);

            while (true)
            {
                _curLineNum++;

                // Ends the script after the last line; an empty file ends it on the first pass.
                if (_curLineNum == _allLineTxt.Count)
                    break;

                // The trimmed copy is used only to skip blank or whitespace-only lines; parsing
                // works on the untrimmed line.
                string trimLine = _allLineTxt[_curLineNum].Trim();

                if (string.IsNullOrEmpty(trimLine))
                    continue;

                // Original line with its case kept, needed by the dialog and next-scene checks
                // below.
                string upperLine = _allLineTxt[_curLineNum];

                if (upperLine.Contains(_comment))
                    continue;

                // The next-scene command is checked before the lowercase copy is made so the file
                // name keeps its case. When it succeeds, this coroutine ends and the new file runs in
                // a coroutine that RunTutorial has just started.
                if (upperLine.Contains(_nextSceneNameTag))
                {
                    if (ParseNextSceneName(upperLine))
                        yield break;
                }
                else if (upperLine.Contains(_openDialogTag))
                {
                    // A dialog line then passes through the lowercase chain below without effect,
                    // since it holds no other tag.
                    ParseOpenDialog(upperLine);
                }

                // Lowercased so tags and enum names in the remaining commands match in any case;
                // string parameters such as localization keys and prefab paths therefore reach the
                // called functions in lowercase.
                string line = upperLine.ToLower().Trim();

                if (line.Contains(_checkTutorialNoTag))//튜토리얼이 수행했는 지 여부를 체크
                {
                    ParseCheckTutorialNo(line);
                }
                else if (line.Contains(_callFuncTag))
                {
                    ParseFunctionTag(line);
                }
                else if (line.Contains(_waitForSecTag))
                {
                    float waitSec = ParseWaitSecTag(line);

                    // A zero or negative result skips the wait.
                    if (waitSec > 0)
                        yield return new WaitForSeconds(waitSec);
                }
                else if (line.Contains(_waitForCloseDialogSecTag))
                {
                    // Polls the dialog popup every 0.1 seconds until it reports closed, such as
                    // one opened by an earlier -opendialog line.
                    while (MonoSingleton<DialogPopup>.instance.isOpen)
                    {
                        yield return wfs0_1;
                    }
                }
                else if (line.Contains(_waitForTutorialState))
                {
                    // Takes the text after the first colon and picks the first TutorialState from
                    // Move upward whose lowercase name it contains. Example:
                    // '-waitfortutorialstate: afteruseskill' targets AfterUseSkill. With no match
                    // the target stays None, and the loop then waits until the state is reset to
                    // None.
                    string[] splitStr = line.Trim().Split(':');

                    TutorialState targetState = TutorialState.None;

                    for (TutorialState state = TutorialState.Move; state < TutorialState.Count; ++state)
                    {
                        if (splitStr[1].Contains(state.ToString().ToLower()))
                        {
                            targetState = state;
                            break;
                        }
                    }

                    while (_tutorialState != targetState)
                    {
                        yield return wfs0_1;
                    }

                    // After a skill the next line runs only _skillRunWaitTime seconds after the
                    // state change.
                    if (targetState == TutorialState.AfterUseSkill)
                    {
                        yield return new WaitForSeconds(_skillRunWaitTime);
                    }
                }
                else if (line.Contains(_waitForTutorialMoveState))
                {
                    // Same matching as the state wait, over TutorialMoveState from FirstMove
                    // upward, with no extra delay.
                    string[] splitStr = line.Trim().Split(':');

                    TutorialMoveState targetMoveState = TutorialMoveState.None;

                    for (TutorialMoveState state = TutorialMoveState.FirstMove; state < TutorialMoveState.Count; ++state)
                    {
                        if (splitStr[1].Contains(state.ToString().ToLower()))
                        {
                            targetMoveState = state;
                            break;
                        }
                    }

                    while (_tutorialMoveState != targetMoveState)
                    {
                        yield return wfs0_1;
                    }
                }
                else if (line.Contains(_waitCombatResultTag))
                {
                    // Marks that a tutorial battle result is awaited, then polls the shared combat
                    // state until it reaches Result.
                    _isWaitTutorialResult = true;

                    while (GameHandler.gameData.combatState != CombatState.Result)
                    {
                        yield return wfs0_1;
                    }

                    // Any outcome other than Victory lowers the flag and leaves the loop, ending
                    // the script at this line; after a win the flag stays raised for outside code.
                    if (GameHandler.gameData.resultState != ResultState.Victory)
                    {
                        isWaitTutorialResult = false;
                        break;
                    }
                }
                else if (line.Contains(_waitforclosetutorialbtn))
                {
                    // Released when CloseTutorialButton or ForceCloseTutorialButton lowers the
                    // flag, for example after the player taps the overlay button.
                    while (_isOpenTutorialButton)
                    {
                        yield return wfs0_1;
                    }
                }
                else if (line.Contains(_waitforclosegambleTag))
                {
                    // Released only when outside code lowers isOpenGambleDirection;
                    // SetGambleDirection raises it.
                    while (_isOpenGambleDirection)
                    {
                        yield return wfs0_1;
                    }
                }
                else if (line.Contains(_waitforcloseImage))
                {
                    while (_isShowImage)
                    {
                        yield return wfs0_1;
                    }
                }
                else if (line.Contains(_waitforScreenTouch))
                {
                    //스크린을 클릭하면 넘어갈때까지 대기!
                    while (_isScreenTouch)
                    {
                        yield return wfs0_1;
                    }
                }
                else if (line.Contains(_waitforcloseDirection))
                {
                    while (_isOpenDirection)
                    {
                        yield return wfs0_1;
                    }
                }
                else if (line.Contains(_waitforBossAppearTag))
                {
                    // Polls the direction object until it reports the boss entrance complete.
                    while (!GameHandler.direction.isCompleteBossApeear)
                    {
                        yield return wfs0_1;
                    }
                }
            }

            // Cleared only when the loop exits, but not after a next-scene command, whose new
            // coroutine owns the flag. A coroutine stopped from outside leaves the
            // tutorial marked as running.
            _isRunTutorial = false;
        }

        /// <summary>
        /// Opens the dialog named after the first colon, keeping its case because this runs before
        /// the line is lowercased. Example: '-opendialog: Stage01' loads dialog data Stage01 and
        /// opens the box. A line without a colon does nothing.
        /// </summary>
        void ParseOpenDialog(string line)
        {
            string[] splitStr = line.Trim().Split(':');

            if (splitStr.Length > 1)
            {
                MonoSingleton<DialogPopup>.instance.LoadDialogData(splitStr[1].Trim());
                MonoSingleton<DialogPopup>.instance.OpenDialogBox(false);
            }
        }

        /// <summary>
        /// Reads seconds after the first colon with the invariant culture, so the decimal mark is
        /// always a dot. Example: '-waitsec: 1.5' gives 1.5, and '-waitsec: 1,000' gives 1000
        /// because thousands separators are allowed. Missing or unparsable values give 0, and the
        /// caller then skips the wait.
        /// </summary>
        float ParseWaitSecTag(string line)
        {
            string[] splitStr = line.Trim().Split(':');
            float retValue = 0.0f;

            if (splitStr.Length > 1)
            {
                float.TryParse(splitStr[1], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out retValue);
            }

            return retValue;
        }

        /// <summary>
        /// Stores the tutorial named after the colon in _checkTutorialNo. Example:
        /// '-check_tutorialno: tutorialno_combatbigboss' splits into tutorialno and combatbigboss,
        /// and GetParameterValue returns TutorialNo.CombatBigboss. A line without a colon keeps the
        /// previous value.
        /// </summary>
        void ParseCheckTutorialNo(string line)
        {
            string[] splitStr = line.Trim().Split(':');

            if (splitStr.Length == 1)
            {
                return;
            }

            string[] valueFieldStr = splitStr[1].Trim().Split('_');
            _checkTutorialNo = (TutorialNo)GetParameterValue(valueFieldStr);
        }

        /// <summary>
        /// Dispatches on the count of colon-separated fields: two call a no-parameter function,
        /// three a parameter function, four add a condition field, and five or more fall back to
        /// the no-parameter lookup on the second field. Example: '-callfunc: setarrowtotabbtn:
        /// int_31, float_35' gives three fields. Parameters therefore cannot contain colons.
        /// </summary>
        void ParseFunctionTag(string line)
        {
            string[] splitStr = line.Split(':');

            if (splitStr.Length == 1)
            {
                return;
            }

            if (splitStr.Length == 3)
            {
                SubParseParamFunc(splitStr[1].Trim(), splitStr[2].Trim(), null);
            }
            else if (splitStr.Length == 4)
            {
                SubParseParamFunc(splitStr[1].Trim(), splitStr[2].Trim(), splitStr[3].Trim());
            }
            else
            {
                SubParseNoParamFunc(splitStr[1]);
            }
        }

        /// <summary>
        /// Calls every no-parameter function whose lowercase enum name occurs anywhere in the text,
        /// without stopping at the first match, so one line would trigger several functions if one
        /// name contained another. The slot must be registered for the current mode.
        /// </summary>
        void SubParseNoParamFunc(string funcName)
        {
            for (NoParamsFuncType funcType = NoParamsFuncType.CloseTutorialHelpText; funcType < NoParamsFuncType.Count; ++funcType)
            {
                if (funcName.Contains(funcType.ToString().ToLower()))
                {
                    _funcNoParamsDelegates[(int)funcType]();
                }
            }
        }

        /// <summary>
        /// Finds the parameter function whose lowercase name equals funcName exactly, converts each
        /// comma-separated parameter with GetParameterValue in order and calls it. Without a
        /// condition field the call is unconditional; with one, it happens only when the field
        /// contains check_tutorialno and _checkTutorialNo is completed, otherwise the line does
        /// nothing. Example: 'int_31, float_35' becomes { 31, 35f }.
        /// </summary>
        void SubParseParamFunc(string funcName, string paramterText, string checkText)//checkText
        {
            string[] parameterTexts = paramterText.Trim().Split(',');

            for (ParamsFuncType paramFuncType = ParamsFuncType.ChargingEnergy; paramFuncType < ParamsFuncType.Count; ++paramFuncType)
            {
                if (funcName.Equals(paramFuncType.ToString().ToLower()))
                {
                    object[] parameters = new object[parameterTexts.Length];

                    for (int i = 0; i < parameterTexts.Length; ++i)
                    {
                        string parameterText = parameterTexts[i];
                        string[] valueFieldStr = parameterText.Trim().Split('_');
                        parameters[i] = GetParameterValue(valueFieldStr);
                    }

                    if (checkText == null)
                    {
                        _funcParamsDelegates[(int)paramFuncType](parameters);
                    }
                    else if (checkText.Contains("check_tutorialno") &&
                                    GSingleton<StorageScenario>.instance.IsCompletedTutorial(_checkTutorialNo))
                    {
                        _funcParamsDelegates[(int)paramFuncType](parameters);
                    }
                }
            }
        }

        /// <summary>
        /// Starts the named script when text follows the colon and returns true so the caller ends
        /// its own coroutine; the name keeps its case because this runs on the unlowered line.
        /// Example: '-nextscenename: TutorialPart2' loads TextData/TutorialPart2 with the back
        /// collider switched off.
        /// </summary>
        bool ParseNextSceneName(string line)
        {
            string[] splitStr = line.Trim().Split(':');

            if (!String.IsNullOrEmpty(splitStr[1]))
            {
                // This restarts the line counter and replaces the loaded lines before the current
                // coroutine ends. The old coroutine then leaves the running flag to the new one.
                RunTutorial(splitStr[1].Trim(), false);

                return true;
            }

            return false;
        }

        /*
        * 0호줄(tag), 1째줄(type), 2째줄(value)
        * ex) 
        * -callfunc: closetutorialhelptext
        * -callfunc: showimageprefab: ghost
        * -callfunc: showimageprefab: ghost, int_1
        */
        Type GetParameterType(string[] strValues)
        {
            // Maps the prefix before the underscore to a Type: float gives float, and anything
            // else, int included, gives int.
            Type retType = typeof(int);

            if (strValues[0].Equals("int"))
            {
                retType = typeof(int);
            }
            else if (strValues[0].Equals("float"))
            {
                retType = typeof(float);
            }

            return retType;
        }

        /// <summary>
        /// Converts one parameter split on underscores: the prefix picks the type and the second
        /// piece is the value, so values cannot contain underscores and text after a second one is
        /// dropped. Prefixes are tested with Contains in this order, and the first branch whose
        /// word occurs wins. Example: int_3 gives 3, float_0.5 gives 0.5f, bool_true gives true. An
        /// unknown prefix or an unmatched enum name returns null.
        /// </summary>
        object GetParameterValue(string[] strValues)
        {
            object retValue = null;

            if (strValues[0].Contains("int"))
            {
                // Convert.ToInt32 on a string uses the current culture and throws on non-numeric
                // text, while the float branch falls back to 0.
                retValue = Convert.ToInt32(strValues[1]);
            }
            else if (strValues[0].Contains("float"))
            {
                float convertValue = 0f;
                float.TryParse(strValues[1], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out convertValue);
                retValue = convertValue;
            }
            else if (strValues[0].Contains("string"))
            {
                retValue = strValues[1];
            }
            else if (strValues[0].Contains("bool"))
            {
                // Convert.ToBoolean accepts true or false in any case and throws on other text.
                retValue = Convert.ToBoolean(strValues[1]);
            }
            else if (strValues[0].Contains(_tutorialStateTypeTag))
            {
                // Picks the first member from Move upward whose lowercase name occurs in the
                // value, so a shorter name earlier in the enum wins over a longer one that
                // contains it.
                for (TutorialState animTextType = TutorialState.Move; animTextType < TutorialState.Count; ++animTextType)
                {
                    if (strValues[1].Contains(animTextType.ToString().ToLower()))
                    {
                        retValue = animTextType;
                        break;
                    }
                }
            }
            else if (strValues[0].Contains(_animTextTypeTag))
            {
                for (AnimTextType animTextType = AnimTextType.StartGame; animTextType < AnimTextType.Count; ++animTextType)
                {
                    if (strValues[1].Contains(animTextType.ToString().ToLower()))
                    {
                        retValue = animTextType;
                        break;
                    }
                }
            }
            else if (strValues[0].Contains(_combatStateTypeTag))
            {
                for (CombatState combatState = CombatState.None; combatState < CombatState.Count; ++combatState)
                {
                    if (strValues[1].Contains(combatState.ToString().ToLower()))
                    {
                        retValue = combatState;
                        break;
                    }
                }
            }
            else if (strValues[0].Contains(_scenarioEnumTag))
            {
                for (ScenarioNo scenarioNo = ScenarioNo.Count; scenarioNo < ScenarioNo.Count; ++scenarioNo)
                {
                    if (strValues[1].Contains(scenarioNo.ToString().ToLower()))
                    {
                        retValue = scenarioNo;
                        break;
                    }
                }
            }
            else if (strValues[0].Contains(_tutorialNoEnumTag))
            {
                // Unlike the other enum branches this one needs an exact lowercase match, and only
                // members from CombatBigboss upward are considered.
                for (TutorialNo tutorialNo = TutorialNo.CombatBigboss; tutorialNo < TutorialNo.Count; ++tutorialNo)
                {
                    if (strValues[1].Equals(tutorialNo.ToString().ToLower()))
                    {
                        retValue = tutorialNo;
                        break;
                    }
                }
            }
            else if (strValues[0].Contains(_animTextTypeEnum))
            {
                for (AnimTextType animTextType = AnimTextType.StartGame; animTextType < AnimTextType.Count; ++animTextType)
                {
                    if (strValues[1].Contains(animTextType.ToString().ToLower()))
                    {
                        retValue = animTextType;
                        break;
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Reports whether a UI screen still has an unfinished tutorial, without starting one. For
        /// MainUIView only FirstContents is checked, while CheckRunTutorial also walks the
        /// continuation chain; for FriendListViewer the answer depends on the tutorial tied to the
        /// current dungeon, a case CheckRunTutorial does not have.
        /// </summary>
        public bool IsHaveTutorial(TutorialUINo tutorialUINo)
        {
            switch (tutorialUINo)
            {
                case TutorialUINo.MainUIView:
                    {
                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstContents))
                        {
                            return true;
                        }
                    }
                    break;

                case TutorialUINo.CreatureContentsView:
                    {
                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstCpGamble))
                        {
                            return true;
                        }

                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstGemGamble))
                        {
                            return true;
                        }
                        //갬블 다이렉트 튜토리얼 체크
                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstCreatureDeck))
                        {
                            return true;
                        }
                    }
                    break;

                case TutorialUINo.RegionListViewer:
                    {
                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstCpGamble))
                        {
                            return true;
                        }

                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstGemGamble))
                        {
                            return true;
                        }
                    }
                    break;

                case TutorialUINo.ShopMainView:
                    {
                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstCpGamble))
                        {
                            return true;
                        }

                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstGemGamble))
                        {
                            return true;
                        }
                    }
                    break;
                case TutorialUINo.FriendListViewer:
                    {
                        // TableDungeon maps the current dungeon to its tutorial; None falls
                        // through to false, and any other value gives true until that tutorial is
                        // completed.
                        TutorialNo gameTutorial = TableDungeon.GetGameTutorialNo(GSingleton<StorageDungeon>.instance.currentDungeonNo);

                        if (gameTutorial != TutorialNo.None)
                        {
                            if (GSingleton<StorageScenario>.instance.IsCompletedTutorial(gameTutorial))
                            {
                                return false;
                            }

                            return true;
                        }
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Starts the first pending script for the given UI and returns true, or returns false when
        /// nothing is pending. Within each case the checks run top to bottom and the first unmet
        /// step wins, so their order sets the tutorial sequence. When the inspector test selector
        /// matches, saved progress is ignored.
        /// </summary>
        public bool CheckRunTutorial(TutorialUINo tutorialUINo)
        {
            //임시_다이렉트 테스트 실행
            if (_testTutorialUINo != TutorialUINo.None && _testTutorialUINo == tutorialUINo)
                return CheckRunTutorialTest();

            switch (tutorialUINo)
            {
                case TutorialUINo.MainUIView:
                    {
                        // A player who has not finished FirstContents gets the opening script
                        // before any other check.
                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstContents))
                        {
                            RunTutorial("TutorialContentsBegin", true);
                            return true;
                        }
                        else
                        {
                            // 일차 종료 후 재진입 다이렉트
                            int tutorialNo = -1;

                            //크리쳐 덱 편성, 하급젬 겜블 쯤에서 끊어진거!
                            for (int i = 3; i <= 5; i++)
                            {
                                // Checks the TutorialNo values numbered 3 through 5 in order and
                                // keeps the first incomplete one. Example: with 3 done and 4 not,
                                // _continueTutorial becomes (TutorialNo)4 and the TutorialContinue
                                // script runs.
                                if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial((TutorialNo)i))
                                {
                                    tutorialNo = i;
                                    break;
                                }
                            }

                            if (tutorialNo != -1)
                            {
                                _continueTutorial = (TutorialNo)tutorialNo;
                                RunTutorial("TutorialContinue", true);

                                return true;
                            }

                            // The first dungeon entry is offered only after FirstCreatureDeck is
                            // done; the script variant depends on whether the player is on the
                            // main view or another view.
                            if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstEnterDungeon) && GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstCreatureDeck))
                            {
                                if (ContentsViewBase.currentView.viewNo == ViewNo.MainUIView)
                                    RunTutorial("TutorialFirstEnterDungeon", true);
                                else
                                    RunTutorial("TutorialFirstEnterDungeon02", true);

                                return true;
                            }

                            if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CombatShowElemental))
                            {
                                RunTutorial("TutorialDungeonContinue01", true);

                                return true;
                            }

                            // Most of the following steps also require the step before them,
                            // forming the chain CombatShowElemental, CreatureLevelUp,
                            // CreatureEvolve, EnterDungeon, then CombatUseSkill,
                            // CreatureReinforce, CreatureSkillLevelUp, CombatAuto, CreatureMix,
                            // RevengeBigboss. Steps that use TutorialContinue store the step in
                            // _continueTutorial first.
                            if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CreatureLevelUp) && GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CombatShowElemental))
                            {
                                RunTutorial("TutorialContentsCreatureLevelUp01", true);

                                return true;
                            }

                            if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CreatureEvolve) && GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CreatureLevelUp))
                            {
                                _continueTutorial = TutorialNo.CreatureEvolve;
                                RunTutorial("TutorialContinue", true);

                                return true;
                            }

                            if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.EnterDungeon) && GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CreatureEvolve))
                            {
                                RunTutorial("TutorialSecondEnterDungeon", true);

                                return true;
                            }

                            if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CombatUseSkill))
                            {
                                RunTutorial("TutorialDungeonContinue02", true);

                                return true;
                            }

                            if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CreatureReinforce) && GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CombatUseSkill))
                            {
                                RunTutorial("TutorialContentsCreatureReinforce", true);

                                return true;
                            }

                            if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CreatureSkillLevelUp) && GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CreatureReinforce))
                            {
                                _continueTutorial = TutorialNo.CreatureSkillLevelUp;
                                RunTutorial("TutorialContinue", true);

                                return true;
                            }

                            if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CombatAuto) && GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CreatureSkillLevelUp))
                            {
                                RunTutorial("TutorialThirdEnterDungeon", true);

                                return true;
                            }

                            if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CreatureMix) && GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CombatAuto))
                            {
                                RunTutorial("TutorialContentsCreatureMix", true);

                                return true;
                            }

                            if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.RevengeBigboss) && GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CreatureMix))
                            {
                                RunTutorial("TutorialFourthEnterDungeon", true);

                                return true;
                            }

                            // PvP
                            if (GSingleton<StorageUser>.instance.rank >= 10 && !GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstPvP))
                            {
                                // The PvP script is offered once the user rank is at least 10 and
                                // FirstPvP is incomplete; at rank 9 the check falls through to
                                // FirstPvPEnd, which still needs FirstPvP completed.
                                RunTutorial("TutorialFirstPvP", true);

                                return true;
                            }

                            if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstPvPEnd) && GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstPvP))
                            {
                                RunTutorial("TutorialFirstPvPEnd", true);

                                return true;
                            }
                        }
                    }
                    break;

                case TutorialUINo.CreatureContentsView:
                    {
                        // Either gamble step being incomplete starts the same script.
                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstCpGamble))
                        {
                            RunTutorial("TutorialFirstGambleByCreature", true);
                            return true;
                        }

                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstGemGamble))
                        {
                            RunTutorial("TutorialFirstGambleByCreature", true);
                            return true;
                        }
                        //갬블 다이렉트 튜토리얼 체크
                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstCreatureDeck))
                        {
                            RunTutorial("TutorialFirstCreatureDeck", true);
                            return true;
                        }

                        // Reached only after both gamble steps and the deck step are done;
                        // level-up, evolution and skill-level-up each require an earlier step, as
                        // in the MainUIView chain.
                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CreatureLevelUp) && GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CombatShowElemental))
                        {
                            RunTutorial("TutorialContentsCreatureLevelUp02", true);

                            return true;
                        }

                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CreatureEvolve) && GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CreatureLevelUp))
                        {
                            RunTutorial("TutorialContentsCreatureEvolution", true);

                            return true;
                        }

                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CreatureSkillLevelUp) && GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.CreatureReinforce))
                        {
                            RunTutorial("TutorialContentsSkillLevelUp", true);

                            return true;
                        }
                    }
                    break;

                case TutorialUINo.RegionListViewer:
                    {
                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstCpGamble))
                        {
                            RunTutorial("TutorialFirstGambleByDungeon", true);
                            return true;
                        }

                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstGemGamble))
                        {
                            RunTutorial("TutorialFirstGambleByDungeon", true);
                            return true;
                        }

                    }
                    break;

                case TutorialUINo.ShopMainView:
                    {
                        // The shop runs a separate script for each gamble step, unlike the
                        // creature and region screens, which share one script for both.
                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstCpGamble))
                        {
                            RunTutorial("TutorialFirstGambleCp", true);
                            return true;
                        }

                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstGemGamble))
                        {
                            RunTutorial("TutorialFirstGambleGem", true);
                            return true;
                        }
                    }
                    break;
                default:
                    break;
            }

            return false;
        }

        //임시_다이렉션 확인 완료
        bool CheckRunTutorialTest()
        {
            // Runs the script for _testTutorialUINo with no progress checks and reports true even
            // for screens without a case here, so CheckRunTutorial returns true whenever the test
            // selector matches.
            switch (_testTutorialUINo)
            {
                case TutorialUINo.MainUIView:
                    {
                        RunTutorial("TutorialContentsBegin", true);
                    }
                    break;
                case TutorialUINo.CreatureContentsView:
                    {
                        if (_testTutorialNo == TutorialNo.FirstCreatureDeck)
                        {
                            RunTutorial("TutorialFirstCreatureDeck", true);
                        }
                        else
                        {
                            RunTutorial("TutorialFirstGambleByCreature", true);
                        }

                    }
                    break;

                case TutorialUINo.RegionListViewer:
                    {
                        RunTutorial("TutorialFirstGambleByDungeon", true);
                    }
                    break;

                case TutorialUINo.ShopMainView:
                    {
                        if (_testTutorialNo == TutorialNo.FirstGemGamble)
                        {
                            RunTutorial("TutorialFirstGambleGem", true);
                        }
                        else
                        {
                            RunTutorial("TutorialFirstGambleCp", true);
                        }
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Called when a skill is used during the tutorial: hides the arrow, stores the delay used
        /// after the -waitfortutorialstate wait, and sets the state that wait polls for.
        /// </summary>
        public void AfterTutorialUseSkill(float waitTime)
        {
            HideTutorialArrow();
            _skillRunWaitTime = waitTime;
            _tutorialState = TutorialState.AfterUseSkill;
        }

        /// <summary>
        /// Returns both progress markers to None, which is also what a -waitfortutorialstate line
        /// with an unmatched name waits for.
        /// </summary>
        public void ReseTutorialState()
        {
            _tutorialState = TutorialState.None;
            _tutorialMoveState = TutorialMoveState.None;
        }

        /// <summary>
        /// Tutorial Arrow를 숨김 Active,DefaultSclace, alpha = 0;
        /// </summary>
        public void HideDirect()
        {
            _tutorialArrowAlpha.HideDirect();
        }

        /// <summary>
        /// Tutorial Arrow를 갑니다.
        /// </summary>
        public void ShowTutorialArrow(Vector3 arrowPos, float gapY, bool isShowDirect)
        {
            // Offsets the target left by half the arrow width and up by half its height plus gapY,
            // then tweens it 5 units upward from there. Example: a 60 by 80 arrow aimed at (100,
            // 200) with gapY 10 sits at (70, 250) and tweens to (70, 255).
            arrowPos.x -= _tutorialArrowLocalSize.x * 0.5f;
            arrowPos.y += _tutorialArrowLocalSize.y * 0.5f;
            arrowPos.y += gapY;
            _tutorialArrowAlpha.transform.localPosition = arrowPos;

            Vector3 from = arrowPos;
            _tutorialArrowTweenPos.from = from;

            from.y += 5f;
            _tutorialArrowTweenPos.to = from;

            _tutorialArrowAlpha.ShowArrow(isShowDirect);
        }

        public void TutorialArrowRotation(Vector3 arrowRot)
        {
            _tutorialArrow.transform.localRotation = Quaternion.Euler(new Vector3(arrowRot.x, arrowRot.y, arrowRot.z));
        }

        public void MoveTutorialArrow(Vector3 arrowPos, float gapY)
        {
            // Same placement as ShowTutorialArrow without changing visibility, for retargeting an
            // arrow already shown.
            arrowPos.x -= _tutorialArrowLocalSize.x * 0.5f;
            arrowPos.y += _tutorialArrowLocalSize.y * 0.5f;
            arrowPos.y += gapY;
            _tutorialArrowAlpha.transform.localPosition = arrowPos;

            Vector3 from = arrowPos;
            _tutorialArrowTweenPos.from = from;

            from.y += 5f;
            _tutorialArrowTweenPos.to = from;
        }

        public void ShowTutorialArrowToPortrait(int formation, bool isShowDirect)
        {
            // Hides the finger, then aims above the skill portrait of the blue-team creature at
            // this formation index.
            _tutorialFinger.SetActive(false);

            _tutorialTargetPortrait = GameHandler.gameData.blueTeamCreatures[formation].GetCreatureskill().portrait;
            _tutorialTargetSprite = _tutorialTargetPortrait.GetComponent<UISprite>();

            _targetPortraitPos = _tutorialTargetPortrait.transform.localPosition;
            UISprite sprite = _tutorialTargetPortrait.GetComponent<UISprite>();

            // Puts the arrow base 10 units above the portrait's top edge, or 50 above its center
            // when it has no sprite. Example: a portrait at y -300 with height 120 gives -300 + 60
            // + 10 = -230 before ShowTutorialArrow adds its own offsets.
            if (sprite != null)
            {
                Vector2 localsize = sprite.localSize;
                _targetPortraitPos.y += localsize.y * 0.5f;
                _targetPortraitPos.y += 10f;
            }
            else
            {
                _targetPortraitPos.y += 50f;
            }

            ShowTutorialArrow(_targetPortraitPos, 0f, isShowDirect);
        }

        public void HideTutorialArrow()
        {
            _tutorialArrowAlpha.HideArrow();
        }

        public bool IsOpenTutorialArrow()
        {
            // Reports false before Initialize has built the arrow; otherwise the arrow's own
            // active flag, regardless of its parents.
            if (_tutorialArrow == null)
                return false;

            return _tutorialArrow.activeSelf;
        }

        public void HideTutorialFinger()
        {
            _tutorialFingerAnimation.StopHandAnimation();
        }

        void ShowTutorialFinger(int tileId)
        {
            // The finger runs from tileId toward the current _tutorialTargetTile, both points
            // lowered by 15; the start comes from GetTilePos and the end from the tile's
            // transform, and _tutorialTargetTile must already be set.
            Vector3 tilePos = GameHandler.gameData.GetTilePos(tileId);
            Vector3 fingerPos = tilePos;
            fingerPos.y -= 15f;

            Vector3 objectPos = GameHandler.gameData.GetTileInfo(_tutorialTargetTile).transform.position;
            objectPos.y -= 15f;

            _tutorialFingerAnimation.gameObject.SetActive(true);
            _tutorialFingerAnimation.StartFingerAnimation(tilePos, fingerPos, objectPos);
        }

        public void SetActiveBackCollider(bool isEnable)
        {
            //로드 시간차이때문에 한번 더 검증
            if (_backCollider == null)
                _backCollider = _tutorialUI.transform.FindChild("BackCollider").gameObject;

            // Needs _tutorialUI, so Initialize must have run; the lookup above only restores the
            // collider reference.
            _backCollider.SetActive(isEnable);
        }

        public void SetCompleteTutorial(TutorialNo tutorialNo)
        {
            // Wraps the number in a one-element array to reuse the script-facing CompleteTutorial.
            object[] parameters = new object[1];
            parameters[0] = tutorialNo;
            CompleteTutorial(parameters);
        }

        void WaitCompleteListViewerItemCreatedImple(params object[] parameters)
        {
            // Starts the wait; the caller has already stored the action to run afterwards in
            // _setArrowToListViewerDelegateFunc.
            StartCoroutine(WaitCompleteListViewerItemCreatedCoroutine(parameters));
        }

        IEnumerator WaitCompleteListViewerItemCreatedCoroutine(params object[] parameters)
        {
            // parameters[0] is the list view number; if no such view exists the coroutine ends and
            // the stored action stays pending. Otherwise it polls every 0.1 seconds until the view
            // reports its entries loaded.
            int viewerNo = (int)parameters[0];
            ListViewerBase listViewer = (ListViewerBase)ContentsViewBase.GetView((ViewNo)viewerNo);

            if (listViewer == null)
                yield break;

            while (!listViewer.isLoadComplete)
            {
                yield return new WaitForSeconds(0.1f);
            }

            // The action runs once with the same parameters and is then cleared, so a later
            // coroutine for the same view finds nothing to do.
            if (_setArrowToListViewerDelegateFunc != null)
            {
                _setArrowToListViewerDelegateFunc(parameters);
                _setArrowToListViewerDelegateFunc = null;
            }
        }

        /// <summary>
        /// Expects view number, entry index and gapY, plus an optional bool; for example 'int_5,
        /// int_2, float_20, bool_true' points at entry 2 of view 5 and keeps its RegionSimpleInfo.
        /// </summary>
        void SetArrowToListViewerImplementFunc(params object[] parameters)
        {
            SetActiveBackCollider(true);

            int viewerNo = (int)parameters[0];
            int index = (int)parameters[1];
            float gapY = (float)parameters[2];
            bool isRegionInfo = false;

            // The fourth parameter is optional; when true, the entry's RegionSimpleInfo is stored
            // in _tutorialRegion.
            if (4 <= parameters.Length)
            {
                isRegionInfo = (bool)parameters[3];
            }

            ListViewerBase listViewer = (ListViewerBase)ContentsViewBase.GetView((ViewNo)viewerNo);
            Transform root = null;
            Transform tempTrans = null;

            // Searches direct children only and stops at the first whose name contains
            // 999_SimpleInfoParent.
            for (int i = 0; i < listViewer.transform.childCount; ++i)
            {
                tempTrans = listViewer.transform.GetChild(i);

                if (tempTrans.name.Contains("999_SimpleInfoParent"))
                {
                    root = tempTrans;
                    break;
                }
            }

            // index counts children of that parent in hierarchy order.
            Transform child = root.GetChild(index);
            Vector3 finalPos = child.position;
            ShowTutorialArrow(finalPos, gapY, true);

            // Covers the entry with the overlay button and copies the entry's collider size so the
            // overlay catches taps over the same area; clearing the click list first leaves
            // exactly one forward to RunOriginalBtnFunc.
            _tutorialButton.transform.localPosition = child.position;
            BoxCollider targetBoxCollider = child.GetComponent<BoxCollider>();
            Vector3 boxColliderSize = targetBoxCollider.size;
            BoxCollider tutorialBtnBoxCollider = _tutorialButton.GetComponent<BoxCollider>();
            tutorialBtnBoxCollider.size = boxColliderSize;

            _originalButton = child.GetComponent<UIButton>();

            _tutorialButton.onClick.Clear();
            EventDelegate.Add(_tutorialButton.onClick, RunOriginalBtnFunc);

            if (isRegionInfo)
                _tutorialRegion = child.GetComponent<RegionSimpleInfo>();

            // Raising _isOpenTutorialButton makes a following -waitforclosetutorialbtn line wait
            // until the overlay is tapped or force-closed.
            _tutorialButton.gameObject.SetActive(true);
            _isOpenTutorialButton = true;
        }

        /// <summary>
        /// Same as SetArrowToListViewerImplementFunc, but the target is the select button that the
        /// entry's SupporterSimpleInfo returns, and the overlay forwards to that button.
        /// </summary>
        void SetArrowToFriendSeletButton(params object[] parameters)
        {
            SetActiveBackCollider(true);

            int viewerNo = (int)parameters[0];
            int index = (int)parameters[1];
            float gapY = (float)parameters[2];
            bool isRegionInfo = false;

            if (4 <= parameters.Length)
            {
                isRegionInfo = (bool)parameters[3];
            }

            ListViewerBase listViewer = (ListViewerBase)ContentsViewBase.GetView((ViewNo)viewerNo);
            Transform root = null;
            Transform tempTrans = null;

            for (int i = 0; i < listViewer.transform.childCount; ++i)
            {
                tempTrans = listViewer.transform.GetChild(i);

                if (tempTrans.name.Contains("999_SimpleInfoParent"))
                {
                    root = tempTrans;
                    break;
                }
            }

            Transform child = root.GetChild(index).GetComponent<SupporterSimpleInfo>().GetSelectButtonTransform();
            Vector3 finalPos = child.position;
            ShowTutorialArrow(finalPos, gapY, true);

            _tutorialButton.transform.localPosition = child.position;
            BoxCollider targetBoxCollider = child.GetComponent<BoxCollider>();
            Vector3 boxColliderSize = targetBoxCollider.size;
            BoxCollider tutorialBtnBoxCollider = _tutorialButton.GetComponent<BoxCollider>();
            tutorialBtnBoxCollider.size = boxColliderSize;

            _originalButton = child.GetComponent<UIButton>();

            _tutorialButton.onClick.Clear();
            EventDelegate.Add(_tutorialButton.onClick, RunOriginalBtnFunc);

            if (isRegionInfo)
                _tutorialRegion = child.GetComponent<RegionSimpleInfo>();

            _tutorialButton.gameObject.SetActive(true);
            _isOpenTutorialButton = true;
        }

        /// <summary>
        /// Functions registered in both modes.
        /// </summary>
        void RegisterCommonFunc()
        {
            RegisterNoParamFunc(CloseTutorialHelpText, NoParamsFuncType.CloseTutorialHelpText);
            RegisterNoParamFunc(HideArrow, NoParamsFuncType.HideArrow);
            RegisterParamFunc(ShowImagePrefab, ParamsFuncType.ShowImagePrefab);
            RegisterParamFunc(CompleteScenario, ParamsFuncType.CompleteScenario);
            RegisterParamFunc(CompleteTutorial, ParamsFuncType.CompleteTutorial);
            RegisterParamFunc(OpenTutorialHelpText, ParamsFuncType.OpenTutorialHelpText);
            RegisterParamFunc(ArrowChangeRotation, ParamsFuncType.ArrowChangeRotation);
        }

        public void CloseTutorialHelpText()
        {
            if (_tutorialHelpText != null)
                _tutorialHelpText.gameObject.SetActive(false);
        }

        void HideArrow()
        {
            HideTutorialArrow();
        }

        /// <summary>
        /// Creates the named effect prefab from EffectUI, attaches ShowImagePrefab and raises
        /// _isShowImage so a -waitforcloseimage line waits for it. The name arrives lowercased, for
        /// example ghost from string_ghost.
        /// </summary>
        void ShowImagePrefab(params object[] parameters)
        {
            string imageName = (string)parameters[0];
            GameObject retObj = ResourceLoader.CreatePrefab("EffectUI/", imageName);
            retObj.AddComponent<ShowImagePrefab>();
            _isShowImage = true;
        }

        void CompleteScenario(params object[] parameters)
        {
            // The first parameter is unboxed as int and cast to ScenarioNo.
            ScenarioNo scenarioNo = (ScenarioNo)(int)parameters[0];
            GSingleton<StorageScenario>.instance.CompleteScenario(scenarioNo);
        }

        /// <summary>
        /// Records the tutorial as completed in StorageScenario; the first parameter is unboxed as
        /// int before the cast.
        /// </summary>
        public void CompleteTutorial(params object[] parameters)
        {
            TutorialNo tutorialNo = (TutorialNo)(int)parameters[0];
            GSingleton<StorageScenario>.instance.CompleteTutorial(tutorialNo);
        }

        /// <summary>
        /// Parameters: localization key, background flag, x and y. Example: 'string_helpkey,
        /// bool_true, float_0, float_-120' shows the text with its background, keeps x and moves y
        /// to -120. Zero on an axis keeps the current value there, so this call cannot move the
        /// text to exactly 0.
        /// </summary>
        public void OpenTutorialHelpText(params object[] parameters)
        {
            string stringKey = (string)parameters[0];
            bool isMessageBg = (bool)parameters[1];
            float posX = (float)parameters[2];
            float posY = (float)parameters[3];

            // The key arrives lowercased from the script reader, so keys used here must be
            // lowercase.
            _tutorialHelpTextLabel.text = Localization.Get(stringKey);

            if (isMessageBg == true)
            {
                _tutorialHelpTextBg.enabled = true;
            }
            else
            {
                _tutorialHelpTextBg.enabled = false;
            }

            Vector3 pos = _tutorialHelpText.transform.localPosition;

            if (posX != 0f)
            {
                pos.x = posX;
            }

            if (posY != 0f)
            {
                pos.y = posY;
            }

            _tutorialHelpText.transform.localPosition = pos;
            _tutorialHelpText.SetActive(true);
        }

        /// <summary>
        /// Takes x, y and z in degrees as three float parameters and applies them as the arrow's
        /// local Euler rotation; ResetArrowRotation sets them back to zero.
        /// </summary>
        void ArrowChangeRotation(params object[] parameters)
        {
            float x = (float)parameters[0];
            float y = (float)parameters[1];
            float z = (float)parameters[2];

            Vector3 rot = new Vector3(x, y, z);

            TutorialArrowRotation(rot);
        }

        public RegionSimpleInfo tutorialRegion
        {
            get { return _tutorialRegion; }
        }

        /// <summary>
        /// Menu-mode functions; most point the arrow and the overlay button at a menu control.
        /// </summary>
        void RegisterContentsCallFuncs()
        {
            //no Params
            RegisterNoParamFunc(GoToMainMenu, NoParamsFuncType.GoToMainMenu);
            RegisterNoParamFunc(ForceCloseTutorialButton, NoParamsFuncType.ForceCloseTutorialButton);
            RegisterNoParamFunc(CheckWithDirection, NoParamsFuncType.CheckWithDirection);
            RegisterNoParamFunc(HideContentArrow, NoParamsFuncType.HideContentArrow);
            RegisterNoParamFunc(ContinueTutorial, NoParamsFuncType.ContinueTutorial);
            RegisterNoParamFunc(SetGambleDirection, NoParamsFuncType.SetGambleDirection);
            RegisterNoParamFunc(ClearTutorialGuildJoin, NoParamsFuncType.ClearTutorialGuildJoin);
            RegisterNoParamFunc(WaitScreenTouch, NoParamsFuncType.WaitScreenTouch);

            //Params
            RegisterParamFunc(SetArrowToTabBtn, ParamsFuncType.SetArrowToTabBtn);
            RegisterParamFunc(SetArrowToTopTabBtn, ParamsFuncType.SetArrowToTopTabBtn);
            RegisterParamFunc(SetArrowToViewButton, ParamsFuncType.SetArrowToViewButton);
            RegisterParamFunc(SetArrowToListViewer, ParamsFuncType.SetArrowToListViewer);
            RegisterParamFunc(SetArrowToFriendSeleteButton, ParamsFuncType.SetArrowToFriendSeleteButton);
            RegisterParamFunc(SetArrowToCreatureDeck, ParamsFuncType.SetArrowToCreatureDeck);
            RegisterParamFunc(SetArrowToCreaturePopupButton, ParamsFuncType.SetArrowToCreaturePopupButton);
            RegisterParamFunc(SetArrowToInventory, ParamsFuncType.SetArrowToInventory);
            RegisterParamFunc(SetArrowToMaterialCreatureInInventory, ParamsFuncType.SetArrowToMaterialCreatureInInventory);
            RegisterParamFunc(SetArrowToHeroCreatureInInventory, ParamsFuncType.SetArrowToHeroCreatureInInventory);
            RegisterParamFunc(SetArrowToCreatureInventoryByType, ParamsFuncType.SetArrowToCreatureInventoryByType);
            RegisterParamFunc(SetArrowToDungeonButton, ParamsFuncType.SetArrowToDungeonButton);
            RegisterParamFunc(SetArrowToEnterDungeon, ParamsFuncType.SetArrowToEnterDungeon);
            RegisterParamFunc(SetArrowToLevelUpAndEvolutionButton, ParamsFuncType.SetArrowToLevelUpAndEvolutionButton);
            RegisterParamFunc(SetArrowToSystemPopupButton, ParamsFuncType.SetArrowToSystemPopupButton);
            RegisterParamFunc(SetArrowToSkillLevelUpPopupDoneButton, ParamsFuncType.SetArrowToSkillLevelUpPopupDoneButton);
            RegisterParamFunc(ClosePopup, ParamsFuncType.ClosePopup);
            RegisterParamFunc(RunUIDirection, ParamsFuncType.RunUIDirection);
            RegisterParamFunc(SetArrowToPos, ParamsFuncType.SetArrowToPos);
            RegisterParamFunc(EnableBackCollider, ParamsFuncType.EnableBackCollider);
        }

        void GoToMainMenu()
        {
            ContentsViewBase.GetView(ViewNo.MainUIView).OpenView();
        }

        /// <summary>
        /// Unlike CloseTutorialButton it ignores the gamble flag and keeps the help text, so the
        /// overlay always comes down.
        /// </summary>
        public void ForceCloseTutorialButton()
        {
            _isOpenTutorialButton = false;
            HideTutorialArrow();
            _tutorialButton.gameObject.SetActive(false);
        }

        void CheckWithDirection()
        {
            MonoSingleton<UIPopupDirectionHandler>.instance.CheckWithDirection();
        }

        void HideContentArrow()
        {
            HideTutorialArrow();
        }

        void ContinueTutorial()
        {
            // Points at tab object 31 for either gamble step and tab object 21 for the deck,
            // evolve or skill-level-up step, each with a gap of 35; any other stored step shows
            // nothing. The int and float are boxed to match the casts in SetArrowToTabBtn.
            if (_continueTutorial == TutorialNo.FirstCpGamble || _continueTutorial == TutorialNo.FirstGemGamble)
            {
                SetArrowToTabBtn(31, 35f);
            }
            else if (_continueTutorial == TutorialNo.FirstCreatureDeck || _continueTutorial == TutorialNo.CreatureEvolve || _continueTutorial == TutorialNo.CreatureSkillLevelUp)
            {
                SetArrowToTabBtn(21, 35f);
            }
        }

        void SetGambleDirection()
        {
            _isOpenGambleDirection = true;
        }

        void ClearTutorialGuildJoin()
        {
            // Marks GuildJoin complete by passing the enum itself as the single parameter.
            CompleteTutorial(TutorialNo.GuildJoin);
        }

        /// <summary>
        /// Starts TouchCheck by name, which lets the coroutine stop itself with StopCoroutine using
        /// the same name.
        /// </summary>
        public void WaitScreenTouch()
        {
            _isScreenTouch = true;
            StartCoroutine("TouchCheck");
        }

        /// <summary>
        /// Parameters: tab object number and gapY. Switches on the back collider, shows the arrow
        /// over the tab, then lays the overlay button on the tab with the tab's collider size and
        /// forwards its click to the tab's own UIButton; the other SetArrowTo helpers follow the
        /// same sequence.
        /// </summary>
        void SetArrowToTabBtn(params object[] parameters)
        {
            SetActiveBackCollider(true);

            int tabViewNo = (int)parameters[0];
            float gapY = (float)parameters[1];

            // ContentsViewBase._tabView must exist and the object must carry a BoxCollider; only
            // its size is copied, not its center.
            Transform original = ContentsViewBase._tabView.GetUIGameObject(tabViewNo).transform;
            Vector3 finalPos = original.position;
            ShowTutorialArrow(finalPos, gapY, false);

            _tutorialButton.transform.position = original.position;
            BoxCollider targetBoxCollider = original.GetComponent<BoxCollider>();
            Vector3 boxColliderSize = targetBoxCollider.size;
            BoxCollider tutorialBtnBoxCollider = _tutorialButton.GetComponent<BoxCollider>();
            tutorialBtnBoxCollider.size = boxColliderSize;

            _originalButton = original.GetComponent<UIButton>();

            // The same overlay button is reused by every helper, so clearing first keeps a single
            // forward attached.
            _tutorialButton.onClick.Clear();
            EventDelegate.Add(_tutorialButton.onClick, RunOriginalBtnFunc);

            _tutorialButton.gameObject.SetActive(true);
            // From here a -waitforclosetutorialbtn line blocks until the overlay is tapped or
            // force-closed.
            _isOpenTutorialButton = true;
        }

        /// <summary>
        /// Same sequence for the contents frame tab button at the given index.
        /// </summary>
        void SetArrowToTopTabBtn(params object[] parameters)
        {
            SetActiveBackCollider(true);

            int index = (int)parameters[0];
            float gapY = (float)parameters[1];

            UIButton tabBtn = ContentsViewBase._contentsFrame.GetTabButtonByIndex(index);
            ShowTutorialArrow(tabBtn.transform.position, gapY, false);

            _tutorialButton.transform.localPosition = tabBtn.transform.position;
            BoxCollider targetBoxCollider = tabBtn.GetComponent<BoxCollider>();
            Vector3 boxColliderSize = targetBoxCollider.size;
            BoxCollider tutorialBtnBoxCollider = _tutorialButton.GetComponent<BoxCollider>();
            tutorialBtnBoxCollider.size = boxColliderSize;

            _originalButton = tabBtn.GetComponent<UIButton>();

            _tutorialButton.onClick.Clear();
            EventDelegate.Add(_tutorialButton.onClick, RunOriginalBtnFunc);

            _tutorialButton.gameObject.SetActive(true);
            _isOpenTutorialButton = true;
        }

        /// <summary>
        /// Parameters: view number, UI object number within that view, and gapY; the object must
        /// carry a BoxCollider and a UIButton.
        /// </summary>
        void SetArrowToViewButton(params object[] parameters)
        {
            SetActiveBackCollider(true);

            int viewNo = (int)parameters[0];
            int buttonType = (int)parameters[1];
            float gapY = (float)parameters[2];

            ContentsViewBase view = ContentsViewBase.GetView((ViewNo)viewNo);
            Transform id_Transform = view.GetUIGameObject(buttonType).transform;

            Vector3 finalPos = id_Transform.position;
            ShowTutorialArrow(finalPos, gapY, false);

            _tutorialButton.transform.position = id_Transform.position;
            BoxCollider targetBoxCollider = id_Transform.GetComponent<BoxCollider>();
            Vector3 boxColliderSize = targetBoxCollider.size;
            BoxCollider tutorialBtnBoxCollider = _tutorialButton.GetComponent<BoxCollider>();
            tutorialBtnBoxCollider.size = boxColliderSize;

            _originalButton = id_Transform.GetComponent<UIButton>();

            _tutorialButton.onClick.Clear();
            EventDelegate.Add(_tutorialButton.onClick, RunOriginalBtnFunc);

            _tutorialButton.gameObject.SetActive(true);
            _isOpenTutorialButton = true;
        }

        /// <summary>
        /// Defers the arrow until the list view finishes loading, because the target entry is found
        /// by index among its children.
        /// </summary>
        void SetArrowToListViewer(params object[] parameters)
        {
            _setArrowToListViewerDelegateFunc = SetArrowToListViewerImplementFunc;
            WaitCompleteListViewerItemCreatedImple(parameters);
        }

        /// <summary>
        /// Same deferral for the select button of a supporter entry.
        /// </summary>
        void SetArrowToFriendSeleteButton(params object[] parameters)
        {
            _setArrowToListViewerDelegateFunc = SetArrowToFriendSeletButton;
            WaitCompleteListViewerItemCreatedImple(parameters);
        }

        /// <summary>
        /// Parameters: gapY and an optional slot; without a slot the inventory's free portrait is
        /// used. Example: 'float_30, int_2' points at portrait 2, while 'float_30' points at the
        /// free portrait.
        /// </summary>
        void SetArrowToInventory(params object[] parameters)
        {
            SetActiveBackCollider(true);

            float gapY = (float)parameters[0];

            int pos = -1;

            if (1 < parameters.Length)
            {
                pos = (int)parameters[1];
            }

            // Uses the creature inventory attached to the current contents view.
            CreatureInventory inventory = (CreatureInventory)ContentsViewBase.GetAttachUI(AttachUINo.CreatureInventory);
            IconPortrait portrait = inventory.GetFreePortrait();

            if (pos != -1)
            {
                portrait = inventory.GetPortrait(pos);
            }

            Vector3 finalPos = portrait.transform.position;
            ShowTutorialArrow(finalPos, gapY, false);

            _tutorialButton.transform.localPosition = portrait.transform.position;
            BoxCollider targetBoxCollider = portrait.GetComponent<BoxCollider>();
            Vector3 boxColliderSize = targetBoxCollider.size;
            BoxCollider tutorialBtnBoxCollider = _tutorialButton.GetComponent<BoxCollider>();
            tutorialBtnBoxCollider.size = boxColliderSize;

            _originalButton = portrait.GetComponent<UIButton>();

            _tutorialButton.onClick.Clear();
            EventDelegate.Add(_tutorialButton.onClick, RunOriginalBtnFunc);

            _tutorialButton.gameObject.SetActive(true);
            _isOpenTutorialButton = true;
        }

        /// <summary>
        /// Parameters: gapY and the index passed to GetMaterialPortraitByIndex.
        /// </summary>
        void SetArrowToMaterialCreatureInInventory(params object[] parameters)
        {
            SetActiveBackCollider(true);

            float gapY = (float)parameters[0];
            int index = (int)parameters[1];

            CreatureInventory inventory = (CreatureInventory)ContentsViewBase.GetAttachUI(AttachUINo.CreatureInventory);
            IconPortrait portrait = inventory.GetMaterialPortraitByIndex(index);

            Vector3 finalPos = portrait.transform.position;
            ShowTutorialArrow(finalPos, gapY, false);

            _tutorialButton.transform.localPosition = portrait.transform.position;
            BoxCollider targetBoxCollider = portrait.GetComponent<BoxCollider>();
            Vector3 boxColliderSize = targetBoxCollider.size;
            BoxCollider tutorialBtnBoxCollider = _tutorialButton.GetComponent<BoxCollider>();
            tutorialBtnBoxCollider.size = boxColliderSize;

            _originalButton = portrait.GetComponent<UIButton>();

            _tutorialButton.onClick.Clear();
            EventDelegate.Add(_tutorialButton.onClick, RunOriginalBtnFunc);

            _tutorialButton.gameObject.SetActive(true);
            _isOpenTutorialButton = true;
        }

        /// <summary>
        /// Parameters: gapY, a selector from 1 to 5, and a position read only by selectors 3 and 4.
        /// 1 takes the free portrait, 2 the first portrait found for the listed table ids in array
        /// order, 3 a material portrait by index, 4 a portrait by position, 5 the max-reinforce
        /// portrait; other selectors leave no portrait.
        /// </summary>
        void SetArrowToCreatureInventoryByType(params object[] parameters)
        {
            SetActiveBackCollider(true);
            float gapY = (float)parameters[0];
            int type = (int)parameters[1];       // CreatureDeckStepPopup.CreatureUseType
            int position = (int)parameters[2];       // 포지션 = useType.ForMaterial일 때 

            CreatureInventory inventory = (CreatureInventory)ContentsViewBase.GetAttachUI(AttachUINo.CreatureInventory);
            IconPortrait portrait = null;

            if (type == 1)                       //리인포스
                portrait = inventory.GetFreePortrait();
            else if (type == 2)                //유닛
            {
                int[] heroGroup = { 110015001, 110015004, 110015007, 110015002, 110015005, 110015008 };

                for (int i = 0; i < heroGroup.Length; i++)
                {
                    portrait = inventory.GetPortraitByTableId(heroGroup[i]);
                    if (null != portrait)
                        break;
                }
            }
            else if (type == 3)         //재료
                portrait = inventory.GetMaterialPortraitByIndex(position);
            else if(type == 4)               //셀렉트 타입
                portrait = inventory.GetPortrait(position);
            else if (type == 5)      // 재료 - 돌격
                portrait = inventory.GetMaxReinforcePortrait();

            Vector3 finalPos = portrait.transform.position;
            ShowTutorialArrow(finalPos, gapY, false);

            _tutorialButton.transform.localPosition = portrait.transform.position;
            BoxCollider targetBoxCollider = portrait.GetComponent<BoxCollider>();
            Vector3 boxColliderSize = targetBoxCollider.size;
            BoxCollider tutorialBtnBoxCollider = _tutorialButton.GetComponent<BoxCollider>();
            tutorialBtnBoxCollider.size = boxColliderSize;

            _originalButton = portrait.GetComponent<UIButton>();

            _tutorialButton.onClick.Clear();
            EventDelegate.Add(_tutorialButton.onClick, RunOriginalBtnFunc);

            _tutorialButton.gameObject.SetActive(true);
            _isOpenTutorialButton = true;
        }

        /// <summary>
        /// Takes the first table id in the list for which the inventory holds a portrait, so the
        /// array order sets the priority.
        /// </summary>
        void SetArrowToHeroCreatureInInventory(params object[] parameters)
        {
            SetActiveBackCollider(true);

            float gapY = (float)parameters[0];

            CreatureInventory inventory = (CreatureInventory)ContentsViewBase.GetAttachUI(AttachUINo.CreatureInventory);

            IconPortrait portrait = null;

            //6종류의 영웅 중으로 찾아라!
            int[] heroGroup = { 110015001, 110015004, 110015007, 110015002, 110015005, 110015008 };

            for (int i = 0; i < heroGroup.Length; i++)
            {
                portrait = inventory.GetPortraitByTableId(heroGroup[i]);

                if (null != portrait)
                    break;
            }

            Vector3 finalPos = portrait.transform.position;
            ShowTutorialArrow(finalPos, gapY, false);

            _tutorialButton.transform.localPosition = portrait.transform.position;
            BoxCollider targetBoxCollider = portrait.GetComponent<BoxCollider>();
            Vector3 boxColliderSize = targetBoxCollider.size;
            BoxCollider tutorialBtnBoxCollider = _tutorialButton.GetComponent<BoxCollider>();
            tutorialBtnBoxCollider.size = boxColliderSize;

            _originalButton = portrait.GetComponent<UIButton>();

            _tutorialButton.onClick.Clear();
            EventDelegate.Add(_tutorialButton.onClick, RunOriginalBtnFunc);

            _tutorialButton.gameObject.SetActive(true);
            _isOpenTutorialButton = true;
        }

        /// <summary>
        /// Parameters: gapY and a dungeon kind matched by substring, checked as story, ruins, then
        /// advent. The arrow is shown directly here.
        /// </summary>
        void SetArrowToDungeonButton(params object[] parameters)
        {
            SetActiveBackCollider(true);

            float gapY = (float)parameters[0];
            string dungeonType = (string)parameters[1];

            MainUIView mainUIview = (MainUIView)ContentsViewBase.GetView(ViewNo.MainUIView);
            UIButton dungeonButton = null;

            if (dungeonType.Contains("story"))
            {
                dungeonButton = mainUIview.GetEnterStoryDungeonButton();
            }
            else if (dungeonType.Contains("ruins"))
            {
                dungeonButton = mainUIview.GetEnterRuinsDungeonButton();
            }
            else if (dungeonType.Contains("advent"))
            {
                dungeonButton = mainUIview.GetEnterAdventDungeonButton();
            }

            ShowTutorialArrow(dungeonButton.transform.position, gapY, true);

            _tutorialButton.transform.localPosition = dungeonButton.transform.position;
            BoxCollider targetBoxCollider = dungeonButton.GetComponent<BoxCollider>();
            Vector3 boxColliderSize = targetBoxCollider.size;
            BoxCollider tutorialBtnBoxCollider = _tutorialButton.GetComponent<BoxCollider>();
            tutorialBtnBoxCollider.size = boxColliderSize;

            _originalButton = dungeonButton.GetComponent<UIButton>();

            _tutorialButton.onClick.Clear();
            EventDelegate.Add(_tutorialButton.onClick, RunOriginalBtnFunc);

            _tutorialButton.gameObject.SetActive(true);
            _isOpenTutorialButton = true;
        }

        /// <summary>
        /// Points at the enter button of the supporter select view; only gapY is read.
        /// </summary>
        void SetArrowToEnterDungeon(params object[] parameters)
        {
            SetActiveBackCollider(true);

            float gapY = (float)parameters[0];

            SupporterSelectListViewer listViewer = (SupporterSelectListViewer)ContentsViewBase.GetView(ViewNo.SupporterSelectListViewer);
            UIButton dungeonButton = listViewer.GetEnterEnterDungeonButton();

            ShowTutorialArrow(dungeonButton.transform.position, gapY, true);

            _tutorialButton.transform.localPosition = dungeonButton.transform.position;
            BoxCollider targetBoxCollider = dungeonButton.GetComponent<BoxCollider>();
            Vector3 boxColliderSize = targetBoxCollider.size;
            BoxCollider tutorialBtnBoxCollider = _tutorialButton.GetComponent<BoxCollider>();
            tutorialBtnBoxCollider.size = boxColliderSize;

            _originalButton = dungeonButton.GetComponent<UIButton>();

            _tutorialButton.onClick.Clear();
            EventDelegate.Add(_tutorialButton.onClick, RunOriginalBtnFunc);

            _tutorialButton.gameObject.SetActive(true);
            _isOpenTutorialButton = true;
        }

        /// <summary>
        /// Parameters: gapY and a kind matched by substring in the order levelup, evolution,
        /// reinforce, mix; reinforce and mix use the same getter on different views. It also raises
        /// _isOpenDirection, so a -waitforclosedirection line waits until outside code lowers it.
        /// </summary>
        void SetArrowToLevelUpAndEvolutionButton(params object[] parameters)
        {
            SetActiveBackCollider(true);

            float gapY = (float)parameters[0];
            string arrowType = (string)parameters[1];

            UIButton equipListButton = null;

            if (arrowType.Contains("levelup"))
            {
                UpgradeView upgradeView = (UpgradeView)ContentsViewBase.GetView(ViewNo.Upgrade);
                equipListButton = upgradeView.GetLevelUpButton();
            }
            else if (arrowType.Contains("evolution"))
            {
                EvolutionView upgradeView = (EvolutionView)ContentsViewBase.GetView(ViewNo.Evolution);
                equipListButton = upgradeView.GetEvolutionButton();
            }
            else if (arrowType.Contains("reinforce"))
            {
                MixAndReinforceView upgradeView = (MixAndReinforceView)ContentsViewBase.GetView(ViewNo.Reinforce);
                equipListButton = upgradeView.GetReinforceButton();
            }
            else if (arrowType.Contains("mix"))
            {
                MixAndReinforceView upgradeView = (MixAndReinforceView)ContentsViewBase.GetView(ViewNo.Mix);
                equipListButton = upgradeView.GetReinforceButton();
            }

            ShowTutorialArrow(equipListButton.transform.position, gapY, false);

            _tutorialButton.transform.localPosition = equipListButton.transform.position;
            BoxCollider targetBoxCollider = equipListButton.GetComponent<BoxCollider>();
            Vector3 boxColliderSize = targetBoxCollider.size;
            BoxCollider tutorialBtnBoxCollider = _tutorialButton.GetComponent<BoxCollider>();
            tutorialBtnBoxCollider.size = boxColliderSize;

            _originalButton = equipListButton.GetComponent<UIButton>();

            _tutorialButton.onClick.Clear();
            EventDelegate.Add(_tutorialButton.onClick, RunOriginalBtnFunc);

            _tutorialButton.gameObject.SetActive(true);
            _isOpenTutorialButton = true;
            _isOpenDirection = true;
        }

        /// <summary>
        /// Points at the done button of the current popup, which must be a SystemPopup; without a
        /// done button only the back collider changes. The arrow's world position is then set to
        /// the bare button position.
        /// </summary>
        void SetArrowToSystemPopupButton(params object[] parameters)
        {
            SetActiveBackCollider(true);

            float gapY = (float)parameters[0];

            SystemPopup systemPopup = (SystemPopup)PopupBase.current;

            UIButton doneButton = systemPopup.GetDoneButton();

            if (null == doneButton)
                return;

            Vector3 finalPos = doneButton.transform.position;
            ShowTutorialArrow(finalPos, gapY, false);

            _tutorialArrowAlpha.transform.position = finalPos;

            _tutorialButton.transform.localPosition = doneButton.transform.position;
            BoxCollider targetBoxCollider = doneButton.GetComponent<BoxCollider>();
            Vector3 boxColliderSize = targetBoxCollider.size;
            BoxCollider tutorialBtnBoxCollider = _tutorialButton.GetComponent<BoxCollider>();
            tutorialBtnBoxCollider.size = boxColliderSize;

            _originalButton = doneButton;

            _tutorialButton.onClick.Clear();
            EventDelegate.Add(_tutorialButton.onClick, RunOriginalBtnFunc);

            _tutorialButton.gameObject.SetActive(true);
            _isOpenTutorialButton = true;
        }

        /// <summary>
        /// Same as the system popup case, for the current SkillLevelUpPopup.
        /// </summary>
        void SetArrowToSkillLevelUpPopupDoneButton(params object[] parameters)
        {
            SetActiveBackCollider(true);

            float gapY = (float)parameters[0];

            SkillLevelUpPopup popup = (SkillLevelUpPopup)PopupBase.current;

            UIButton doneButton = popup.GetDoneButton();

            if (null == doneButton)
                return;

            Vector3 finalPos = doneButton.transform.position;
            ShowTutorialArrow(finalPos, gapY, false);

            _tutorialArrowAlpha.transform.position = finalPos;

            _tutorialButton.transform.localPosition = doneButton.transform.position;
            BoxCollider targetBoxCollider = doneButton.GetComponent<BoxCollider>();
            Vector3 boxColliderSize = targetBoxCollider.size;
            BoxCollider tutorialBtnBoxCollider = _tutorialButton.GetComponent<BoxCollider>();
            tutorialBtnBoxCollider.size = boxColliderSize;

            _originalButton = doneButton;

            _tutorialButton.onClick.Clear();
            EventDelegate.Add(_tutorialButton.onClick, RunOriginalBtnFunc);

            _tutorialButton.gameObject.SetActive(true);
            _isOpenTutorialButton = true;
        }

        /// <summary>
        /// Parameters: deck slot index, cast to Formation, and gapY; the arrow's local position is
        /// then replaced by the portrait's world position.
        /// </summary>
        void SetArrowToCreatureDeck(params object[] parameters)
        {
            SetActiveBackCollider(true);

            int index = (int)parameters[0];
            float gapY = (float)parameters[1];

            CreatureDeck creatureDeckAttachUI = (CreatureDeck)ContentsViewBase.GetAttachUI(AttachUINo.CreatureDeck);
            AnimationPortrait portrait = creatureDeckAttachUI.GetPortraitAnimation((Formation)index);

            Vector3 finalPos = portrait.transform.position;
            ShowTutorialArrow(finalPos, gapY, false);

            _tutorialArrowAlpha.transform.localPosition = portrait.transform.position;
            _tutorialButton.transform.localPosition = portrait.transform.position;
            BoxCollider targetBoxCollider = portrait.GetComponent<BoxCollider>();
            Vector3 boxColliderSize = targetBoxCollider.size;
            BoxCollider tutorialBtnBoxCollider = _tutorialButton.GetComponent<BoxCollider>();
            tutorialBtnBoxCollider.size = boxColliderSize;

            _originalButton = portrait.GetComponent<UIButton>();

            _tutorialButton.onClick.Clear();
            EventDelegate.Add(_tutorialButton.onClick, RunOriginalBtnFunc);

            _tutorialButton.gameObject.SetActive(true);
            _isOpenTutorialButton = true;
        }

        /// <summary>
        /// Parameters: popup number, gapY and a button name passed to CreaturePopup.GetPopupButton;
        /// a missing button leaves only the back collider switched on.
        /// </summary>
        void SetArrowToCreaturePopupButton(params object[] parameters)
        {
            SetActiveBackCollider(true);

            int popupNo = (int)parameters[0];
            float gapY = (float)parameters[1];
            string type = (string)parameters[2];

            CreaturePopup creaturePopup = (CreaturePopup)PopupBase.GetPopup((PopupUINo)popupNo);
            UIButton doneButton = creaturePopup.GetPopupButton(type);

            if (null == doneButton)
                return;

            Vector3 finalPos = doneButton.transform.position;
            ShowTutorialArrow(finalPos, gapY, false);

            _tutorialArrowAlpha.transform.position = finalPos;

            _tutorialButton.transform.localPosition = doneButton.transform.position;
            BoxCollider targetBoxCollider = doneButton.GetComponent<BoxCollider>();
            Vector3 boxColliderSize = targetBoxCollider.size;
            BoxCollider tutorialBtnBoxCollider = _tutorialButton.GetComponent<BoxCollider>();
            tutorialBtnBoxCollider.size = boxColliderSize;

            _originalButton = doneButton;

            _tutorialButton.onClick.Clear();
            EventDelegate.Add(_tutorialButton.onClick, RunOriginalBtnFunc);

            _tutorialButton.gameObject.SetActive(true);
            _isOpenTutorialButton = true;
        }

        /// <summary>
        /// Overlay click handler: hides the overlay first, then runs the real button's onClick list
        /// once and forgets the button, so another tap only closes the overlay. While the gamble
        /// flag is raised the overlay stays up, but the forward still happens.
        /// </summary>
        void RunOriginalBtnFunc()
        {
            CloseTutorialButton();

            if (_originalButton != null)
            {
                EventDelegate.Execute(_originalButton.onClick);
                _originalButton = null;
            }
        }

        /// <summary>
        /// Also hides the help text, unlike ForceCloseTutorialButton.
        /// </summary>
        void CloseTutorialButton()
        {
            //갬블 다이렉트중이면 강제로 메뉴얼버튼을 비활성화 시키지 않는다
            if (_isOpenGambleDirection)
                return;

            // Lowering this flag releases a -waitforclosetutorialbtn wait.
            _isOpenTutorialButton = false;
            HideTutorialArrow();
            _tutorialButton.gameObject.SetActive(false);
            CloseTutorialHelpText();
        }

        /// <summary>
        /// Closes the popup with the given PopupUINo number.
        /// </summary>
        void ClosePopup(params object[] parameters)
        {
            int popupNo = (int)parameters[0];
            PopupBase popup = PopupBase.GetPopup((PopupUINo)popupNo);

            popup.ClosePopup();
        }

        /// <summary>
        /// Instantiates the prefab at the given path under the popup direction handler; the path
        /// arrives lowercased from the script.
        /// </summary>
        void RunUIDirection(params object[] parameters)
        {
            string path = (string)parameters[0];

            ResourceLoader.CreatePrefab(path, MonoSingleton<UIPopupDirectionHandler>.instance.transform);
        }

        /// <summary>
        /// Parameters: x, y and gapY in the arrow's parent space; neither the back collider nor the
        /// overlay button changes.
        /// </summary>
        void SetArrowToPos(params object[] parameters)
        {
            float posX = (float)parameters[0];
            float posY = (float)parameters[1];
            float gapY = (float)parameters[2];

            ShowTutorialArrow(new Vector3(posX, posY, 0f), gapY, false);
        }

        /// <summary>
        /// Lets a script toggle the full-screen blocker, for example with bool_false.
        /// </summary>
        void EnableBackCollider(params object[] parameters)
        {
            bool isEnable = (bool)parameters[0];

            SetActiveBackCollider(isEnable);
        }

        /// <summary>
        /// Checks every 0.1 seconds whether the primary mouse button is held, which Unity also
        /// reports for touches by default; once it is, lowers _isScreenTouch, releasing
        /// -waitforscreentouch, and stops itself.
        /// </summary>
        IEnumerator TouchCheck()
        {
            WaitForSeconds wfs0_1 = new WaitForSeconds(0.1f);

            while (_isScreenTouch)
            {
                if (Input.GetMouseButton(0))
                {
                    _isScreenTouch = false;
                    StopCoroutine("TouchCheck");
                }

                yield return wfs0_1;
            }
        }

        /// <summary>
        /// In-game functions that drive the tutorial battle.
        /// </summary>
        void RegisterInGameCallFuncs()
        {
            //no Params
            RegisterNoParamFunc(CreateDungeonObject, NoParamsFuncType.CreateDungeonObject);
            RegisterNoParamFunc(CreateNpcEnemy, NoParamsFuncType.CreateNpcEnemy);
            RegisterNoParamFunc(CreatePlayer, NoParamsFuncType.CreatePlayer);
            RegisterNoParamFunc(CreateFriend, NoParamsFuncType.CreateFriend);
            RegisterNoParamFunc(ApplyLeaderSkill, NoParamsFuncType.ApplyLeaderSkill);
            RegisterNoParamFunc(ChangeTurn, NoParamsFuncType.ChangeTurn);
            RegisterNoParamFunc(SetPlayerTurnEffect, NoParamsFuncType.SetPlayerTurnEffect);
            RegisterNoParamFunc(SetEnemyTurnEffect, NoParamsFuncType.SetEnemyTurnEffect);
            RegisterNoParamFunc(CombatStateNone, NoParamsFuncType.CombatStateNone);
            RegisterNoParamFunc(ReviveAllPlayerCreature, NoParamsFuncType.ReviveAllPlayerCreature);
            RegisterNoParamFunc(DestroyAllDeadPlayer, NoParamsFuncType.DestroyAllDeadPlayer);
            RegisterNoParamFunc(RunResult, NoParamsFuncType.RunResult);
            RegisterNoParamFunc(ChargingEnergyAllPlayer, NoParamsFuncType.ChargingEnergyAllPlayer);
            RegisterNoParamFunc(ShowMoveableMark, NoParamsFuncType.ShowMoveableMark);
            RegisterNoParamFunc(ShowSelectTileMark, NoParamsFuncType.ShowSelectTileMark);
            RegisterNoParamFunc(CheckDeadEnemyFreeCombat, NoParamsFuncType.CheckDeadEnemyFreeCombat);
            RegisterNoParamFunc(ResetArrowRotation, NoParamsFuncType.ResetArrowRotation);

            //Params
            RegisterParamFunc(ChargingEnergy, ParamsFuncType.ChargingEnergy);
            RegisterParamFunc(CreateInputPlayer, ParamsFuncType.CreateInputPlayer);
            RegisterParamFunc(CreateIntputListPlayers, ParamsFuncType.CreateIntputListPlayers);
            RegisterParamFunc(CreateInputDungeonObject, ParamsFuncType.CreateInputDungeonObject);
            RegisterParamFunc(OpenTalkBox, ParamsFuncType.OpenTalkBox);
            RegisterParamFunc(UseSkill, ParamsFuncType.UseSkill);
            RegisterParamFunc(UseSkillBySkillId, ParamsFuncType.UseSkillBySkillId);
            RegisterParamFunc(SetMoveTarget, ParamsFuncType.SetMoveTarget);
            RegisterParamFunc(SetMoveTargetHealPotion, ParamsFuncType.SetMoveTargetHealPotion);
            RegisterParamFunc(ShowArrowToHealPotion, ParamsFuncType.ShowArrowToHealPotion);
            RegisterParamFunc(ShowFingerToHealPotion, ParamsFuncType.ShowFingerToHealPotion);
            RegisterParamFunc(SetIndicateSkillBtn, ParamsFuncType.SetIndicateSkillBtn);
            RegisterParamFunc(SetTutorialState, ParamsFuncType.SetTutorialState);
            RegisterParamFunc(ShowAnimationText, ParamsFuncType.ShowAnimationText);
            RegisterParamFunc(ShowAllUI, ParamsFuncType.ShowAllUI);
            RegisterParamFunc(ChangeCombatState, ParamsFuncType.ChangeCombatState);
            RegisterParamFunc(PrintWarningMessage, ParamsFuncType.PrintWarningMessage);
            RegisterParamFunc(ShowAnimText, ParamsFuncType.ShowAnimText);
            RegisterParamFunc(DeadAllPlayerCreatureBySkill, ParamsFuncType.DeadAllPlayerCreatureBySkill);
            RegisterParamFunc(PreLoadCreature, ParamsFuncType.PreLoadCreature);
            RegisterParamFunc(SetArrowToInGame, ParamsFuncType.SetArrowToInGame);
            RegisterParamFunc(ShowAutoButton, ParamsFuncType.ShowAutoButton);
            RegisterParamFunc(RunResult, ParamsFuncType.RunResult);
            RegisterParamFunc(SetHP, ParamsFuncType.SetHP);
        }

        /// <summary>
        /// NoParams방식이고 실행할 함수가 있는 경우 선등록 하는 곳.
        /// </summary>
        public void RegisterNoParamFunc(funcNoParamsDelegate func, NoParamsFuncType funcType)
        {
            // The enum value is the slot index, so it must be below NoParamsFuncType.Count, the
            // table size; registering the same type again replaces the earlier function.
            _funcNoParamsDelegates[(int)funcType] = func;
        }

        /// <summary>
        /// ParamsFunc방식의 함수가 있을때 선등록 하는 곳.
        /// </summary>
        public void RegisterParamFunc(funcParamsDelegate func, ParamsFuncType funcType)
        {
            // Same rule for ParamsFuncType; RunResult lives in both tables, so a bare runresult
            // line and one with a parameter reach different overloads.
            _funcParamsDelegates[(int)funcType] = func;
        }

        void CreateDungeonObject()
        {
            GameHandler.dungon.CreateDungeonObject();
        }

        void CreateNpcEnemy()
        {
            GameHandler.creature.CreateNpcCreaturesInGame();
        }

        void CreatePlayer()
        {
            GameHandler.creature.CreatePlayerInGame();
        }

        void CreateFriend()
        {
            GameHandler.creature.CreateFreindCreature();
        }

        void ApplyLeaderSkill()
        {
            CreatureSkill.ApplyLeaderSkillAllCreature();
        }

        void ChangeTurn()
        {
            // Calls the combat hook directly, so it must be assigned first.
            _changeCombatStateFunc(CombatState.ChangeTurn);
        }

        void SetPlayerTurnEffect()
        {
            // Turn setup order: clear dungeon text, reset tile picking, clear combat data, switch
            // to the blue team, stop arrow animations for what is now the current team, then show
            // the turn text and team indicator.
            GameHandler.direction.DestroyDungeonTextRoot();
            _resetPickingDataFunc();
            CreatureActivation.ClearAllCreatureCombatData();
            GameHandler.gameData.currentTeam = TeamEnum.BlueTeam;
            CreatureAttackArrow.StopArrowAnimationCurrentTeam();
            GameHandler.direction.ShowAnimationText(AnimTextType.PlayerTurn);
            GameHandler.direction.ShowTeamIndicator();
        }

        void SetEnemyTurnEffect()
        {
            // Mirror of SetPlayerTurnEffect for the red team.
            GameHandler.direction.DestroyDungeonTextRoot();
            _resetPickingDataFunc();
            CreatureActivation.ClearAllCreatureCombatData();
            GameHandler.gameData.currentTeam = TeamEnum.RedTeam;
            CreatureAttackArrow.StopArrowAnimationCurrentTeam();
            GameHandler.direction.ShowAnimationText(AnimTextType.EnemyTurn);
            GameHandler.direction.ShowTeamIndicator();
        }

        void CombatStateNone()
        {
            _changeCombatStateFunc(CombatState.None);
        }

        void ReviveAllPlayerCreature()
        {
            _ReviveAllPlayerCreatureFunc();
        }

        void DestroyAllDeadPlayer()
        {
            // Nulls each blue-team entry and then empties the list, without checking each
            // creature's state; the creature objects themselves are not touched here.
            for (int i = 0; i < GameHandler.gameData.blueTeamCreatures.Count; ++i)
            {
                GameHandler.gameData.blueTeamCreatures[i] = null;
            }

            GameHandler.gameData.blueTeamCreatures.Clear();
        }

        void RunResult()
        {
            // Plays the outcome already stored in gameData.resultState; other states do nothing.
            switch (GameHandler.gameData.resultState)
            {
                case ResultState.Victory:
                    GameHandler.direction.ProduceWin();
                    break;

                case ResultState.Defeat:
                    // Defeat, draw and give-up productions are coroutines run on this object,
                    // while win and continue are direct calls.
                    StartCoroutine(GameHandler.direction.ProduceDefeatCoroutine());
                    break;

                case ResultState.Draw:
                    StartCoroutine(GameHandler.direction.ProduceDrawCoroutine());
                    break;

                case ResultState.Giveup:
                    StartCoroutine(GameHandler.direction.ProduceGiveupCoroutine());
                    break;

                case ResultState.Continue:
                    GameHandler.direction.ContinueGame();
                    break;
            }
        }

        void ChargingEnergyAllPlayer()
        {
            // Fills skill energy for every blue-team creature.
            for (int i = 0; i < GameHandler.gameData.blueTeamCreatures.Count; ++i)
            {
                GameHandler.gameData.blueTeamCreatures[i].GetCreatureskill().DirectChargeSkillEnergy(true);
            }
        }

        void ShowMoveableMark()
        {
            // Needs a target creature from SetMoveTarget or SetMoveTargetHealPotion; without one
            // nothing is shown and the flag keeps its value.
            if (_tutorialTargetCreature == null)
                return;

            TileHandler.ShowMovableMark(_tutorialTargetCreature, true);
            _isShowMoveableMark = true;
        }

        void ShowSelectTileMark()
        {
            // Marks _tutorialTargetTile, which SetMoveTarget or SetMoveTargetHealPotion must have
            // set.
            Tile tileInfo = GameHandler.gameData.GetTileInfo(_tutorialTargetTile);
            GameHandler.direction.ShowSelectedTileMark(tileInfo, true);
        }

        void CheckDeadEnemyFreeCombat()
        {
            if (_checkDeadEnemyFreeCombatFunc != null)
            {
                _checkDeadEnemyFreeCombatFunc();
            }
        }

        void ResetArrowRotation()
        {
            TutorialArrowRotation(Vector3.zero);
        }

        void ChargingEnergy(params object[] parameters)
        {
            // Parameters: team as int and creature index; any team value other than blue addresses
            // the red team.
            int nTeamType = (int)parameters[0];
            int index = (int)parameters[1];

            if (nTeamType == (int)TeamEnum.BlueTeam)
            {
                GameHandler.gameData.blueTeamCreatures[index].GetCreatureskill().DirectChargeSkillEnergy(true);
            }
            else
            {
                GameHandler.gameData.redTeamCreatures[index].GetCreatureskill().DirectChargeSkillEnergy(true);
            }
        }

        void CreateInputPlayer(params object[] parameters)
        {
            // Parameters: creature number, formation as int and skill level, all int parameters.
            int creatureNo = (int)parameters[0];
            Formation formation = (Formation)(int)parameters[1];
            int skillLevel = (int)parameters[2];

            GameHandler.creature.CreatePlayerByTutorial(creatureNo, formation, skillLevel);
        }

        void CreateIntputListPlayers(params object[] parameters)
        {
            // Every parameter is an int, kept in script order.
            List<int> orders = new List<int>();

            for (int i = 0; i < parameters.Length; ++i)
                orders.Add((int)parameters[i]);

            GameHandler.creature.CreatePlayerByTutorial(orders);
        }

        void CreateInputDungeonObject(params object[] parameters)
        {
            int tileId = (int)parameters[0];
            int objectNo = (int)parameters[1];

            // -1 asks for a random empty tile; if none is found either, nothing is placed.
            if (tileId == -1)
                tileId = GameHandler.dungon.GetRandomEmptyTile();

            if (tileId == -1)
                return;

            Tile tileInfo = GameHandler.gameData.GetTileInfo(tileId);
            Vector3 pos = tileInfo.transform.position;
            TileObject tileObject = tileInfo._tileObjectInfo;
            // The tile's own object slot receives the new object, parented under the dungeon
            // object root.
            tileObject.SetTileObject(tileId, objectNo, pos, GameHandler.dungon.dungeonObjectRoot);
        }

        void OpenTalkBox(params object[] parameters)
        {
            int nTeamType = (int)parameters[0];
            int formation = (int)parameters[1];
            string lineText = (string)parameters[2];

            if (nTeamType == (int)TeamEnum.BlueTeam)
            {
                // Skips indexes past the end of the team list: with three creatures, formation 3
                // gives 3 > 2 and returns.
                if (formation > GameHandler.gameData.blueTeamCreatures.Count - 1)
                {
                    return;
                }

                GameHandler.gameData.blueTeamCreatures[formation].OpenTalkBox(lineText);
            }
            else
            {
                if (formation > GameHandler.gameData.redTeamCreatures.Count - 1)
                {
                    return;
                }

                GameHandler.gameData.redTeamCreatures[formation].OpenTalkBox(lineText);
            }
        }

        void UseSkill(params object[] parameters)
        {
            // Closes the help text first; formation -1 means no skill. The blue team uses the
            // player user type and the red team the enemy AI type.
            CloseTutorialHelpText();
            int nTeamType = (int)parameters[0];
            int formation = (int)parameters[1];

            if (formation == -1 || formation >= GameHandler.gameData.blueTeamCreatures.Count)
                return;

            if (nTeamType == (int)TeamEnum.BlueTeam)
            {
                GameHandler.gameData.blueTeamCreatures[formation].GetCreatureskill().UseSkill(SkillUserType.Player);
            }
            else
            {
                GameHandler.gameData.redTeamCreatures[formation].GetCreatureskill().UseSkill(SkillUserType.EnemyAI);
            }
        }

        /// <summary>
        /// Like UseSkill but names the skill by id; parameters are team, formation and skill id.
        /// </summary>
        void UseSkillBySkillId(params object[] parameters)
        {
            CloseTutorialHelpText();
            int nTeamType = (int)parameters[0];
            int formation = (int)parameters[1];
            int skillId = (int)parameters[2];
            CreatureActivation creature = null;
            SkillUserType userType = SkillUserType.Player;

            if (nTeamType == (int)TeamEnum.BlueTeam)
            {
                creature = GameHandler.gameData.blueTeamCreatures[formation];
                userType = SkillUserType.Player;
            }
            else
            {
                creature = GameHandler.gameData.redTeamCreatures[formation];
                userType = SkillUserType.EnemyAI;
            }

            CreatureSkill creactureSkill = creature.GetCreatureskill();
            creactureSkill.UseSkillBySkillId(skillId, userType);
        }

        /// <summary>
        /// Parameters: team, creature index and target tile. Stores the tile and creature for later
        /// helpers, puts the arrow over the tile with no gap, runs the finger from the creature's
        /// first tile index to the target, and marks the creature's current tile; the tile is
        /// stored first because ShowTutorialFinger reads it.
        /// </summary>
        private void SetMoveTarget(params object[] parameters)
        {
            TeamEnum teamType = (TeamEnum)(int)parameters[0];
            int index = (int)parameters[1];
            int tileIndex = (int)parameters[2];

            _tutorialTargetTile = tileIndex;

            if (teamType == TeamEnum.BlueTeam)
            {
                _tutorialTargetCreature = GameHandler.gameData.blueTeamCreatures[index];
            }
            else
            {
                _tutorialTargetCreature = GameHandler.gameData.redTeamCreatures[index];
            }

            Tile tile = GameHandler.gameData.GetTileInfo(_tutorialTargetTile);
            Vector3 arrowPos = tile.transform.localPosition;
            ShowTutorialArrow(arrowPos, 0f, false);
            ShowTutorialFinger(_tutorialTargetCreature.tileIndexArray[0]);
            GameHandler.direction.ShowCurrentTileMark(_tutorialTargetCreature.tileIndexArray[0], true);
        }

        /// <summary>
        /// Same bookkeeping as SetMoveTarget with the heal potion tile as target, but only marks
        /// the creature's tile; ShowArrowToHealPotion and ShowFingerToHealPotion add the arrow and
        /// finger. The other callers in this file treat -1 from FindHealObjectTile as no potion
        /// tile, and it is stored as is here.
        /// </summary>
        void SetMoveTargetHealPotion(params object[] parameters)
        {
            TeamEnum teamType = (TeamEnum)(int)parameters[0];
            int index = (int)parameters[1];
            int tileIndex = TileHandler.FindHealObjectTile();

            _tutorialTargetTile = tileIndex;

            if (teamType == TeamEnum.BlueTeam)
            {
                _tutorialTargetCreature = GameHandler.gameData.blueTeamCreatures[index];
            }
            else
            {
                _tutorialTargetCreature = GameHandler.gameData.redTeamCreatures[index];
            }

            GameHandler.direction.ShowCurrentTileMark(_tutorialTargetCreature.tileIndexArray[0], true);
        }

        /// <summary>
        /// Shows the arrow 40 units above the heal potion tile, or nothing when no such tile is
        /// found.
        /// </summary>
        void ShowArrowToHealPotion(params object[] parameters)
        {
            TeamEnum teamType = (TeamEnum)(int)parameters[0];
            int index = (int)parameters[1];

            int healTileIndex = TileHandler.FindHealObjectTile();

            if (healTileIndex == -1)
            {
                return;
            }

            Tile tile = GameHandler.gameData.GetTileInfo(healTileIndex);
            Vector3 arrowPos = tile.transform.localPosition;
            ShowTutorialArrow(arrowPos, 40f, false);
        }

        /// <summary>
        /// Runs the finger from the creature's first tile to _tutorialTargetTile, so
        /// SetMoveTargetHealPotion should come first; it stops when no heal tile exists or the
        /// creature entry is null.
        /// </summary>
        void ShowFingerToHealPotion(params object[] parameters)
        {
            TeamEnum teamType = (TeamEnum)(int)parameters[0];
            int index = (int)parameters[1];

            CreatureActivation creature = null;
            if (teamType == TeamEnum.BlueTeam)
            {
                creature = GameHandler.gameData.blueTeamCreatures[index];
            }
            else
            {
                creature = GameHandler.gameData.redTeamCreatures[index];
            }

            int healTileIndex = TileHandler.FindHealObjectTile();

            if (healTileIndex == -1)
            {
                return;
            }

            Tile tile = GameHandler.gameData.GetTileInfo(_tutorialTargetTile);
            Vector3 arrowPos = tile.transform.localPosition;

            if (creature == null)
            {
                return;
            }

            ShowTutorialFinger(creature.tileIndexArray[0]);
        }

        /// <summary>
        /// Parameter: blue-team formation whose skill portrait gets the arrow.
        /// </summary>
        void SetIndicateSkillBtn(params object[] parameters)
        {
            int formation = (int)parameters[0];
            ShowTutorialArrowToPortrait(formation, false);
        }

        void SetTutorialState(params object[] parameters)
        {
            // Overrides the progress marker directly, so a later -waitfortutorialstate line for
            // the same state passes at once.
            TutorialState state = (TutorialState)(int)parameters[0];
            _tutorialState = state;
        }

        void ShowAnimationText(params object[] parameters)
        {
            GameHandler.direction.ShowAnimationText((AnimTextType)(int)parameters[0]);
        }

        void ShowAllUI(params object[] parameters)
        {
            // Shows or hides the top UI and the portraits together, passing 0.5 as the second
            // argument to both.
            bool isShow = (bool)parameters[0];

            GameHandler.gameMain.ShowTopUI(isShow, 0.5f);
            GameHandler.gameMain.ShowPortraits(isShow, 0.5f);
        }

        void ChangeCombatState(params object[] parameters)
        {
            // Skips the call when the combat hook is not assigned.
            CombatState state = (CombatState)(int)parameters[0];

            if (_changeCombatStateFunc != null)
            {
                _changeCombatStateFunc(state);
            }
        }

        /// <summary>
        /// Parameter: a localization key, lowercased by the script reader. Spawns the warning
        /// effect under the damage font root and, if it has a text_field_warning child, puts the
        /// localized message there in the game's default font.
        /// </summary>
        void PrintWarningMessage(params object[] parameters)
        {
            string stringKey = (string)parameters[0];
            string message = Localization.Get(stringKey);
            GameObject retObj = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath("ui_field_warning"), GameHandler.damage.fontRootDamage);

            Transform textRoot = retObj.transform.FindChild("text_field_warning");

            if (textRoot != null)
            {
                UILabel warningLabel = textRoot.GetComponent<UILabel>();
                warningLabel.text = message;
                warningLabel.bitmapFont = GameHandler.gameMain.defaultFont;
            }
        }

        /// <summary>
        /// Same effect as ShowAnimationText, registered under a separate name.
        /// </summary>
        void ShowAnimText(params object[] parameters)
        {
            AnimTextType type = (AnimTextType)(int)parameters[0];
            GameHandler.direction.ShowAnimationText(type);
        }

        /// <summary>
        /// Parameters: enemy formation index and skill id; the hits run in a coroutine so they are
        /// spread over time.
        /// </summary>
        void DeadAllPlayerCreatureBySkill(params object[] parameters)
        {
            int formation = (int)parameters[0];         //적 포메이션
            int skillId = (int)parameters[1];

            StartCoroutine(DeadAllPlayerCreatureCoroutine(formation, skillId));
        }

        IEnumerator DeadAllPlayerCreatureCoroutine(int formation, int skillId)
        {
            // Each blue creature loses its full max HP, takes the skill hit from the red creature
            // at this formation and shows a damage number ten times its max HP, with 0.15 seconds
            // between creatures. Example: three creatures with max HP 500 each show 5000 and
            // finish in about 0.45 seconds.
            CreatureActivation creature = GameHandler.gameData.redTeamCreatures[formation];
            CreatureActivation target = null;

            for (int i = 0; i < GameHandler.gameData.blueTeamCreatures.Count; ++i)
            {
                target = GameHandler.gameData.blueTeamCreatures[i];

                target.DecreaseHP(target.maxHP);

                target.UnderAttackBySkill(creature, skillId);

                GameHandler.damage.PrintSkillDamage(skillId, target.transform.position, target.maxHP * 10f, 0.75f);

                yield return new WaitForSeconds(0.15f);
            }
        }

        /// <summary>
        /// Each parameter is a creature number whose resource is loaded from its creature folder.
        /// </summary>
        void PreLoadCreature(params object[] parameters)
        {
            int no = -1;

            for (int i = 0; i < parameters.Length; ++i)
            {
                no = (int)parameters[i];
                string resourceName = TableCreature.GetResource(no);
                ResourceLoader.LoadResource(Path.GetCreatureFolder(resourceName), resourceName);
            }
        }

        /// <summary>
        /// Parameters: x, y and gapY. gapY is added here and again inside ShowTutorialArrow.
        /// Example: (0, 100) with gapY 20 and an 80-high arrow gives y = 100 + 20 + 40 + 20 = 180.
        /// </summary>
        void SetArrowToInGame(params object[] parameters)
        {
            float x = (float)parameters[0];
            float y = (float)parameters[1];
            float gapY = (float)parameters[2];

            Vector3 finalPos = new Vector3(x, y + gapY, 0f);
            ShowTutorialArrow(finalPos, gapY, false);
        }

        void ShowAutoButton(params object[] parameters)
        {
            bool isShow = (bool)parameters[0];

            GameHandler.gameMain.ShowAutoButton(isShow, 0.5f);
        }

        /// <summary>
        /// Parameter-driven variant: 0 win, 1 defeat, 2 draw, 3 give up, 5 continue; any other
        /// number, 4 included, does nothing.
        /// </summary>
        public void RunResult(params object[] parameters)
        {
            int state = (int)parameters[0];

            switch (state)
            {
                case 0:
                    GameHandler.direction.ProduceWin();
                    break;

                case 1:
                    StartCoroutine(GameHandler.direction.ProduceDefeatCoroutine());
                    break;

                case 2:
                    StartCoroutine(GameHandler.direction.ProduceDrawCoroutine());
                    break;

                case 3:
                    StartCoroutine(GameHandler.direction.ProduceGiveupCoroutine());
                    break;

                case 5:
                    GameHandler.direction.ContinueGame();
                    break;
            }
        }

        /// <summary>
        /// Parameters: team, index and a fraction; the creature loses that fraction of its current
        /// HP. Example: hp 200 with float_0.5 removes 100.
        /// </summary>
        void SetHP(params object[] parameters)
        {
            TeamEnum teamType = (TeamEnum)(int)parameters[0];
            int index = (int)parameters[1];
            float value = (float)parameters[2];
            CreatureActivation creature = null;

            if (teamType == TeamEnum.BlueTeam)
            {
                creature = GameHandler.gameData.blueTeamCreatures[index];
            }
            else
            {
                creature = GameHandler.gameData.redTeamCreatures[index];
            }

            // A null team entry is skipped.
            if (creature == null)
            {
                return;
            }

            creature.DecreaseHP(creature.hp * value);
        }
    }
}
