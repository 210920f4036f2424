/*
 * Stages the on-screen side of a turn-based tile battle: attack lunges, knockbacks, jumps,
 * creature appearance and death, skill cut-ins and effects, camera shake and critical zoom, turn
 * and result banners, and the move from one dungeon area to the next. Timing values live in child
 * components under a "DirectionValue" node. They are fetched lazily and exposed as read-only
 * properties, which other code uses to size its own waits. Most motion runs through iTween, whose
 * completion callbacks are private methods on this object looked up by name, so those method names
 * must match the strings passed in. Initialize runs from Start and must finish before the marks,
 * effect roots or random position tables are used; game state is read and written throughout
 * through GameHandler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	public class DirectionHandler : MonoBehaviour
	{		
#region ConstText
		/// <summary>
		/// Resource names of NGUI banner prefabs, resolved through Path.GetEffectNGUIPath in
		/// ShowAnimationText. Initialize also reuses _textBattleStart as the start-game banner in
		/// battle-field regions.
		/// </summary>
		private const string _textBattleStart = "ui_battle_start";
		private const string _textAnimClearDungeon = "ui_effect_clear";
		private const string _textAnimEnemyTurn = "ui_enemy_turn";
		private const string _textAnimPlayerTurn = "ui_player_turn";
		private const string _textAnimDefeat = "ui_effect_defeat_01";
		private const string _textAnimGiveUp = "ui_effect_defeat_02";
		private const string _textAnimBossAreaWarning = "ui_boss_warning";
		private const string _textAnimNextArea = "ui_area_count";		
		private const string _textAnimWinPvP = "ui_effect_victory";
		private const string _textAnimLosePvP = "ui_effect_defeat";
		private const string _textAnimDrawPvP = "ui_effect_draw";
#endregion
#region Delegate
		/// <summary>
		/// Called at the end of ProduceMoveArea, after the walls have moved back and the tile grid
		/// has been told to fade in; when it is null that step is skipped.
		/// </summary>
		public OnCompleteMoveArea _onCompleteMoveAreaFunc;
		/// <summary>
		/// Fired by OnCompleteProduceBigBossAppear when the ValueTo timer started in
		/// ProduceBigbossAppear reaches the end of the last scale step.
		/// </summary>
		public OnCompleteBigBossApeear _onCompleteBigBossApeear;
		/// <summary>
		/// Invoked as the last step of the continue sequence when player-AI mode is on, so the AI
		/// can take the first restored turn.
		/// </summary>
		public OnAIMoveCoroutine _aiProcessDelegate;
#endregion
		/// <summary>
		/// Filled in Initialize with eleven evenly spaced offsets from -200 to 200 in steps of 40.
		/// The two index lists hold independent shuffles of its indices, so the wide random effects
		/// pair every x value with some y value and use no value twice on either axis.
		/// </summary>
		private List<float> _posArray = new List<float>();
		private List<int> _xPosArrayIndexes = new List<int>();
		private List<int> _yPosArrayIndexes = new List<int>();
		
		/// <summary>
		/// A second pair of coordinate tables, built in Initialize: x runs from -20 to 160 in steps
		/// of 20 (10 values), and y runs from -160 to 110 in steps of 30 (10 values, because the
		/// next step, 140, is past the 120 limit). Each table gets its own shuffled index list.
		/// </summary>
		private List<float> _forestXPosArray = new List<float>();
		private List<float> _forestYPosArray = new List<float>();
		private List<int> _forestXPosArrayIndexes = new List<int>();
		private List<int> _forestYPosArrayIndexes = new List<int>();

		private List<int> _vectorIndexes = new List<int>();
		
		private GameObject _turnIndicator = null;

		/// <summary>
		/// Parent for drop stones and creature-appear effects. DestroyDropObjects clears its
		/// children.
		/// </summary>
		private Transform _dropObjectRoot = null;
		private Transform _nguiPrefabRoot = null;
		/// <summary>
		/// Parent for banners, talk boxes and turn indicators. DestroyDungeonTextRoot and
		/// HideDungeonTextRoot act on its children. The NoDestroy root holds the field-skill
		/// warning, which is created once and then replayed.
		/// </summary>
		private Transform _dungeonProcessTextRoot = null;		
		private Transform _dungeonProcessTextRootNoDestroy = null;		
		/// <summary>
		/// Parent of the skill cut-in panels built in OpenSkillCutIn; each panel is destroyed when
		/// its own timer ends.
		/// </summary>
		private Transform _skillCutInRoot = null;
		/// <summary>
		/// Range and target marks go under _skillMarkRoot by default. Charged-skill marks go under
		/// the charging root and are tracked on the creature's skill, not in _skillRangeList.
		/// </summary>
		private Transform _skillMarkRoot;
		private Transform _skillMarkRootcharging;
		/// <summary>
		/// Skill effects are spawned under this root, and DestroySkillEffect removes every child.
		/// </summary>
		private Transform _skillEffectRoot = null;	
		/// <summary>
		/// SetEffectParentByTeam parents effects here by team side, which lets
		/// DestroyEffectByCreatureTurn clear one side's effects without touching the other's.
		/// </summary>
		private Transform _blueEffectRoot = null;
		private Transform _redEffectRoot = null;
		
		/// <summary>
		/// Only marks created with the default root are added here. HideAllSkillRangeMark fades
		/// each one out and then empties the list.
		/// </summary>
		public List<SkillRangeMark> _skillRangeList = new List<SkillRangeMark>();
		
		/// <summary>
		/// Background objects whose names contain "scroll", collected recursively by
		/// FindScrollGameObject. Their tweens are resumed while the party moves to the next area
		/// and paused again afterwards.
		/// </summary>
		public List<GameObject> _mapScrollObjects = new List<GameObject>();
		
		private AudioSource _audioSource = null;
		public AudioClip _creatureDropSound = null;
		
		/// <summary>
		/// Side wall objects found by name in FindScrollGameObject. ProduceMoveArea tweens them out
		/// to x ±700 and back to ±300.
		/// </summary>
		private GameObject _mapWallLeftObject = null;
		private GameObject _mapWallRightObject = null;
		private GameObject _tileSpritesBaseRoot = null;
		private GameObject _tileSpriteslScrollRoot = null;
		/// <summary>
		/// Single instances created once in Initialize. They are moved, rescaled, shown and hidden
		/// as needed, never recreated.
		/// </summary>
		private GameObject _currentTileMark = null;
		private GameObject _selectedCreatureMark = null;
		
		// 필드 스킬 경고
		private Animator _fieldSkillWarningAnimator = null;
		/// <summary>
		/// Created on the first call to PrintFieldSkillWarning. Later calls restart the cached
		/// animator and only replace the label text.
		/// </summary>
		private UILabel _fieldSkillWarningLabel = null;
		
		// Direction 데이터 값 모음
		private DirectionObjectValue _directionObjectValue = null;
		/// <summary>
		/// These component caches start null and are filled on first access by the matching getter
		/// in the DirectionValueInterface region; OnDestroy sets them back to null.
		/// </summary>
		private DirectionTextValue _directionTextValue = null;
		private DirectionCameraValue _directionCameraValue = null;
		private DirectionCombatValue _directionCombatValue = null;
		private DirectionDieValue _directionDieValue = null;
		private DirectionDungeonValue _directionDungeonValue = null;
		private DirectionEffectValue _directionEffectValue = null;		
		private DirectionSkillValue _directionSkillValue = null;
		private DirectionUIValue _directionUIValue = null;
		
		/// <summary>
		/// Length of one full hop: the rise, a fixed 0.1 s pause and the fall. Set in Awake and
		/// reused as the wait per hop in several coroutines.
		/// </summary>
		private float _jumpUpDownTime = 0f;
		
		/// <summary>
		/// Replaced in Initialize according to the region type; ShowAnimationText shows it for
		/// AnimTextType.StartGame.
		/// </summary>
		private string _textAnimStartGame = "ui_game_start_01";

		/// <summary>
		/// Guard that lets ProduceBigbossAppear run its scale sequence only once. The public setter
		/// lets other code clear it so the sequence can run again.
		/// </summary>
		private bool _isCompleteBossApeear = false;		

		
		/// <summary>
		/// Set while a critical zoom is active, from CriticalDirectionZoomIn until
		/// CriticalDirectionZoomOut. While it is set, the end of a camera shake does not reset the
		/// camera position, so the zoomed framing is kept.
		/// </summary>
		private bool _isCriticalZoomIn = false;
		
		private Camera _mainCamera = null;
		private Camera _uiCamera = null;
		
		/// <summary>
		/// Orthographic sizes captured from both cameras in InitializeDirectionCamera. Zoom-in
		/// scales from these values, and both zoom-out completion and ResetCameraOrthoSize snap
		/// back to them.
		/// </summary>
		private float _mainCameraOrthoSize = 0f;
		private float _uiCameraOrthoSize = 0f;
		
		// 튜토리얼
		private GameObject _tutorialPoint = null;
		private GameObject _tutorialHand = null;		
		public GameObject tutorialPoint { get { return _tutorialPoint; } }
		public GameObject tutorialHand { get { return _tutorialHand; } }
		/// <summary>
		/// Returns the NGUI local size of the tutorial hand sprite; _tutorialHand must be assigned
		/// first.
		/// </summary>
		public Vector2 GetTutorialHandPixelSize()
		{
			UISprite uiSprite = _tutorialHand.GetComponent<UISprite>();
			return uiSprite.localSize;
		}
		/// <summary>
		/// Lowers pos by the sprite's pixelSize. Vector3 is a value type, so the caller's vector is
		/// not changed and the adjusted copy is returned.
		/// </summary>
		public Vector3 GetTutorialHandYPos(Vector3 pos)
		{
			UISprite uiSprite = _tutorialHand.GetComponent<UISprite>();
			pos.y -= uiSprite.pixelSize;
			return pos;
		}
		
		// 카메라
		public float mainCameraOrthoSize 	{ get { return _mainCameraOrthoSize; } }
		public float uiCameraOrthoSize 		{ get { return _uiCameraOrthoSize; } }		
		/// <summary>
		/// Every camera property reads through to the DirectionCameraValue component on each
		/// access, so a value edited on that component takes effect on the next read.
		/// </summary>
		public float cameraShakeForAttack 	{ get { return this.GetDirectionCameraValue()._cameraShakeForAttack; } }
		public float cameraShakeForCritical	{ get { return this.GetDirectionCameraValue()._cameraShakeForCritical; } }
		public float cameraShakeForRangeSkill	{ get { return this.GetDirectionCameraValue()._cameraShakeForRangeSkill; } }
		public float cameraShakeForBigBossAppear	{ get { return this.GetDirectionCameraValue()._cameraShakeForBigBossAppear; } }
		public float creatureShakeTime		{ get { return this.GetDirectionCameraValue()._creatureShakeTime; } }
		public float creatureShakeLength	{ get { return this.GetDirectionCameraValue()._creatureShakeLength; } }
		public float cameraZoomInTime		{ get { return this.GetDirectionCameraValue()._cameraZoomInTime; } }
		public float cameraOrthoSize		{ get { return this.GetDirectionCameraValue()._cameraOrthoSize; } }
		
		
		// 전투
		public float fingerDelay		{ get { return this.GetDirectionCombatValue()._fingerDelay; } }
		public float attackDistance		{ get { return this.GetDirectionCombatValue()._attackDistance; } }
		public float frontTime			{ get { return this.GetDirectionCombatValue()._frontTime; } }
		public float backTime			{ get { return this.GetDirectionCombatValue()._backTime; } }
		/// <summary>
		/// Length of a full lunge, the forward leg plus the return leg, matching the two tweens in
		/// AttackCoroutine. For example, frontTime 0.2 and backTime 0.3 give 0.5.
		/// </summary>
		public float attackTime
		{
			get { return this.frontTime + this.backTime; }
		}
		public float couterAttackDelay { get { return this.GetDirectionCombatValue()._couterAttackDelay; } }
		/// <summary>
		/// A counter lunge takes one tenth of the configured counter front time plus the normal
		/// return leg. For example, _couterFrontTime 2 and backTime 0.3 give 0.2 + 0.3 = 0.5.
		/// </summary>
		public float couterAttackTime
		{
			get { return (this.GetDirectionCombatValue()._couterFrontTime * 0.1f) + this.backTime; }
		}
		public float targetChangeDelay	{ get { return this.GetDirectionCombatValue()._targetChangeDelay; } }
		public float attackerChangeDelay{ get { return this.GetDirectionCombatValue()._attackerChangeDelay; } }		
		public float knockbackTime		{ get { return this.GetDirectionCombatValue()._knockbackTime; } }
		public float knockbackWaitTime	{ get { return this.GetDirectionCombatValue()._knockbackWaitTime; } }
		public float combatAfterDelay	{ get { return this.GetDirectionCombatValue()._combatAfterDelay; } }
		public float areaClearDelay		{ get { return this.GetDirectionCombatValue()._areaClearDelay; } }
		public float fieldSkillDamageDealy	{ get { return this.GetDirectionCombatValue()._fieldSkillDamageDealy; } }
		public float aiPreDelayTime		{ get { return this.GetDirectionCombatValue()._aiPreDelayTime; } }
		public float aiPostDelayTime	{ get { return this.GetDirectionCombatValue()._aiPostDelayTime; } }
		
		
		// 죽기
		public float dieProcessTime			{ get { return this.GetDirectionDieValue()._dieProcessTime; } }
		public float dropAnimationTime		{ get { return this.GetDirectionDieValue()._dropAnimationTime; } }
		public float dropMoveTime			{ get { return this.GetDirectionDieValue()._dropMoveTime; } }
		public float dropProcessScaleTime	{ get { return this.GetDirectionDieValue()._dropProcessScaleTime; } }
		public Vector3 dropMoveTarget		{ get { return this.GetDirectionDieValue()._dropMoveTarget; } }
		public float bigBossDieTimeScale	{ get { return this.GetDirectionDieValue()._bigBossDieTimeScale; } }
		public float bigBossDieSlowTime		{ get { return this.GetDirectionDieValue()._bigBossDieSlowTime; } }
		
		
		// 던전
		public float areaJumpCount		{ get { return this.GetDirectionDungonValue()._areaJumpCount; } }
		public float jumpHeight			{ get { return this.GetDirectionDungonValue()._jumpHeight; } }
		public float jumpUpTime			{ get { return this.GetDirectionDungonValue()._jumpUpTime; } }
		public float jumpDownTime		{ get { return this.GetDirectionDungonValue()._jumpDownTime; } }

		
		// 이펙트
		public float hpGaugeDelay		{ get { return this.GetDirectionEffectValue()._hpGaugeDelay; } }
		public float hpGaugeTime		{ get { return this.GetDirectionEffectValue()._hpGaugeTime; } }
		public float underAttackEffectDelay		{ get { return this.GetDirectionEffectValue()._underAttackEffectDelay; } }
		public float dustPlayTime		{ get { return this.GetDirectionEffectValue()._dustPlayTime; } }
		
		// 텍스트
		public float startGameTextTime		{ get { return this.GetDirectionTextValue()._startGameTextTime; } }
		public float setTeamturnTextTime	{ get { return this.GetDirectionTextValue()._setTeamTurnTextTime; } }
		public float dungeonClearTextTime	{ get { return this.GetDirectionTextValue()._dungeonClearTextTime; } }
		public float fieldSkillWarningTime	{ get { return this.GetDirectionTextValue()._fieldSkillWarningTime; } }
		public float bossWarningTime		{ get { return this.GetDirectionTextValue()._bossWarningTime; } }
		
		// 공격화살표
		public float arrowAniScale			{ get { return this.GetDirectionEffectValue()._arrowAniScale; } }
		public float arrowAniSpeed			{ get { return this.GetDirectionEffectValue()._arrowAniSpeed; } }
		public float arrowAniScaleByTurn	{ get { return this.GetDirectionEffectValue()._arrowAniScaleByTurn; } }
		public float arrowAniSpeedByTurn	{ get { return this.GetDirectionEffectValue()._arrowAniSpeedByTurn; } }

		
		// 데미지 폰트
		public float skillDamageRunTime	{ get { return this.GetDirectionEffectValue()._skillDamageRunTime; } }
		public float skillDamageMultiHitDelay { get { return this.GetDirectionEffectValue()._skillDamageMultiHitDelay; } }

		
		// 오브젝트
		public float creatureAppearTime		{ get { return this.GetDirectionObjectValue()._creatureAppearTime; } }
		public float bigBossAppearTime		{ get { return this.GetDirectionObjectValue()._bigBossAppearTime; } }
		public float bigBossAppearDlay		{ get { return this.GetDirectionObjectValue()._bigBossAppearDlay; } }
		public float nextAreaEnemyAppearDelay	{ get { return this.GetDirectionObjectValue()._nextAreaEnemyAppearDelay; } }
		public float dungeonObjectCreatePrepareTime	{ get { return this.GetDirectionObjectValue()._dungeonObjectCreatePrepareTime; } }
		public float statGameDelay 			{ get { return this.GetDirectionObjectValue()._startGameDelay; } }	
		public float creatureSelectHeight	{ get { return this.GetDirectionObjectValue()._creatureSelectHeight; } }
		public float creatureFootHeight		{ get { return this.GetDirectionObjectValue()._creatureFootHeight; } }
		public float skillAmountMin		{ get { return this.GetDirectionObjectValue()._skillAmountMin; } }
		public float skillAmountMax		{ get { return this.GetDirectionObjectValue()._skillAmountMax; } }
		public Vector3 bigBossScale		{ get { return this.GetDirectionObjectValue()._bigBossScale; } }
		
		// 스킬
		public float activeSkillRunTime 	{ get { return this.GetDirectionSkilllValue()._activeSkillRunTime; } }
		public float activeSkillRunDelay 	{ get { return this.GetDirectionSkilllValue()._activeSkillRunDelay; } }
		/// <summary>
		/// Buff run time includes the time spent showing the skill range; for example, 1.0 + 0.5 =
		/// 1.5. GetSkillRunTime uses this value for every skill that is not Active, so changing
		/// showSkillRangeTime lengthens all of them.
		/// </summary>
		public float buffSkillRunTime 		{ get { return this.GetDirectionSkilllValue()._buffSkillRunTime + this.showSkillRangeTime; } }
		public float buffSkillRunDelay 		{ get { return this.GetDirectionSkilllValue()._buffSkillRunDelay; } }
		public float chargingSkillRunTime 	{ get { return this.GetDirectionSkilllValue()._chargingSkillRunTime; } }
		public float abilityCastingTime 	{ get { return this.GetDirectionSkilllValue()._abilityCastingTime; } }
		public float reviveDelay			{ get { return this.GetDirectionSkilllValue()._reviveDelay; } }
		public float showSkillRangeTime		{ get { return this.GetDirectionSkilllValue()._showSkillRangeTime; } }
		public float showFieldSkillRangeTime { get { return this.GetDirectionSkilllValue()._showFieldSkillRangeTime; } }
		public float skillCutInTime			{ get { return this.GetDirectionSkilllValue()._skillCutInTime; } }
		public float skillSerialDelay { get { return this.GetDirectionSkilllValue()._skillSerialDelay; } }
		/// <summary>
		/// The setter writes into the shared DirectionSkillValue component, so a new color stays in
		/// place for every later reader.
		/// </summary>
		public Color fieldSkillMarkColor
		{
			get { return this.GetDirectionSkilllValue()._fieldSkillMarkColor; }
			set { this.GetDirectionSkilllValue()._fieldSkillMarkColor = value; }
		}
		
		// UI
		public float setTopUITweenTime		{ get { return this.GetDirectionUIValue()._setTopUITweenTime; } }
		public float showTopUIWaitTime		{ get { return this.GetDirectionUIValue()._showTopUIWaitTime; } }
		public float resultPointAnimationTime { get { return this.GetDirectionUIValue()._resultPointAnimationTime; } }
		
		// 기타
		public GameObject tileSpritesBaseRoot	{ get { return _tileSpritesBaseRoot; } set { _tileSpritesBaseRoot = value; } }
		public GameObject tileSpriteslScrollRoot	{ get { return _tileSpriteslScrollRoot; } set { _tileSpriteslScrollRoot = value; } }
		public float jumpUpDownTime			{ get { return _jumpUpDownTime; } }
		public bool isCriticalZoomIn 		{ get { return _isCriticalZoomIn; } }
		public bool isCompleteBossApeear	{ get { return _isCompleteBossApeear; } set { _isCompleteBossApeear = value; } }
		public List<float> posArray			{ get { return _posArray; } }
		public Transform dungeonProcessTextRoot	{ get { return _dungeonProcessTextRoot; } }
		public Transform blueEffectRoot { get { return _blueEffectRoot; } }
		public Transform redEffectRoot { get { return _redEffectRoot; } }

		/// <summary>
		/// Computes the hop length from the dungeon values: 0.1 s separates the rise and the fall,
		/// the same delay ProduceJump puts on the fall tween. For example, jumpUpTime 0.3 and
		/// jumpDownTime 0.2 give 0.6. The UI roots are then found by fixed names under "UI Root",
		/// so a renamed node makes these lookups fail here.
		/// </summary>
		void Awake()
		{
			// 점프 업다운
			_jumpUpDownTime = this.jumpUpTime + 0.1f + this.jumpDownTime;
			
			_nguiPrefabRoot = GameObject.Find("UI Root").transform.FindChild("NguiPrefabRoot");
			_dungeonProcessTextRoot 				= _nguiPrefabRoot.FindChild("DungeonTextRoot").transform;
			_dungeonProcessTextRootNoDestroy 		= _nguiPrefabRoot.FindChild("DungeonTextRootNoDestroy").transform;
			_skillCutInRoot = _nguiPrefabRoot.FindChild("SkillCutInRoot").transform;
			
			// The tutorial node is optional; when "TutorialInGame" is absent, _tutorialPoint stays
			// null.
			Transform tutorialInGame = GameObject.Find("UI Root").transform.FindChild("TutorialInGame");
			if (null != tutorialInGame)
			{
				_tutorialPoint = tutorialInGame.transform.FindChild("TutorialPoint0").gameObject;
				_tutorialPoint.AddComponent<TutorialFingerAnimation>();
			}
			
			_audioSource = GetComponent<AudioSource>();
		}
		/// <summary>
		/// Initialize runs in Start, after this object's Awake has cached the UI roots and the hop
		/// length.
		/// </summary>
		void Start()
		{
			this.Initialize();
		}
		
		/// <summary>
		/// Empties the lists, sets them to null and drops the scene references. None of the
		/// referenced GameObjects are destroyed here.
		/// </summary>
		void OnDestroy()
		{
			_posArray.Clear();
			_posArray = null;
			_xPosArrayIndexes.Clear();
			_xPosArrayIndexes = null;
			_yPosArrayIndexes.Clear();
			_yPosArrayIndexes = null;
			_forestXPosArray.Clear();
			_forestXPosArray = null;
			_forestYPosArray.Clear();
			_forestYPosArray = null;
			_forestXPosArrayIndexes.Clear();
			_forestXPosArrayIndexes = null;
			_forestYPosArrayIndexes.Clear();
			_forestYPosArrayIndexes = null;
			_vectorIndexes.Clear();
			_vectorIndexes = null;
			_turnIndicator = null;
			_nguiPrefabRoot = null;
			_dropObjectRoot = null;
			_dungeonProcessTextRoot 	= null;		
			_dungeonProcessTextRootNoDestroy	= null;		
			_skillEffectRoot = null;
			_mapScrollObjects.Clear();
			_mapScrollObjects = null;
			_mapWallLeftObject = null;
			_mapWallRightObject = null;
			_tileSpritesBaseRoot = null;
			_tileSpriteslScrollRoot = null;
			_skillMarkRoot = null;
			_skillMarkRootcharging = null;
			_currentTileMark = null;
			_selectedCreatureMark = null;
			
			_directionObjectValue = null;
			_directionTextValue = null;
			_directionCameraValue = null;
			_directionCombatValue = null;
			_directionDieValue = null;
			_directionDungeonValue = null;
			_directionEffectValue = null;
			_directionSkillValue = null;
			_directionUIValue = null;
			
			_tutorialHand = null;
			
		}
		
		/// <summary>
		/// Initialize sets up the cameras, collects the map scroll and wall objects, caches the
		/// roots under "ParentRoot", creates the two marks, builds the shuffled coordinate tables
		/// and picks the start banner for the region. Methods that use these roots, marks or tables
		/// need this to have run first.
		/// </summary>
		public void Initialize()
		{
			this.InitializeDirectionCamera();

			// Scroll and wall objects are searched only below the first child of
			// "Logic_Game/Dungeon".
			Transform mapBackgrounds = GameObject.Find("Logic_Game").transform.FindChild("Dungeon").GetChild(0);
			FindScrollGameObject(mapBackgrounds);
			
			Transform parentRoot = this.transform.FindChild("ParentRoot");

			// 드랍된 던전 아이템들이 소환되는 root
			_dropObjectRoot = parentRoot.FindChild("TileDropObject");
			
			_skillMarkRoot = parentRoot.FindChild("SkillRangeMark");
			_skillMarkRootcharging = parentRoot.FindChild("SkillRangeMarkCharging");

			_tileSpritesBaseRoot = parentRoot.FindChild("TileSpritesBaseRoot").gameObject;
			_tileSpriteslScrollRoot = parentRoot.FindChild("TileSpriteslScrollRoot").gameObject;
			
			// The current-tile mark starts at half scale in the "Tile" sorting layer and hidden.
			// ShowCurrentTileMark later moves it and sets its scale.
			_currentTileMark = ResourceLoader.CreatePrefab(Path.GetObjectName("ui_mark_select"));
			_currentTileMark.transform.parent = parentRoot.FindChild("SelectMark");
			_currentTileMark.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			Util.SetSortingLayer(_currentTileMark, "Tile");
			_currentTileMark.SetActive(false);
			
			_selectedCreatureMark = ResourceLoader.CreatePrefab(Path.GetObjectName("ui_mark_movepoint"));
			Util.SetSortingLayer(_selectedCreatureMark, "Tile");
			_selectedCreatureMark.transform.parent = parentRoot.FindChild("SelectMark");
			_selectedCreatureMark.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			_selectedCreatureMark.SetActive(false);

			// 스킬들이 해당 root에 소환됨. 스킬종료시 부모에서 찾아 destory
			_skillEffectRoot = parentRoot.FindChild("SkillEffectRoot");

			_blueEffectRoot = parentRoot.FindChild("BlueEffect");
			_redEffectRoot = parentRoot.FindChild("RedEffect");

			// The do-while checks the bound after each add, so both ends are included: -200, -160,
			// …, 160, 200 gives 11 entries.
			int randomIndex = 0;
			float currentPos = -200f;
			do
			{
				_posArray.Add(currentPos);
				currentPos += 40f;
			}while(currentPos <= 200f);
			// Builds a random ordering of the indices by drawing repeatedly and discarding draws
			// already in the list; the loop ends only once every index has been drawn once. The
			// random source is chosen on each draw: GetRandomValue for a PvP reconnect game,
			// GetRandomInGame otherwise.
			do
			{
				if(GameHandler.gameData.isPvPReconnectGame == true)
				{
					randomIndex = Util.GetRandomValue(0, _posArray.Count);
				}
				else
				{
					randomIndex = Util.GetRandomInGame(0, _posArray.Count);
				}
				if (_xPosArrayIndexes.Exists (x => x == randomIndex))
				{
					continue;
				}
				_xPosArrayIndexes.Add(randomIndex);
			}while( _xPosArrayIndexes.Count < _posArray.Count);
			
			// Same rejection draw for the y axis. The result is independent of the x order, so
			// _posArray[x[i]] and _posArray[y[i]] form a scattered point.
			do
			{
				if(GameHandler.gameData.isPvPReconnectGame == true)
				{
					randomIndex = Util.GetRandomValue(0, _posArray.Count);
				}
				else
				{
					randomIndex = Util.GetRandomInGame(0, _posArray.Count);
				}
				if (_yPosArrayIndexes.Exists (x => x == randomIndex))
				{
					continue;
				}
				_yPosArrayIndexes.Add(randomIndex);
			}while( _yPosArrayIndexes.Count < _posArray.Count);
			
			// Forest x table: -20, 0, 20, …, 160, which is 10 entries with both ends included.
			currentPos = -20f;
			do
			{
				_forestXPosArray.Add(currentPos);
				currentPos += 20f;
			}while(currentPos <= 160f);
			// Forest y table: -160, -130, …, 110. After 110 the next value is 140, which is past
			// 120 and ends the loop, giving 10 entries.
			currentPos = -160f;
			do
			{
				_forestYPosArray.Add(currentPos);
				currentPos += 30f;
			}while(currentPos <= 120f);
			// Rejection-shuffles the forest x indices with the same random-source choice as above.
			do
			{
				if(GameHandler.gameData.isPvPReconnectGame == true)
				{
					randomIndex = Util.GetRandomValue(0, _forestXPosArray.Count);
				}
				else
				{
					randomIndex = Util.GetRandomInGame(0, _forestXPosArray.Count);
				}
				if (_forestXPosArrayIndexes.Exists (x => x == randomIndex))
				{
					continue;
				}
				_forestXPosArrayIndexes.Add(randomIndex);
			}while( _forestXPosArrayIndexes.Count < _forestXPosArray.Count);
			
			// Rejection-shuffles the forest y indices independently of the x order.
			do
			{
				if(GameHandler.gameData.isPvPReconnectGame == true)
				{
					randomIndex = Util.GetRandomValue(0, _forestYPosArray.Count);
				}
				else
				{
					randomIndex = Util.GetRandomInGame(0, _forestYPosArray.Count);
				}
				if (_forestYPosArrayIndexes.Exists (x => x == randomIndex))
				{
					continue;
				}
				_forestYPosArrayIndexes.Add(randomIndex);
			}while( _forestYPosArrayIndexes.Count < _forestYPosArray.Count);
			
			// Picks the start banner from the region of the current game. BattleField, Advent,
			// Ruins and Raid each get their own prefab; every other region falls back to
			// ui_game_start_01.
			RegionType regiontype = TableRegion.GetType(GameHandler.gameData.regionId);
			if (regiontype == RegionType.BattleField)
			{
				_textAnimStartGame = _textBattleStart;
			} else if (regiontype == RegionType.Advent) {
				_textAnimStartGame = "ui_game_start_03";
			} else if (regiontype == RegionType.Ruins) {
				_textAnimStartGame = "ui_game_start_02";
			} else if (regiontype == RegionType.Raid) {
				_textAnimStartGame = "ui_raid_start";
			} else
			{
				_textAnimStartGame = "ui_game_start_01";
			}
		}

#region DirectionValueInterface
		/// <summary>
		/// Each Direction value getter looks up a fixed child under "DirectionValue" on first use
		/// and caches the component. If the node or component is missing, the lookup fails on every
		/// access until it exists. Object and Text/UI values are public; the others are reached
		/// only through this class's properties.
		/// </summary>
		public DirectionObjectValue GetDirectionObjectValue()
		{
			if (null == _directionObjectValue)
			{
				_directionObjectValue = this.transform.FindChild("DirectionValue").FindChild("Object").GetComponent<DirectionObjectValue>();
			}
			return _directionObjectValue;
		}

		private DirectionCameraValue GetDirectionCameraValue()
		{
			if (null == _directionCameraValue)
			{
				_directionCameraValue = this.transform.FindChild("DirectionValue").FindChild("Camera").GetComponent<DirectionCameraValue>();
			}
			return _directionCameraValue;
		}

		private DirectionCombatValue GetDirectionCombatValue()
		{
			if (null == _directionCombatValue)
			{
				_directionCombatValue = this.transform.FindChild("DirectionValue").FindChild("Combat").GetComponent<DirectionCombatValue>();
			}
			return _directionCombatValue;
		}

		private DirectionDieValue GetDirectionDieValue()
		{
			if (null == _directionDieValue)
			{
				_directionDieValue = this.transform.FindChild("DirectionValue").FindChild("Die").GetComponent<DirectionDieValue>();
			}
			return _directionDieValue;
		}

		private DirectionDungeonValue GetDirectionDungonValue()
		{
			if (null == _directionDungeonValue)
			{
				_directionDungeonValue = this.transform.FindChild("DirectionValue").FindChild("Dungeon").GetComponent<DirectionDungeonValue>();
			}
			return _directionDungeonValue;
		}

		private DirectionEffectValue GetDirectionEffectValue()
		{
			if (null == _directionEffectValue)
			{
				_directionEffectValue = this.transform.FindChild("DirectionValue").FindChild("Effect").GetComponent<DirectionEffectValue>();
			}
			return _directionEffectValue;
		}

		private DirectionSkillValue GetDirectionSkilllValue()
		{
			if (null == _directionSkillValue)
			{
				_directionSkillValue = this.transform.FindChild("DirectionValue").FindChild("Skill").GetComponent<DirectionSkillValue>();
			}
			return _directionSkillValue;
		}
		
		/// <summary>
		/// Text values are also read directly by OpenTalkBox for the talk box height offsets.
		/// </summary>
		public DirectionTextValue GetDirectionTextValue()
		{
			if (null == _directionTextValue)
			{
				_directionTextValue = this.transform.FindChild("DirectionValue").FindChild("Text").GetComponent<DirectionTextValue>();
			}
			return _directionTextValue;
		}
		
		public DirectionUIValue GetDirectionUIValue()
		{
			if (null == _directionUIValue)
			{
				_directionUIValue = this.transform.FindChild("DirectionValue").FindChild("UI").GetComponent<DirectionUIValue>();
			}
			return _directionUIValue;
		}
#endregion DirectionValueInterface
		
		/// <summary>
		/// Returns how long a skill's staging runs, or 0 when skillId is -1. With isChainSkill, the
		/// chained skill's timing is used instead, and a missing chain (-1) also gives 0.
		/// </summary>
		public float GetSkillRunTime(int skillId, bool isChainSkill)
		{
			if (-1 == skillId) return 0.0f;
			
			int currentSkillId = -1;
			if (isChainSkill)
			{
				currentSkillId = TableCreatureSkill.GetChainedSkillNo(skillId);
			}
			else
			{
				currentSkillId = skillId;
			}
			if (-1 == currentSkillId) return 0.0f;
			
			SkillPrimaryType primaryType = TableCreatureSkill.GetPrimaryType(currentSkillId);
			SkillSecondaryType secondaryType = TableCreatureSkill.GetSecondaryType(currentSkillId);
			// Range-wide skills (TableRange.GetWhole returns 1) that are Active use the wide-area
			// run time; narrow Active skills use activeSkillRunTime; every other primary type uses
			// buffSkillRunTime. For example, a narrow Active skill with activeSkillRunTime 1.2
			// returns 1.2, or 1.2 + knockbackTime when its secondary type is KnockBack.
			float runTime = 0.0f;
			
			// 광역스킬이면 추가로 딜레이
			if (1 == TableRange.GetWhole( TableCreatureSkill.GetRange( currentSkillId ) ) )
			{
				if( primaryType == SkillPrimaryType.Active )
				{
					runTime = this.GetDirectionSkilllValue()._activeSkillWideAreaRunTime;
				}
				else
				{
					runTime = this.buffSkillRunTime;
				}
			}
			else
			{
				if( primaryType == SkillPrimaryType.Active )
				{
					runTime = this.activeSkillRunTime;
				}
				else
				{
					runTime = this.buffSkillRunTime;
				}
			}

			
			// Knockback skills add the knockback slide time so callers wait for the target to
			// land.
			if (secondaryType == SkillSecondaryType.KnockBack)
			{
				runTime += this.knockbackTime;
			}
			
			return runTime;
		}
		
		/// <summary>
		/// Clears per-creature effects and revive effects for both teams, then the team effect
		/// roots and the skill effect root. Unity's Destroy takes effect at the end of the frame,
		/// so childCount stays fixed while these loops run and every child is removed.
		/// </summary>
		public void DestroyAllEffect()
		{
			for (int i = 0; i < GameHandler.gameData.blueTeamCreatures.Count; i ++)
			{
				GameHandler.gameData.blueTeamCreatures[i].DestroyEffects();
				GameHandler.gameData.blueTeamCreatures[i].DestroyReviveEffects();
			}
			for (int j = 0; j < GameHandler.gameData.redTeamCreatures.Count; j ++)
			{
				GameHandler.gameData.redTeamCreatures[j].DestroyEffects();
				GameHandler.gameData.redTeamCreatures[j].DestroyReviveEffects();
			}
			for (int x = 0; x < _blueEffectRoot.childCount; x ++)
			{
				Destroy(_blueEffectRoot.GetChild(x).gameObject);
			}
			for (int y = 0; y < _redEffectRoot.childCount; y ++)
			{
				Destroy(_redEffectRoot.GetChild(y).gameObject);
			}
			
			DestroySkillEffect();
		}

		/// <summary>
		/// Removes every drop stone and appear effect parented under the drop root.
		/// </summary>
		public void DestroyDropObjects()
		{
			for (int c = 0; c < _dropObjectRoot.childCount; c++)
			{
				Destroy(_dropObjectRoot.GetChild (c).gameObject);
			}
		}
		
		/// <summary>
		/// Removes every spawned skill effect under the skill effect root, including the effects
		/// from the raid last-attack rain.
		/// </summary>
		public void DestroySkillEffect()
		{
			for (int i = 0 ; i < _skillEffectRoot.childCount ; i ++)
			{
				GameObject neddleDestroyObject = _skillEffectRoot.GetChild(i).gameObject;
				Destroy(neddleDestroyObject);
			}
		}
		
		/// <summary>
		/// Destroys every banner, talk box and indicator under the dungeon text root; the NoDestroy
		/// root is left alone.
		/// </summary>
		public void DestroyDungeonTextRoot()
		{
			for (int i = 0; i < _dungeonProcessTextRoot.childCount; i ++)
			{
				Destroy(_dungeonProcessTextRoot.GetChild(i).gameObject);
			}
		}
		
		/// <summary>
		/// Hides the text root's children without destroying them, by turning off every NGUI sprite
		/// and SpriteRenderer beneath each child.
		/// </summary>
		public void HideDungeonTextRoot()
		{
			for (int i = 0; i < _dungeonProcessTextRoot.childCount; i ++)
			{
				UISprite[] uiSprites = _dungeonProcessTextRoot.GetChild(i).GetComponentsInChildren<UISprite>();
				for (int j = 0; j < uiSprites.Length; j ++)
				{
					uiSprites[j].enabled = false;
				}
				SpriteRenderer[] spriteRenderer = _dungeonProcessTextRoot.GetChild(i).GetComponentsInChildren<SpriteRenderer>();
				for (int k = 0; k < spriteRenderer.Length; k ++)
				{
					spriteRenderer[k].enabled = false;
				}
			}
		}
		
		/// <summary>
		/// Clears effects by turn. When the red team is to act, the blue creatures' effects, the
		/// red creatures' revive effects and the blue effect root are removed; otherwise the same
		/// is done with the sides swapped.
		/// </summary>
		public void DestroyEffectByCreatureTurn()
		{
			if (GameHandler.gameData.currentTeam == TeamEnum.RedTeam)
			{
				for (int i = 0; i < GameHandler.gameData.blueTeamCreatures.Count; i ++)
				{
					GameHandler.gameData.blueTeamCreatures[i].DestroyEffects();
				}
				for (int j = 0; j < GameHandler.gameData.redTeamCreatures.Count; j ++)
				{
					GameHandler.gameData.redTeamCreatures[j].DestroyReviveEffects();
				}
				for (int x = 0; x < _blueEffectRoot.childCount; x ++)
				{
					Destroy(_blueEffectRoot.GetChild(x).gameObject);
				}
			}
			else
			{
				for (int i = 0; i < GameHandler.gameData.redTeamCreatures.Count; i ++)
				{
					GameHandler.gameData.redTeamCreatures[i].DestroyEffects();
				}
				for (int j = 0; j < GameHandler.gameData.blueTeamCreatures.Count; j ++)
				{
					GameHandler.gameData.blueTeamCreatures[j].DestroyReviveEffects();
				}
				for (int y = 0; y < _redEffectRoot.childCount; y ++)
				{
					Destroy(_redEffectRoot.GetChild(y).gameObject);
				}
			}
		}

		/// <summary>
		/// Walks the hierarchy depth-first and recurses into every child, matched or not. Names are
		/// tested in order "scroll", then "wall_left", then "wall_right", so a name containing
		/// "scroll" is never taken as a wall, and when several objects match a wall name the last
		/// one visited wins.
		/// </summary>
		private void FindScrollGameObject(Transform root)
		{
			for (int i = 0; i < root.childCount; i++)
			{
				Transform tempTransform = root.GetChild(i);
                if (tempTransform.name.Contains("scroll"))
                {
                    _mapScrollObjects.Add(tempTransform.gameObject);
                }
                else if (tempTransform.name.Contains("wall_left"))
                {
                    _mapWallLeftObject = tempTransform.gameObject; 
                }
                else if (tempTransform.name.Contains("wall_right"))
                {
                    _mapWallRightObject = tempTransform.gameObject;
                }
				FindScrollGameObject(tempTransform);
			}
		}
		
		/// <summary>
		/// Starts the lunge and returns at once; callers wait for attackTime or couterAttackTime
		/// themselves.
		/// </summary>
		public void ProduceAttack(CreatureActivation attacker, CreatureActivation target, bool isCounter)
		{
			StartCoroutine(AttackCoroutine(attacker, target, isCounter));
		}
		
		/// <summary>
		/// Moves the attacker toward the target, starts the return tween, then applies the hit at
		/// the forward point. Damage numbers are shown only for normal attacks, not counters.
		/// </summary>
		IEnumerator AttackCoroutine(CreatureActivation attacker, CreatureActivation target, bool isCounter)
		{
			// 처음 지점으로 되돌아옴 
			Vector3 originPos = attacker.GetCreaturePosition();
			// direction points from the target to the attacker, so subtracting it moves the
			// attacker toward the target. For example, attacker at (0,0), target at (100,0) and
			// attackDistance 30 give direction (-1,0) and targetPos (30,0).
			Vector3 direction = attacker.transform.position - target.transform.position;
			direction.Normalize();
			Vector3 targetPos = attacker.transform.position - (direction * this.attackDistance);
			iTween.MoveTo( attacker.gameObject, iTween.Hash(
				"position", targetPos,
				"time", this.frontTime
			));
			yield return new WaitForSeconds(this.frontTime);
			// The return leg starts right after frontTime, and the hit is applied in the same
			// frame, so the impact coincides with the start of the return.
			iTween.MoveTo( attacker.gameObject, iTween.Hash(
				"position", originPos,
				"easeType", iTween.EaseType.linear,
				"time", this.backTime
			));
			AttackDir attackDir = TileHandler.GetAttackDirection(attacker, target, true);
			UnderAttackType underAttackType = UnderAttackType.None;
			
			// A counter plays the attacker's Counter ability effect on the target and skips the
			// pierce check; otherwise a successful pierce marks the hit as Pierce instead of
			// Normal.
			if (isCounter)
			{
				underAttackType = UnderAttackType.Counter;
				int abilityIndex = attacker.GetCreatureAbility().GetAbilityIndex(SkillSecondaryType.Counter);
				string effectName = TableCreatureSkill.GetActiveEffect(abilityIndex);
				this.ShowCreatureEffect(effectName, target, EffectType.Ability, 0f);
			}
			else
			{
				if (this.ProducePierceEffect(attacker, target, attackDir))
				{
					underAttackType = UnderAttackType.Pierce;
				}
				else
				{
					underAttackType = UnderAttackType.Normal;
				}
			}
			target.UnderAttack(attacker, attackDir, underAttackType);
			if (!isCounter)
			{
				StartCoroutine(attacker.ShowAttackDamage(target));
				StartCoroutine(attacker.ShowPierceDamage(target));
			}
		}
		
		/// <summary>
		/// Slides the target to the knockback tile over knockbackTime, then commits the move in
		/// OnCompleteProduceKnockback. A skillId of -1 skips the talk box that shows the skill name
		/// for 2 seconds.
		/// </summary>
		public void ProduceKnockback(CreatureActivation target, int knockbackTileId, int skillId)
		{
			if (-1 != skillId)
			{
				string name = TableCreatureSkill.GetName(skillId);
				this.OpenTalkBox(name, target, 2.0f, false);
			}
			
			// The tile's position is raised by creatureFootHeight so the creature lands at its
			// standing height instead of the tile centre.
			Vector3 tragetPos = GameHandler.gameData.GetTileInfo(knockbackTileId).transform.position;
			tragetPos.y += GameHandler.direction.creatureFootHeight;
			Hashtable argsTable = new Hashtable();
			argsTable.Add("target", 		target.gameObject);
			argsTable.Add("targetTileIndex", 	knockbackTileId);
			// iTween finds the completion callback by name on this object and passes it argsTable,
			// so the callback name and the "target"/"targetTileIndex" keys must match
			// OnCompleteProduceKnockback.
			iTween.MoveTo( target.gameObject, iTween.Hash(
				"position", 	tragetPos,
				"easeType", 	iTween.EaseType.easeOutQuad,
				"time", 		this.knockbackTime,
				"onupdatetarget", 	this.gameObject,
				"OnComplete", 	"OnCompleteProduceKnockback",
				"OnCompleteTarget", this.gameObject,
				"OnCompleteParams", argsTable
			));

		}
		
		/// <summary>
		/// Runs when the knockback slide ends and updates the creature's tile through Move with the
		/// second argument true.
		/// </summary>
		private void OnCompleteProduceKnockback(System.Object args)
		{
			Hashtable argsTable = (Hashtable)args;
			GameObject target = (GameObject)argsTable["target"];
			int targetTileIndex = (int)argsTable["targetTileIndex"];
			
			target.GetComponent<CreatureActivation>().Move(targetTileIndex, true);
		}

		/// <summary>
		/// Plays a hop on the creature's jump child and, when tileId is 0 or more, moves the whole
		/// creature to that tile over the same length. Returns the hop length so callers can wait
		/// for it, or 0 when the creature has no jump transform.
		/// </summary>
		public float ProduceJump(CreatureActivation creatureActivation, int tileId)
		{			
			Transform jumpTransform = creatureActivation.GetJumpTransform();
			// detail 목록 표시가 아직 없어서 오류가 발생한다.
			if (null == jumpTransform) return 0f;
			
			// A BigBossNPC jumps twice the configured height.
			float defaultJumpHeight = jumpHeight;
			if (creatureActivation.creatureType == CreatureType.BigBossNPC)
			{
				defaultJumpHeight *= 2;
			}
			// jump하는 값을 주면 iTween 시스템이 위로 올리는 값을 계산하여 보낸다.
			Hashtable argsTable = new Hashtable();
			argsTable.Add("Creature", 	creatureActivation);

			// The rise raises the jump child by the height. The fall tween is registered right
			// away with a delay of jumpUpTime + 0.1 and brings the child back to local (0,0,0), so
			// the two never overlap.
			iTween.MoveBy( jumpTransform.gameObject, iTween.Hash(
				"y", 			defaultJumpHeight,
				"easeType", 	iTween.EaseType.easeOutQuad,
				"time", 		this.jumpUpTime,
				"OnComplete", 	"OnCompletJumpUp",
				"OnCompleteTarget", this.gameObject
			));
			// delay를 주어 jum가 완료된 후에 내려오는 것처럼 애니메이션이 내려오도록 처리
			// 이유는 내려오는 중에 point위로 이동하는 시스템이 다르기 때문
			iTween.MoveTo( jumpTransform.gameObject, iTween.Hash(
				"position", 	new Vector3(0, 0, 0),
				"islocal",	 	true,
				"easeType", 	iTween.EaseType.easeInQuad,
				"delay", 		this.jumpUpTime+ 0.1f,
				"time", 		this.jumpDownTime,
				"OnComplete", 	"OnCompleteJumpDown",
				"OnCompleteParams", argsTable,
				"OnCompleteTarget", this.gameObject
			));

			// 실제 Jump를 이동하게 처리하는 부분
			if (-1 < tileId)
			{
				// A tileId of -1 skips this block and the creature hops in place, as
				// ProduceJumpArea uses it. Big bosses aim at the big-boss tile position; others
				// aim at the tile's position.
				Vector3 toPosition = Vector3.zero;
				if (creatureActivation.creatureType == CreatureType.BigBossNPC)
				{
					toPosition = GameHandler.gameData.GetBigBossTilePos(tileId);
				}
				else
				{
					toPosition = GameHandler.gameData.GetTileInfo(tileId).transform.position;
				}
				argsTable = new Hashtable();
				argsTable.Add("Creature", 	creatureActivation);
				argsTable.Add("tileId", 	tileId);
				iTween.MoveTo(creatureActivation.gameObject, iTween.Hash(
					"position", 	toPosition,
					"easeType", 	iTween.EaseType.easeInOutQuad,
					"time", 		this.jumpUpDownTime,
					"OnComplete", 	"OnCompleteJump",
					"OnCompleteTarget", this.gameObject,
					"OnCompleteParams", argsTable
				));
			}

			// Returns the same hop length whether or not the creature changed tile.
			return this.jumpUpDownTime;
		}
		
		/// <summary>
		/// Boss-specific hop with double height, a longer hold before falling and a fall half as
		/// long; tileId -1 returns 0 without any motion. The horizontal move still lasts the normal
		/// hop length and finishes in OnCompleteMoveJump.
		/// </summary>
		public float ProduceJumpForBossMove(CreatureActivation creatureActivation, int tileId)
		{
			if(tileId == -1 ) return 0.0f;
			
			Transform jumpTransform = creatureActivation.GetJumpTransform();
			if (null == jumpTransform) return 0f;
			
			// For example, jumpHeight 40, jumpUpTime 0.3 and jumpDownTime 0.2 give height 80, fall
			// delay 0.4 and fall time 0.1.
			float defaultJumpHeight	= jumpHeight*2;
			float defaultJumpUpTime	= jumpUpTime + 0.1f;
			float defaultJumpDownTime= jumpDownTime * 0.5f;
			
			// jump하는 값을 주면 iTween 시스템이 위로 올리는 값을 계산하여 보낸다.
			iTween.MoveBy( jumpTransform.gameObject, iTween.Hash(
				"y", 			defaultJumpHeight,
				"easeType", 	iTween.EaseType.easeOutQuad,
				"time", 		this.jumpUpTime,
				"OnComplete", 	"OnCompletJumpUp",
				"OnCompleteTarget", this.gameObject
			));
			// delay를 주어 jum가 완료된 후에 내려오는 것처럼 애니메이션이 내려오도록 처리
			// 이유는 내려오는 중에 point위로 이동하는 시스템이 다르기 때문
			Hashtable argsTable = new Hashtable();
			argsTable.Add("Creature", 	creatureActivation);
			iTween.MoveTo( jumpTransform.gameObject, iTween.Hash(
				"position", 	new Vector3(0, 0, 0),
				"islocal",	 	true,
				"easeType", 	iTween.EaseType.easeInQuad,
				"delay", 		defaultJumpUpTime,
				"time", 		defaultJumpDownTime,
				"OnComplete", 	"OnCompleteJumpDown",
				"OnCompleteParams", argsTable,
				"OnCompleteTarget", this.gameObject
			));

			// 실제 Jump를 이동하게 처리하는 부분
			Vector3 toPosition = Vector3.zero;
			if (creatureActivation.creatureType == CreatureType.BigBossNPC)
			{
				toPosition = GameHandler.gameData.GetBigBossTilePos(tileId);
			}
			else
			{
				toPosition = GameHandler.gameData.GetTileInfo(tileId).transform.position;
			}
			argsTable = new Hashtable();
			argsTable.Add("Creature", 	creatureActivation);
			argsTable.Add("tileId", 	tileId);
			iTween.MoveTo(creatureActivation.gameObject, iTween.Hash(
				"position", 	toPosition,
				"easeType", 	iTween.EaseType.easeInOutQuad,
				"time", 		this.jumpUpDownTime,
				"OnComplete", 	"OnCompleteMoveJump",
				"OnCompleteTarget", this.gameObject,
				"OnCompleteParams", argsTable
			));

			// With the values above, this returns 0.3 + 0.4 + 0.1 = 0.8.
			return this.jumpUpTime + defaultJumpUpTime + defaultJumpDownTime;
		}
		
		
		/// <summary>
		/// Empty, but the rise tweens name it as their completion callback.
		/// </summary>
		private void OnCompletJumpUp() 
		{
		}

		/// <summary>
		/// Plays two dust effects when a non-boss creature lands while the combat state is
		/// MoveArea.
		/// </summary>
		private void OnCompleteJumpDown(System.Object hashTable)
		{
			Hashtable argsTable = (Hashtable)hashTable;
			CreatureActivation creature = (CreatureActivation)argsTable["Creature"];

			if( GameHandler.gameData.combatState == CombatState.MoveArea &&
				creature.creatureType != CreatureType.BigBossNPC )
			{
				this.ShowCreatureEffect("eff_dust_01", creature, EffectType.Dust, this.dustPlayTime);
				this.ShowCreatureEffect("eff_dust_02", creature, EffectType.Dust, this.dustPlayTime);
			}
		}
		
		/// <summary>
		/// Commits the tile move when a jump between tiles lands and plays dust. A big boss landing
		/// also shakes this handler's own object for twice the creature shake time and starts its
		/// appear sequence, except while a continue-after-all-die is running.
		/// </summary>
		private void OnCompleteJump(System.Object args)
		{
			Hashtable argsTable = (Hashtable)args;
			CreatureActivation creature = (CreatureActivation)argsTable["Creature"];
			int tileId = (int)argsTable["tileId"];

			creature.Move(tileId, false);
			this.ShowCreatureEffect("eff_dust_01", creature, EffectType.Dust, this.dustPlayTime);
			this.ShowCreatureEffect("eff_dust_02", creature, EffectType.Dust, this.dustPlayTime);
			
			// 보스 처리
			if( creature.creatureType == CreatureType.BigBossNPC && 
				!GameHandler.gameData.isContinueGameByAllDie )
			{
				GameHandler.direction.ProduceShake(gameObject, true);
				
				this.ProduceBigbossAppear(creature);
			}
		}
		
		/// <summary>
		/// Completion for boss-move hops. The tile move is committed and dust is played. A boss
		/// landing in the Jump state also gets the boss jump dust and a big-boss camera shake; in
		/// any other state it gets a single-length object shake.
		/// </summary>
		private void OnCompleteMoveJump(System.Object args)
		{
			Hashtable argsTable = (Hashtable)args;
			CreatureActivation creature = (CreatureActivation)argsTable["Creature"];
			int tileId = (int)argsTable["tileId"];

			creature.Move(tileId, false);
			this.ShowCreatureEffect("eff_dust_01", creature, EffectType.Dust, this.dustPlayTime);
			this.ShowCreatureEffect("eff_dust_02", creature, EffectType.Dust, this.dustPlayTime);
			
			// boss들은 move일 때도 점프로 호출된다.
			if( creature.creatureType == CreatureType.BigBossNPC )
			{
				if(GameHandler.gameData.combatState == CombatState.Jump )
				{
					GameHandler.direction.ShowCreatureEffect("eff_boss_jumpdust_01", creature, EffectType.None, 0.0f);
					this.ProduceShakeCamera(CameraShakeType.BigBossAppear, 0, 0, 1.0f);
				}else
				{
					GameHandler.direction.ProduceShake(gameObject, false);
				}
			}
		}

		/// <summary>
		/// Tweens a creature to a given base position over one hop length, with no callback.
		/// </summary>
		public void ProduceMoveToBasePos(GameObject creatureObject, Vector3 targetPos)
		{
			iTween.MoveTo( creatureObject, iTween.Hash(
				"position", 	targetPos,
				"easeType", 	iTween.EaseType.easeInOutQuad,
				"time", 		this.jumpUpDownTime
			));
		}

		/// <summary>
		/// Shows a creature arriving on a tile. A drop stone is placed and frozen, then the appear
		/// effect plays, the stone is removed, the creature is positioned and faded in, and finally
		/// the appear effect is destroyed. An unknown tile ends the coroutine before anything is
		/// created.
		/// </summary>
		public IEnumerator ProduceCreatureAppear(CreatureActivation target, int tileId)
		{
			Tile tile = GameHandler.gameData.GetTileInfo(tileId);
			if (null == tile)
			{
				yield break;
			}

			Vector3 stonePos = tile.transform.position;
			string dropObjName = TableCreature.GetDropImgName(target.tableIndex);
			
			GameObject dropStone = ResourceLoader.CreatePrefab("DungeonCommon/", dropObjName, stonePos);
			dropStone.transform.parent = _dropObjectRoot;
			Util.SetSortingLayer(dropStone, "CreatureDropped");
			Animator animator = dropStone.GetComponent<Animator>();
			// The stone's Animator is disabled so it stays static until it is destroyed.
			animator.enabled = false;

			yield return new WaitForSeconds(this.GetDirectionObjectValue()._stoneAppearEffectDelay);

			GameObject appearEffect =  ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_appear_01");
			Util.SetSortingLayer(appearEffect, "EffectUpper");
			appearEffect.transform.position = tile.transform.position;
			appearEffect.transform.parent = _dropObjectRoot;
			yield return new WaitForSeconds(this.GetDirectionObjectValue()._stoneAppearEffectTime);				
			Destroy(dropStone);
			
			// The creature and its attack arrow fade from 0 to 1. The creature uses the object
			// value _creatureAppearAlphaTime and the arrow uses creatureAppearTime.
			StartCoroutine(target.InitPosition(tileId));
			CreatureAlphaControl creatureAlpha = target.GetCreatureAlphaControl();
			creatureAlpha.alphaProcessTime = this.GetDirectionObjectValue()._creatureAppearAlphaTime;
			creatureAlpha.startAlpha = 0f;
			creatureAlpha.endAlpha = 1f;
			creatureAlpha.StartAlphaControl();
			target.GetAttackArrow().RunArrowAlpha(0f,1f, this.creatureAppearTime);
			
			yield return new WaitForSeconds(this.GetDirectionObjectValue()._stoneAppearEffectDestroyDelay);				
			Destroy(appearEffect);
		}
		
		/// <summary>
		/// Starts step one, waits _dieStep01Time, then starts step two. The steps run as separate
		/// coroutines and may overlap.
		/// </summary>
		public IEnumerator ProduceDie(CreatureActivation target)
		{
			StartCoroutine(this.ProduceDieStep01(target));
			yield return new WaitForSeconds( this.GetDirectionDieValue()._dieStep01Time ); 
			StartCoroutine(this.ProduceDieStep02(target));
		}
		
		/// <summary>
		/// Plays the death burst (scaled up for a big boss), waits, shows a treasure effect when an
		/// NPC gives gold, and fades the creature and arrow out. A creature with the revive ability
		/// calls Revive when the fade ends.
		/// </summary>
		private IEnumerator ProduceDieStep01(CreatureActivation target)
		{
			// 사망 시작 이팩트
			GameObject appearEffect = null;
			Vector3 pos = target.transform.position;
			appearEffect = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_appear_01", pos);
			if (target.creatureType == CreatureType.BigBossNPC)
			{
				appearEffect.transform.localScale = this.bigBossScale;
			}
			
			Util.SetSortingLayer(appearEffect, "EffectUpper");
			yield return new WaitForSeconds(this.GetDirectionObjectValue()._stoneAppearEffectTime);

			// 돈 아이템을 획득하게 처리하는 부분
			CreatureActivation targetActivation = target.GetComponent<CreatureActivation>();
			// Only NormalNPC and BigBossNPC creatures can award gold, and the treasure effect
			// appears only when AcquireGold returns more than 0.
			bool isShowMeTheMoney = false;
			GameObject moneyEffect = null;
			if (targetActivation.creatureType == CreatureType.BigBossNPC
			|| targetActivation.creatureType == CreatureType.NormalNPC)
			{
				if (targetActivation.AcquireGold() > 0)
				{
					isShowMeTheMoney = true;
				}
			}
			if (isShowMeTheMoney)
			{
				moneyEffect = ResourceLoader.CreatePrefab("EffectCombat/", "eff_get_treasure_01", target.transform.position);
				Util.SetSortingLayer(moneyEffect, "EffectUpper");
			}

			// 투명도 화면에서 사라지는거 처리
			CreatureAlphaControl alphaControl = target.GetCreatureAlphaControl();
			alphaControl.alphaProcessTime = this.creatureAppearTime;
			alphaControl.startAlpha = 1f;
			alphaControl.endAlpha = 0f;			
			if( target.IsReviveAbility() )
			{
				alphaControl.SetOnCompleteFunc(target.GetCreatureAbility().Revive);
			}			
			alphaControl.StartAlphaControl();
			target.GetAttackArrow().RunArrowAlpha(1f,0f, this.creatureAppearTime);
			
			yield return new WaitForSeconds(this.GetDirectionObjectValue()._stoneAppearEffectDestroyDelay);				
			Destroy(appearEffect);
			Destroy(moneyEffect);
		}
		
		/// <summary>
		/// When the dead creature drops another creature, a stone appears, plays the drop sound,
		/// flies to the bag and the creature is deactivated. Otherwise the creature is deactivated
		/// after the fade, unless it can revive or is already reviving.
		/// </summary>
		private IEnumerator ProduceDieStep02(CreatureActivation target)
		{
			int dropCreatureTableId = target.GetDropCreatureTableId();
			if( -1 != dropCreatureTableId )
			{		
				// 드랍되는 돌이 위에서 내려오는 모션 빌드
				string dropObjName = TableCreature.GetDropImgName(dropCreatureTableId);
				Vector3 pos = target.transform.position;
				GameObject dropStone = ResourceLoader.CreatePrefab(Path.GetDungeonObjectFolder(dropObjName), dropObjName, pos);
				if (target.creatureType == CreatureType.BigBossNPC)
				{
					dropStone.transform.localScale = this.bigBossScale;
				}
				Util.SetSortingLayer(dropStone, "CreatureDropped");
				
				// 스톤이 나왔을 때 사운드가 추가됨.
				Util.PlaySound(_audioSource, _creatureDropSound, true);
				
				// Waits for the stone to appear and its drop animation to play before it starts
				// flying.
				yield return new WaitForSeconds(this.GetDirectionDieValue()._dieStoneAppearTime + this.GetDirectionDieValue()._dropAnimationTime);

				// move 이팩트 부분
				ProduceDropCreature(target.gameObject, dropStone, dropCreatureTableId);
				yield return new WaitForSeconds(this.dropMoveTime);
				Destroy(dropStone);
				
				// 배낭아이템 Direction
				GameHandler.gameMain.RunAcquireDirection(ResDirectionType.Bag);
				
				// 드랍 후 제거 처리
				target.gameObject.SetActive(false);
				
			}// end if
			else
			{
				// No drop: waits for the fade and the effect cleanup time. A creature that has the
				// revive ability, or is in StartRevive or Revive, stays active so the revive can
				// show it.
				yield return new WaitForSeconds(this.GetDirectionObjectValue()._creatureAppearAlphaTime + this.GetDirectionDieValue()._dieEffectDestroyTime);				
				// 한번만 리바이브 가능한 애들이 리바이브 시 어비스 되는 경우
				if( !target.IsReviveAbility() &&
					target.dieState != DieState.StartRevive &&
					target.dieState != DieState.Revive )
				{
					target.gameObject.SetActive(false);
				}
			}// end else
			
		}
		
		/// <summary>
		/// Sends the stone to the fixed drop target while shrinking it to 0.2 scale, both over
		/// dropMoveTime. ProduceDieStep02 destroys the stone after that same time.
		/// </summary>
		public void ProduceDropCreature(GameObject dieCreature, GameObject dropStone, int dropIndex)
		{
			iTween.MoveTo( dropStone, iTween.Hash(
				"position", 	this.dropMoveTarget,
				"easeType", 	iTween.EaseType.linear,
				"time", 		this.dropMoveTime,
				"OnComplete", 	"OnCompleteDropCreature",
				"OnCompleteTarget", this.gameObject
			));
			iTween.ScaleTo( dropStone, iTween.Hash(
				"scale", 	new Vector3( 0.2f, 0.2f, 0.2f ),
				"easeType", 	iTween.EaseType.linear,
				"time", 	this.dropMoveTime
			));
		}

		/// <summary>
		/// Prints the heal number, triggers the RecoveryIncrease ability and then calls the
		/// callback at once, without waiting for any animation.
		/// </summary>
		public void ProduceHealing(CreatureActivation target, int resultHeal, OnCompleteHeal onCompleteHealFunc)
		{
			GameHandler.damage.PrintHealing(target.transform.position, resultHeal);
			target.GetCreatureAbility().UseAbility(null, SkillSecondaryType.RecoveryIncrease);
			
			if (null != onCompleteHealFunc)
				onCompleteHealFunc.Invoke();
		}
		
		/// <summary>
		/// Brings a dead creature back: plays the effect, reactivates the creature, its jump child
		/// and its alpha control, and fades from 0 to 1 over dieProcessTime after stopping any fade
		/// still running.
		/// </summary>
		private void ProduceReviveCreature(CreatureActivation target, string effectName, EffectType effectType)
		{
			this.ShowCreatureEffect(effectName, target, effectType, 0f);

			target.gameObject.SetActive(true);
			target.GetJumpTransform().gameObject.SetActive(true);
			target.GetCreatureAlphaControl().gameObject.SetActive(true);
			target.GetCreatureAlphaControl().StopAlphaControl();
			target.GetCreatureAlphaControl().alphaProcessTime = this.dieProcessTime;
			target.GetCreatureAlphaControl().startAlpha = 0f;
			target.GetCreatureAlphaControl().endAlpha = 1f;
			target.GetCreatureAlphaControl().StartAlphaControl();
			target.GetAttackArrow().RunArrowAlpha(0f,1f, this.creatureAppearTime);
		}

		/// <summary>
		/// Stages an ability trigger by type and then opens the ability talk box for 2 seconds.
		/// Types not listed only get the talk box.
		/// </summary>
		public IEnumerator ProduceAbility(CreatureActivation attacker, SkillSecondaryType abilityType, int resultHeal)
		{
			int abilityIndex = attacker.GetCreatureAbility().GetAbilityIndex(abilityType);
			string effectName = TableCreatureSkill.GetActiveEffect(abilityIndex);
			string abilityName = TableCreatureSkill.GetName(abilityIndex);
			
			switch (abilityType)
			{
			case SkillSecondaryType.RecoveryIncrease://회복 스킬, 회복증가
				// 회복UI의 경우 공격changeTeam() 부분과 바로 일어나서 서로 과부화됨.
				yield return new WaitForSeconds( GameHandler.damage.baseDamageFontEffectTime );
				this.ShowCreatureEffect(effectName, attacker, EffectType.HealAbility, 0f);
				GameHandler.damage.PrintHealing(attacker.transform.position, resultHeal);
				break;
			case SkillSecondaryType.HotValue:
				this.ShowCreatureEffect(effectName, attacker, EffectType.HealAbility, 0f);
				GameHandler.damage.PrintHealing(attacker.transform.position, resultHeal);
				break;
			case SkillSecondaryType.Revive:
				// 부활 처리..
				this.ProduceReviveCreature(attacker, effectName, EffectType.Revive);
				yield return new WaitForSeconds(1f);
				// After a revive, the elemental field skill fires at the creature's first tile,
				// and the wait for it is capped at 2 seconds. For example, 3.5 becomes 2.0 and 1.2
				// stays 1.2. The dieState becomes Revive only after that wait.
				float time = GameHandler.dungon.UseFieldSkillByElemental(attacker.tileIndexArray[0]);
				if(time > 2f) time = 2.0f;
				yield return new WaitForSeconds(time);
				attacker.dieState = DieState.Revive;
				break;
			case SkillSecondaryType.Evasion:// 회피
				this.ShowCreatureEffect(effectName, attacker, EffectType.Ability, 0f);
				break;
			}
			attacker.OpenAbilityTalkBox(abilityName, 2.0f);
		}

#region 텍스트/전광판 출력
		/// <summary>
		/// Replaces any talk box the creature already shows, builds a new one under the dungeon
		/// text root (TalkBox_02 for abilities, TalkBox_01 otherwise) and places it above the
		/// creature. Big bosses use the larger boss height gap.
		/// </summary>
		public GameObject OpenTalkBox(string key, CreatureActivation target, float time, bool isAbility)
		{
			// 이미 출력되는 토크 박스 제거
			if (null != target.talkBoxObject)
			{
				target.talkBoxObject.SetActive(false);
				Destroy(target.talkBoxObject);
				target.talkBoxObject = null;
				target.talkBoxTransform = null;
			}
			
			GameObject talkBox = null;
			Vector2 talkBoxPos = Vector2.zero;
			Vector3 creaturePos = target.transform.position;
			
			if (isAbility)
			{
				talkBox = ResourceLoader.CreatePrefab("SystemPrefab", "TalkBox_02", _dungeonProcessTextRoot);
			}
			else
			{
				talkBox = ResourceLoader.CreatePrefab("SystemPrefab", "TalkBox_01", _dungeonProcessTextRoot);
			}
			
			if (target.creatureType == CreatureType.BigBossNPC)
			{
				talkBoxPos = new Vector2(creaturePos.x, creaturePos.y + this.GetDirectionTextValue()._talkboxHeightGapBoss);
			}
			else
			{
				talkBoxPos = new Vector2(creaturePos.x, creaturePos.y + this.GetDirectionTextValue()._talkboxHeightGap);
			}
			TalkBox talkBoxControl = talkBox.GetComponent<TalkBox>();
			talkBoxControl.OpenTalkBox(talkBoxPos, key, time, isAbility);
			
			return talkBox;
		}
#endregion
		
#region UI 표시 전광판 같은거
		/// <summary>
		/// Returns true and stages a pierce only when the attacker has the Pierce ability and the
		/// target finds a creature behind it. The effect is parented by team, rotated toward the
		/// attack direction, and the pierced creature takes its hit here.
		/// </summary>
		public bool ProducePierceEffect(CreatureActivation attacker, CreatureActivation target, AttackDir attackDir)
		{
			if (!attacker.GetCreatureAbility().HasAbility(SkillSecondaryType.Pierce))
			{
				return false;
			}

			CreatureActivation pierceTarget = target.FindPierceTarget(attacker, attackDir);
			if(null == pierceTarget)
			{
				return false;
			}
			
			int abilityIndex = attacker.GetCreatureAbility().GetAbilityIndex(SkillSecondaryType.Pierce);
			string effectName = TableCreatureSkill.GetActiveEffect(abilityIndex);
			
			GameObject pierceEffect = this.ShowCreatureEffect(effectName, attacker, EffectType.Ability, 0f);
			// pierce의 경우 오버라이드해서 Root의 깊이를 설정할 것이기 때문에
			// 오류가 발생되지 않게 한번더 처리함.
			this.SetEffectParentByTeam(pierceEffect, attacker);
			Util.SetSortingLayer(pierceEffect, "EffectUpper");
			
			// Maps the attack direction to a z rotation: Left 0, Right 180, Bottom 90, Top -90,
			// and the diagonals halfway between. Any other direction leaves the effect unrotated.
			float rotateZ = 0f;
			switch (attackDir)
			{
			case AttackDir.Bottom:
				rotateZ = 90f;
				break;
			case AttackDir.BottomLeft:
				rotateZ = 45f;
				break;
			case AttackDir.BottomRight:
				rotateZ = 135f;
				break;
			case AttackDir.Left:
				rotateZ = 0f;
				break;
			case AttackDir.Right:
				rotateZ = 180f;
				break;
			case AttackDir.Top:
				rotateZ = -90f;
				break;
			case AttackDir.TopLeft:
				rotateZ = -45f;
				break;
			case AttackDir.TopRight:
				rotateZ = -135f;
				break;
			}
			pierceEffect.transform.Rotate(0f, 0f, rotateZ);

			pierceTarget.UnderAttackPierce(attacker, attackDir);
			
			return true;
		}
#endregion
		
		/// <summary>
		/// Fades a dungeon object in from 0 to 1 and shakes it 10 units on x, both over
		/// statGameDelay.
		/// </summary>
		public void ProduceDungeonObject(GameObject dungeonObject)
		{
			CreatureAlphaControl alphaControl_dungeonObject = dungeonObject.GetComponent<CreatureAlphaControl>();
			alphaControl_dungeonObject.alphaProcessTime = this.statGameDelay;
			alphaControl_dungeonObject.startAlpha = 0f;
			alphaControl_dungeonObject.endAlpha = 1f;
			alphaControl_dungeonObject.StartAlphaControl();
			
			// 오브젝트 흔들림
			iTween.ShakePosition(dungeonObject, iTween.Hash(
				"x", 	10f,
				"time", this.statGameDelay
			));
		}
		
		/// <summary>
		/// Makes every living blue creature hop in place areaJumpCount times, one hop length apart.
		/// Creatures with 0 hp or already marked dead are skipped.
		/// </summary>
		public IEnumerator ProduceJumpArea()
		{
			for (int i = 0; i < this.areaJumpCount; i ++)
			{
				foreach(CreatureActivation playerCreature in GameHandler.gameData.blueTeamCreatures)
				{
					if( 0 == playerCreature.hp ) continue;
					if( playerCreature.isDie ) continue;
					
					this.ProduceJump(playerCreature, -1);
				}
				yield return new WaitForSeconds(_jumpUpDownTime);
			}
		}
		
		/// <summary>
		/// Hides the top UI and portraits, shows the boss warning on the last area or the next-area
		/// banner otherwise, and fades the grid out. The backgrounds scroll and the walls open
		/// while the party hops, then scrolling stops, the walls close, the grid fades back in and
		/// the completion delegate runs.
		/// </summary>
		public IEnumerator ProduceMoveArea()
		{
			// 아이템 이탈 알림
			GameHandler.gameMain.RunAcquireDirection(ResDirectionType.Area);
			
			// 왼쪽(우측) 이탈하(오)는 알림
			// UI 사라짐.
			GameHandler.gameMain.ShowTopUI(false, this.setTopUITweenTime);
			GameHandler.gameMain.ShowPortraits(false, this.setTopUITweenTime);
			if (GameHandler.gameData.isLastArea)
				this.ShowAnimationText(AnimTextType.BossAreaWarning);
			else
				this.ShowAnimationText(AnimTextType.NextArea);
			GameHandler.dungon.FadeOutTileGrid();

			foreach(GameObject scrollObject in _mapScrollObjects )
			{
				iTween.Resume(scrollObject);
			}
			iTween.MoveTo( _mapWallLeftObject, iTween.Hash(
				"x", 	-700f,
				"easeType", iTween.EaseType.easeInQuad,
				"time", 		this.GetDirectionDungonValue()._wallMoveTime
			));
			iTween.MoveTo( _mapWallRightObject, iTween.Hash(
				"x", 		700f,
				"easeType", iTween.EaseType.easeInQuad,
				"time", 		this.GetDirectionDungonValue()._wallMoveTime
			));	

			// This wait matches the ProduceJumpArea length. For example, 3 hops of 0.6 s wait 1.8
			// s.
			yield return new WaitForSeconds(_jumpUpDownTime * this.areaJumpCount );

			// 스크롤 멈춤
			foreach( GameObject scrollObject in _mapScrollObjects )
			{
				iTween.Pause(scrollObject);
			}
			iTween.MoveTo( _mapWallLeftObject, iTween.Hash(
				"x", 		-300f,
				"easeType", iTween.EaseType.easeOutQuad,
				"time", 		this.GetDirectionDungonValue()._wallMoveTime
			));
			iTween.MoveTo( _mapWallRightObject, iTween.Hash(
				"x", 	300f,
				"easeType", iTween.EaseType.easeOutQuad,
				"time", 		this.GetDirectionDungonValue()._wallMoveTime
			));	
			
			GameHandler.dungon.FadeInTileGrid();

			// 타일 위치 교체
			this.OnCompleteMoveScrollTile();

			yield return null;
		}
		
		/// <summary>
		/// Puts the base tile root back at the world origin.
		/// </summary>
		private void OnCompleteMoveBaseTile()
		{
			this._tileSpritesBaseRoot.transform.position = new Vector3(0, 0, 0);
		}
		private void OnCompleteMoveScrollTile()
		{
			if (null != this._onCompleteMoveAreaFunc)
				this._onCompleteMoveAreaFunc();
		}

		/// <summary>
		/// Grows the boss in three queued scale steps and shakes the camera. Only x and y are
		/// scaled, and the guard flag makes repeat calls return at once.
		/// </summary>
		public void ProduceBigbossAppear(CreatureActivation bigBoss)
		{
			if (this._isCompleteBossApeear) return;
			_isCompleteBossApeear = true;
			
			GameHandler.gameMain.HideBigBossPortrait(false, 0f);
			
			float bigBossRunTime = this.bigBossAppearTime;
			float delay = this.bigBossAppearDlay;
			
			Vector3 originScale = bigBoss.transform.localScale;
			Vector3 currentScale = originScale;
			currentScale.x *= GameHandler.direction.bigBossScale.x;
			currentScale.y *= GameHandler.direction.bigBossScale.y;

			// Example with bigBossAppearTime T = 1 and bigBossAppearDlay D = 0.5. Step one scales
			// to original × bigBossScale from 0.5 to 1.5 s. Step two eases back to 0.8 of that
			// from 1.5 to 1.8 s. Step three goes to twice the transform's scale as read again
			// after step two is queued, from 1.8 to 2.1 s.
			for(int j = 0; j < 3; j ++)
			{
				iTween.ScaleTo( bigBoss.gameObject, iTween.Hash(
					"x", 	currentScale.x,
					"y", 	currentScale.y,
					"easeType", iTween.EaseType.linear,
					"time", 		bigBossRunTime,
					"delay", 		delay,
					"islocal", 	true
				));
				if( j == 0 )
				{
					bigBossRunTime = 0.3f;
					delay += this.bigBossAppearTime;
					currentScale.x *= 0.8f;
					currentScale.y *= 0.8f;
				}else if( j == 1 )
				{
					bigBossRunTime = 0.3f;
					delay += bigBossRunTime;
					currentScale = bigBoss.transform.localScale;
					currentScale.x *= 2.0f;
					currentScale.y *= 2.0f;
				}
			}

			// The timer lasts bigBossRunTime + delay, which is the end of the last step (2.1 s in
			// the example), and then fires the appear delegate.
			iTween.ValueTo( this.gameObject, iTween.Hash(
					"from", 	0f,
					"to", 		bigBossRunTime + delay,
					"time", 	bigBossRunTime + delay,
					"onupdate", "OnUpateProduceBigBossAppear",
					"OnComplete", "OnCompleteProduceBigBossAppear",
					"OnCompleteTarget", this.gameObject
			));

			this.ProduceShakeCamera(CameraShakeType.BigBossAppear, 0, 0, 1.0f);
		}
		
		private void OnUpateProduceBigBossAppear()
		{
		}

		private void OnCompleteProduceBigBossAppear()
		{
			if (null != _onCompleteBigBossApeear)
				_onCompleteBigBossApeear();
		}

		/// <summary>
		/// Moves the current-tile mark toward an AI's chosen tile over aiPreDelayTime. The tween is
		/// named so StopProducePreviousTileMarkForAI can cancel it.
		/// </summary>
		public void ProducePreviousTileMarkForAI(Vector3 position)
		{
			iTween.MoveTo( _currentTileMark, iTween.Hash(
				"name", "ProducePreviousTileMarkForAI",
				"position", 		position,
				"time", 			this.aiPreDelayTime,
				"OnCompleteTarget", _currentTileMark
			));
		}

		public void StopProducePreviousTileMarkForAI()
		{
			iTween.StopByName(_currentTileMark, "ProducePreviousTileMarkForAI");
		}

		public void ProduceWin()
		{
			StartCoroutine(this.ProduceWinCoroutine());
		}
		
		/// <summary>
		/// The CombatBigboss tutorial dungeon goes straight to the contents scene. Otherwise,
		/// battle-field games show the PvP win banner; other regions except Raid update gains and
		/// show the clear banner; Raid shows no banner. Every branch but the tutorial waits
		/// dungeonClearTextTime before opening the result.
		/// </summary>
		public IEnumerator ProduceWinCoroutine()
		{
			TutorialNo tutorialNo = TableDungeon.GetGameTutorialNo(GameHandler.gameData._currentDungeonNo);
			if (tutorialNo == TutorialNo.CombatBigboss)
			{
				GameHandler.gameMain.GotoContentsScene();
			}
			else
			{
				if (GameHandler.gameData.regionType == RegionType.BattleField)
				{
					this.ShowAnimationText(AnimTextType.WinPvP);
				}
				else if (GameHandler.gameData.regionType != RegionType.Raid)
				{
					GameHandler.gameData.UpdateGainData();
					this.ShowAnimationText(AnimTextType.ClearDungeon);
				}
				yield return new WaitForSeconds (this.dungeonClearTextTime);				
				GameHandler.gameMain.OpenResult();
			}
		}

		/// <summary>
		/// Raid opens the result at once. Other regions show the PvP lose or the defeat banner and
		/// wait dungeonClearTextTime first.
		/// </summary>
		public IEnumerator ProduceDefeatCoroutine()
		{
			if (GameHandler.gameData.regionType != RegionType.Raid)
			{
				if (GameHandler.gameData.regionType == RegionType.BattleField)
				{
					this.ShowAnimationText(AnimTextType.LosePvP);
				}
				else
				{
					this.ShowAnimationText(AnimTextType.Defeat);
				}
				yield return new WaitForSeconds (this.dungeonClearTextTime);
			}

			GameHandler.gameMain.OpenResult();
		}

		/// <summary>
		/// Shows the draw banner and waits. The CombatBigboss tutorial then waits 5 more seconds
		/// and returns to the contents scene; otherwise the result opens.
		/// </summary>
		public IEnumerator ProduceDrawCoroutine()
		{
			this.ShowAnimationText(AnimTextType.DrawPvP);
			yield return new WaitForSeconds (this.dungeonClearTextTime);
			
			TutorialNo tutorialNo = TableDungeon.GetGameTutorialNo(GameHandler.gameData._currentDungeonNo);
			if (tutorialNo == TutorialNo.CombatBigboss)
			{
				yield return new WaitForSeconds(5f);
				GameHandler.gameMain.GotoContentsScene();
			}
			else
			{
				GameHandler.gameMain.OpenResult();
			}
		}

		/// <summary>
		/// Shows the give-up banner, waits dungeonClearTextTime and opens the result.
		/// </summary>
		public IEnumerator ProduceGiveupCoroutine()
		{
			this.ShowAnimationText(AnimTextType.GiveUp);
			yield return new WaitForSeconds (this.dungeonClearTextTime);
			
			GameHandler.gameMain.OpenResult();
		}
		
#region Develop Continue	
		/// <summary>
		/// Marks the game as continuing after a full wipe and saves that flag before the restore
		/// sequence starts, so the flag is in place while creatures land.
		/// </summary>
		public void ContinueGame()
		{
			GameHandler.gameData.isContinueGameByAllDie = true;
			GameHandler.gameData.UpdateSaveCashingData();

			this.AliveAllPlayerCreature();
		}
		public void AliveAllPlayerCreature()
		{
			StartCoroutine(this.AliveAllPlayerCreatureCoroutine());
		}
		/// <summary>
		/// Restores the battle after every player creature died. UI returns in parallel while
		/// leftovers are cleared; then enemies hop back to their posts, the friend slot is rebuilt,
		/// players revive and refill HP, field skill and objects run, and the player turn begins
		/// with state reset and saved.
		/// </summary>
		private IEnumerator AliveAllPlayerCreatureCoroutine()
		{
			StartCoroutine(GameHandler.gameMain.StartGameShowUICoroutine(this.setTopUITweenTime, this.showTopUIWaitTime));
			
			GameHandler.dungon.DestroyDungeonObjects();
			this.DestroyDropObjects();
			DestroyAllEffect();
			this.DestroyAllFontText();
			int tileId = -1;
			// Each enemy's abilities are reset and the enemy hops back. A big boss returns to the
			// first B-team spawn point of the current area; the others go to the tile for their
			// formation. Each hop is waited in full, then 0.25 s more after the last.
			foreach(CreatureActivation enemy in GameHandler.gameData.redTeamCreatures)
			{
				enemy.GetCreatureAbility().ResetAbility();
				
				if(enemy.creatureType == CreatureType.BigBossNPC)
				{
					int spawnPointNo = TableArea.GetSpawnPointNo(GameHandler.gameData.currentAreaNo);
					List<int> tileIndexes = TableCreatureSpawnPoint.GetBTeamSpawnPointList( spawnPointNo );
					tileId = tileIndexes[0];
				}else
				{
					tileId = StorageDungeon.GetTileIndexByFormation(enemy.formation, enemy.teamSide);
				}
				this.ProduceJump(enemy, tileId);
				yield return new WaitForSeconds(_jumpUpDownTime);
			}
			yield return new WaitForSeconds(_jumpUpDownTime + 0.25f);
			
			// 프렌드 제거
			Formation friendFormation = Formation.None;
			// Only the first Friend creature is removed. It is taken out of the list and the loop
			// breaks at once, so the foreach never advances over the changed list.
			int  friendTileIndex = -1;
			foreach(CreatureActivation player in GameHandler.gameData.blueTeamCreatures)
			{				
				if( player.creatureType == CreatureType.Friend )
				{
					friendFormation = player.formation;
					friendTileIndex = player.tileIndexArray[0];
					GameObject.Destroy(player.gameObject);
					 
					GameHandler.gameData.blueTeamCreatures.Remove(player);
					break;
				}
			}
			if( friendFormation != Formation.None )
			{
				// When the deck still has a creature for that formation, a replacement is created
				// on the friend's old tile in its dead state and the team list is re-sorted by
				// formation. Otherwise, only the portrait at that formation index is cleared.
				CreatureData preparedCreature =  FormationDeck.current.GetCreatureData(friendFormation);
				// 덱에 아군이 있음
				if( null != preparedCreature )
				{
					CreatureActivation newFriendCreature = GameHandler.creature.CreatePrevCreatureForFreind(preparedCreature, friendTileIndex, friendFormation, TeamEnum.BlueTeam);
					newFriendCreature.DieForReconnect();
					GameHandler.gameData.blueTeamCreatures.Sort(delegate(CreatureActivation creature01, CreatureActivation creature02) { 
						return creature01.formation.CompareTo(creature02.formation); 
					});
				}// 덱에 아군이 없음
				else
				{
					// Portrait UI 지우기
					GameHandler.gameMain.userPortraits[(int)friendFormation].SetPortrait(null);
				}
			
			}
			// Each player is reactivated, cleared of death and situation state, moved to its
			// formation tile and revived visually. Portrait state, abilities and the health gauge
			// are reset half a second later.
			foreach (CreatureActivation player in GameHandler.gameData.blueTeamCreatures)
			{
				player.gameObject.SetActive(true);
				player.GetJumpTransform().gameObject.SetActive(true);
				
				player.dieState = DieState.None;
				player.situation = Situation.None;
				tileId = StorageDungeon.GetTileIndexByFormation(player.formation, player.teamSide);
				player.Move(tileId, false);				
				
				ProduceReviveCreature(player, "eff_ability_revive_01", EffectType.Normal);				
				
				yield return new WaitForSeconds(0.5f);
				player.GetCreatureskill().SetPortraitState(false);
				player.GetCreatureAbility().ResetAbility();				
				player.GetCreatureHealthGauge().SetActiveHealthGauge(true);
			}
			yield return new WaitForSeconds(0.25f);
			// HP is refilled to the maximum one creature every 0.25 s, and only then is isDie
			// cleared.
			foreach (CreatureActivation player in GameHandler.gameData.blueTeamCreatures)
			{
				player.IncreaseHP(player.maxHP);
				player.isDie = false;
				yield return new WaitForSeconds(0.25f);
			}
			
			CreatureSkill.ApplyLeaderSkillAllCreature();
			
			yield return new WaitForSeconds(1f);
			// Waits for as long as the elemental field skill reports, with 1 second of padding on
			// each side.
			yield return new WaitForSeconds(GameHandler.dungon.UseFieldSkillByElemental(-1));
			yield return new WaitForSeconds(1f);
			
			yield return new WaitForSeconds(this.dungeonObjectCreatePrepareTime);
			GameHandler.dungon.CreateConstructObject();
			GameHandler.dungon.CreateConsumableObject();
			
			yield return new WaitForSeconds(this.statGameDelay);
			
			this.ShowAnimationText(AnimTextType.PlayerTurn);
			yield return new WaitForSeconds(this.setTeamturnTextTime);
			
			// Hands the turn to the blue team in the SelectTile state, clears the continue flag
			// and the dead-NPC list, and saves. The flag set in ContinueGame stays up for the
			// whole sequence.
			GameHandler.gameData.currentTeam = TeamEnum.BlueTeam;
			GameHandler.gameData.combatState = CombatState.SelectTile;
			GameHandler.gameData.combatStatePrev = CombatState.None;		
			GameHandler.gameData.isContinueGameByAllDie = false;
			GameHandler.gameData.deadNpcCreatures.Clear();
			
			GameHandler.gameData.UpdateSaveCashingData();
			
			if (GameHandler.gameData.isPlayerAIMode && null != this._aiProcessDelegate)
			{
				this._aiProcessDelegate();
			}
		}
#endregion Develop Continue
		
#region Raid
		/// <summary>
		/// Starts the raid finishing effect, waits the wide-area run time and sends the raid
		/// result. The damage is applied by the effect coroutine after its own random delays.
		/// </summary>
		public IEnumerator RaidLastAttackCoroutine()
		{
			StartCoroutine(this.ProduceLastAttackSkill());
			yield return new WaitForSeconds(this.GetDirectionSkilllValue()._activeSkillWideAreaRunTime);
			
			GameHandler.gameMain.SendRaidResult();
		}
		private IEnumerator ProduceLastAttackSkill()
		{
			CreatureActivation bigBoss = GameHandler.gameData.redTeamCreatures[0];
			int skillId = TableRaidList.GetGemAttackIndex(GSingleton<StorageDungeon>.instance.currentRaidTableNo);
			string effectName = TableCreatureSkill.GetActiveEffect(skillId);
			
			GameObject skillEffect = null;
			// Scatters one effect at each of the eleven shuffled positions, with a random 0–0.3 s
			// pause after each. Every effect is parented under the skill effect root so
			// DestroySkillEffect can clear them. The boss is taken to be the first red-team
			// creature.
			Vector3 randomPosition = Vector3.zero;
			
			// 각 방향의 최대 갯수는 동일하므로 하나의 FOR문으로만 체크 가능.
			for(int i = 0 ; i < _posArray.Count ; i ++)
			{
				randomPosition.x = _posArray[_xPosArrayIndexes[i]];
				randomPosition.y = _posArray[_yPosArrayIndexes[i]];
				skillEffect = ResourceLoader.CreatePrefab("EffectCombat/", effectName, randomPosition);
				Util.SetSortingLayer(skillEffect, "EffectUpper");
				skillEffect.transform.parent = _skillEffectRoot;
				
				float delay = Random.Range(0.0f, 0.3f);
				yield return new WaitForSeconds (delay);
			}
			
			// Damage처리부분. 최종 대미지를 구해서 보스에게 값 적용시키기.
			float resultDamage = 0;
			// Worked example: base 1000 × elemental rate 1.5 = 1500; minus defense 200 = 1300; ×
			// (1 − 0.1 reduction) = 1170; plus (level 3 − 1) × increase 50 = 1270. A result of 0
			// or below is raised to 1.
			float elementalValue 
				= CreatureDamageBase.GetElementalRate(TableCreatureSkill.GetElemental(skillId), bigBoss.elemental);
			resultDamage = TableCreatureSkill.GetResultByValue(skillId);
			resultDamage *= elementalValue;				// 속성 데미지 보정
			resultDamage -= bigBoss.defense;			// 공격력 - 방어력 보정
			resultDamage *= 1.0f - bigBoss.leaderBuffData._damageReduce;		// 보스 리더스킬 방어력 피해량 감소 보정
			resultDamage += (bigBoss.level - 1) * TableCreatureSkill.GetIncreaseValue(skillId);	// 레벨 데미지 보정
			if( 0 >= resultDamage ) resultDamage = 1;
			
			bigBoss.DecreaseHP( resultDamage );
			bigBoss.UnderAttackBySkill(null, skillId);
			GameHandler.damage.PrintSkillDamage(skillId, bigBoss.transform.position, resultDamage, 0.5f );
		}
#endregion
		
		
		/// <summary>
		/// Spawns attackCount hit effects spaced one underAttackEffectDelay apart, each further
		/// along the line from attacker to target. Without an attacker, every hit sits on the
		/// target. A failed prefab load skips that hit without the wait or the gap step.
		/// </summary>
		public IEnumerator ProduceUnderAttackEffect(string effectName, CreatureActivation attacker, CreatureActivation target, int attackCount)
		{
			float pos_Gap = 0.7f;
			Vector3 underAttackEffectPosition = Vector3.zero;
			GameObject effectObject = null;
			for(int i = 0 ; i < attackCount ; i++)
			{
				if( null != attacker )
				{
					// The gap starts at 0.7 and grows by 0.1 per hit. With the attacker at x 0 and
					// the target at x 100, hits land at x 70, 80 and 90.
					underAttackEffectPosition = GetUnderAttackEffectPosition(attacker.gameObject, target.gameObject, pos_Gap);
				}else
				{
					underAttackEffectPosition = target.transform.position;
				}
				effectObject = ResourceLoader.CreatePrefab("EffectCombat/", effectName, underAttackEffectPosition);
				
				if (null == effectObject)
				{
					continue;
				}
				
				Util.SetSortingLayer(effectObject, "EffectUpper");
				
				// 이팩트 깊이를 나누는 처리
				this.SetEffectParentByTeam(effectObject, attacker);
				
				yield return new WaitForSeconds(this.underAttackEffectDelay);
				
				pos_Gap += 0.1f;
			}
		}
		
		
#region Direction Camera
		/// <summary>
		/// Records the main camera and the UI camera along with their starting orthographic sizes;
		/// every later zoom is relative to these sizes.
		/// </summary>
		private void InitializeDirectionCamera()
		{
			_mainCamera = Camera.main;
			_uiCamera = GameObject.Find("UI Root").transform.FindChild("UICamera").GetComponent<Camera>();
			_mainCameraOrthoSize = _mainCamera.orthographicSize;
			_uiCameraOrthoSize = _uiCamera.orthographicSize;
		}
		
		/// <summary>
		/// Puts both cameras back to the orthographic sizes recorded in InitializeDirectionCamera.
		/// </summary>
		public void ResetCameraOrthoSize()
		{
			// 시작시 카메라 Ortho값 초기화 처리
			_mainCamera.orthographicSize = _mainCameraOrthoSize;
			_uiCamera.orthographicSize = _uiCameraOrthoSize;
		}
#region ShakeCamera
		// 크리티컬 발동을 위해 추가됨.(양옆 외의 상하로 카메라 흔들림) 
		public void ProduceShakeCamera(CameraShakeType type, float x = 0f, float y = 0f, float time = 1f, iTween.LoopType loop = iTween.LoopType.none)
		{
			// 흔들기 도중에 실행됨으로 카메라 idleState인 경우 다시 흔들림 처리
			this.OnCompleteProduceShakeCamera();
			
			// 시간 및 처리방식 설정
			// 강약을 다양하게 처리하기 위해.. 각 처리를 구분함.
			float x1 = 0f;
			float y1 = 0f;
			float runTime = 0f;
			iTween.LoopType loopType = iTween.LoopType.none;
			// Preset shakes take their amplitude and duration from the camera values. NormalAttack
			// and BigBossAppear shake on y only; CriticalAttack and RangeSkill shake on both axes.
			// Managed uses the x, y, time and loop arguments; the other types ignore them.
			switch (type)
			{
			case CameraShakeType.NormalAttack:
				y1 = this.cameraShakeForAttack;
				runTime = this.GetDirectionCameraValue()._cameraShakeTimeForAttack;
				break;
			case CameraShakeType.CriticalAttack:
				x1 = this.cameraShakeForCritical;
				y1 = this.cameraShakeForCritical;
				runTime = this.GetDirectionCameraValue()._cameraShakeTimeForCritical;
				break;
			case CameraShakeType.RangeSkill:
				x1 = this.cameraShakeForRangeSkill;
				y1 = this.cameraShakeForRangeSkill;
				runTime = this.GetDirectionCameraValue()._cameraShakeTimeForRangeSkill;
				break;
			case CameraShakeType.BigBossAppear:
				y1 = this.cameraShakeForBigBossAppear;
				runTime = this.GetDirectionCameraValue()._cameraShakeTimeForBigBossAppear;
				break;
			case CameraShakeType.Managed:
				x1 = x;
				y1 = y;
				runTime = time;
				loopType = loop;
				break;
			}
			
			// The shake is named and moves the main camera's local position. Its completion resets
			// the camera to local zero, unless a critical zoom is active.
			iTween.ShakePosition(Camera.main.gameObject, iTween.Hash(
				"name", 	"ProduceShakeCamera",
				"amount", 	new Vector3(x1, y1, 0),
				"islocal", 	true,
				"time", 	runTime,
				"looptype", loopType,
				"oncomplete", "OnCompleteProduceShakeCamera",
				"oncompletetarget", this.gameObject
			));
		}

		private void OnCompleteProduceShakeCamera()
		{
			if (_isCriticalZoomIn) return;
			Camera.main.transform.localPosition = new Vector3(0, 0, 0);
		}
#endregion
#region ShakeObject
		/// <summary>
		/// Shakes a target on x by creatureShakeLength. A boss jump move shakes for twice
		/// creatureShakeTime.
		/// </summary>
		public void ProduceShake(GameObject target, bool isBossJumpMove)
		{
			if (isBossJumpMove)
			{
				iTween.ShakePosition(target, iTween.Hash(
					"x", 	this.creatureShakeLength,
					"time", this.creatureShakeTime * 2f
				));
			}
			else
			{
				iTween.ShakePosition(target, iTween.Hash(
					"x", 	this.creatureShakeLength,
					"time", this.creatureShakeTime
				));
			}
		}
#endregion
#region ZoomObject
		/// <summary>
		/// Returns 0 during an in-game replay. The first call zooms both cameras and pans toward
		/// the attacker, then returns a fixed 0.5. A call while already zoomed only pans and
		/// returns the zoom-in time. Big bosses use their world position and the boss zoom rate;
		/// others use their first tile's local position.
		/// </summary>
		public float CriticalDirectionZoomIn(CreatureActivation attacker)
		{
			if (GameHandler.gameData.processorType == ProcessorType.InGameReplay) return 0f;

			float zoomInRate = this.GetDirectionCameraValue()._cameraZoomRate;
			Vector3 attackPosition;
			if (attacker.creatureType == CreatureType.BigBossNPC)
			{
				attackPosition = attacker.transform.position;
				zoomInRate = this.GetDirectionCameraValue()._cameraZoomRateBigBoss;
			}
			else
			{
				attackPosition = GameHandler.gameData.GetTileInfo(attacker.tileIndexArray[0]).transform.localPosition;
			}

			if (_isCriticalZoomIn)
			{
				this.CameraMoveIn(attackPosition, this.GetDirectionCameraValue()._cameraZoomInTime);
				return this.GetDirectionCameraValue()._cameraZoomInTime;
			}
			
			_isCriticalZoomIn = true;
			this.CameraZoomIn(zoomInRate, this.GetDirectionCameraValue()._cameraZoomInTime);
			this.CameraMoveIn(attackPosition, this.GetDirectionCameraValue()._cameraZoomInTime);
			return 0.5f;
		}
		
		/// <summary>
		/// Returns 0 during a replay or when no zoom is active. Otherwise it clears the flag, zooms
		/// both cameras out, pans them back to local zero and returns the zoom-out time.
		/// </summary>
		public float CriticalDirectionZoomOut()
		{
			if (GameHandler.gameData.processorType == ProcessorType.InGameReplay) return 0f;
			if (!_isCriticalZoomIn) return 0f;
			
			Vector3 defaultPos = new Vector3(0, 0);
			_isCriticalZoomIn = false;
			
			this.CameraZoomOut(this.GetDirectionCameraValue()._cameraZoomOutTime);
			this.CameraMoveOut(defaultPos, this.GetDirectionCameraValue()._cameraZoomOutTime);
			
			return this.GetDirectionCameraValue()._cameraZoomOutTime;
		}

		/// <summary>
		/// Pans the main and UI cameras together so world and UI stay aligned.
		/// </summary>
		private void CameraMoveIn(Vector3 targetPos, float time)
		{
			this.CameraMoveInImpl(_mainCamera, targetPos, time);
			this.CameraMoveInImpl(_uiCamera, targetPos, time);
		}

		/// <summary>
		/// Clamps the pan target to ±30 on x and y; z is kept. For example, (45, -50) becomes (30,
		/// -30).
		/// </summary>
		private void CameraMoveInImpl(Camera camera, Vector3 targetPos, float time)
		{
			float ohterValue = 30f;
			if(targetPos.x > ohterValue)
			{
				targetPos.x = ohterValue;
			}
			if( targetPos.x < -ohterValue)
			{
				targetPos.x = -ohterValue;
			}
			if(targetPos.y > ohterValue)
			{
				targetPos.y = ohterValue;
			}
			if( targetPos.y < -ohterValue)
			{
				targetPos.y = -ohterValue;
			}
			iTween.MoveTo( camera.gameObject, iTween.Hash(
				"position", targetPos,
				"easeType", iTween.EaseType.easeInQuad,
				"islocal", true,
				"time", time
			));
		}

		/// <summary>
		/// Eases both cameras back to the given local position with the same duration.
		/// </summary>
		private void CameraMoveOut(Vector3 targetPos, float time)
		{
			this.CameraMoveOutImpl(_mainCamera, targetPos, time);
			this.CameraMoveOutImpl(_uiCamera, targetPos, time);
		}

		private void CameraMoveOutImpl(Camera camera, Vector3 targetPos, float time)
		{
			iTween.MoveTo( camera.gameObject, iTween.Hash(
				"position", targetPos,
				"easeType", iTween.EaseType.easeOutQuad,
				"islocal", true,
				"time", time
			));
		}
#endregion
#region BlackBackground
		/// <summary>
		/// Tweens a value from 0 to 1 with ease-in and sends each value to OnUpdateBlackBgAlpha on
		/// this object.
		/// </summary>
		public void BlackBgFadeIn(float time)
		{
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", 		0f,
				"to", 			1f,
				"time", 		time,
				"easeType", 	"easeInQuad",
				"onupdatetarget", this.gameObject,
				"onupdate", 	"OnUpdateBlackBgAlpha"
			));
		}

		/// <summary>
		/// Tweens the value from 1 back to 0 and calls OnCompleteBlackBgFadeOut at the end.
		/// </summary>
		public void BlackBgFadeOut(float time)
		{
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", 		1f,
				"to", 			0f,
				"time", 		time,
				"easeType", 	"easeOutQuad",
				"onupdatetarget", 	this.gameObject,
				"onupdate", 	"OnUpdateBlackBgAlpha",
				"oncompletetarget", this.gameObject,
				"oncomplete", 	"OnCompleteBlackBgFadeOut"
			));
		}
		
		private void OnUpdateBlackBgAlpha(float alpha)
		{
		}
		
		private void OnCompleteBlackBgFadeOut()
		{
		}
#endregion		
#region ZoomObject		
		/// <summary>
		/// Hides the top UI and portraits over the same time, then zooms both cameras by rate.
		/// </summary>
		public void CameraZoomIn(float rate, float time)
		{
			GameHandler.gameMain.ShowTopUI(false, time);
			GameHandler.gameMain.ShowPortraits(false, time);
			
			this.CameraZoomInImpl(_mainCamera, rate, time, true);
			this.CameraZoomInImpl(_uiCamera, rate, time, false);
		}
		
		public void CameraZoomOut(float time)
		{			
			this.CameraZoomOutImpl(_mainCamera, time, true);
			this.CameraZoomOutImpl(_uiCamera, time, false);			
        }

		/// <summary>
		/// Tweens from the recorded base size to base × rate; for example, 320 × 0.8 goes to 256.
		/// Each value goes to OnUpdateOrthoSize on the camera's own GameObject, so a component
		/// there must apply it.
		/// </summary>
		private void CameraZoomInImpl(Camera camera, float rate, float time, bool isMainCamera)
		{
			float orthoSize = 0f;
			if (isMainCamera)
			{
				orthoSize = _mainCameraOrthoSize;
			}
			else
			{
				orthoSize = _uiCameraOrthoSize;
			}
			
			iTween.ValueTo(camera.gameObject, iTween.Hash(
				"from", 		orthoSize,
				"to", 			orthoSize * rate,
				"time", 		time,
				"easeType", 	"easeInQuad",
				"onupdatetarget", camera.gameObject,
				"onupdate", 	"OnUpdateOrthoSize"
			));
		}

		/// <summary>
		/// Tweens from the camera's current size to the configured cameraOrthoSize. At the end,
		/// OnCompleteZoomOut receives the camera itself.
		/// </summary>
		private void CameraZoomOutImpl(Camera camera, float time, bool isMainCamera)
		{
			float orthoSize = 0f;
			orthoSize = this.cameraOrthoSize;
			
			iTween.ValueTo(camera.gameObject, iTween.Hash(
				"from", 		camera.orthographicSize,
				"to", 			orthoSize,
				"time", 		time,
				"easeType", 	"easeOutQuad",
				"onupdatetarget", camera.gameObject,
				"onupdate", 	"OnUpdateOrthoSize",
				"OnCompleteTarget", this.gameObject,
				"OnComplete", 	"OnCompleteZoomOut",
				"OnCompleteParams", camera
			));
		}
		
		/// <summary>
		/// Runs once for each camera. The size snaps to the value recorded for the main camera or
		/// the UI camera, and the top UI and portraits are shown again, so those two calls happen
		/// twice per zoom-out.
		/// </summary>
		private void OnCompleteZoomOut(System.Object cameraObject)
		{
			Camera camera = (Camera)cameraObject;
			if (camera == Camera.main)
			{
				camera.orthographicSize = _mainCameraOrthoSize;
			}
			else
			{
				camera.orthographicSize = _uiCameraOrthoSize;
			}
			
			// ui 복원
			GameHandler.gameMain.ShowTopUI(true, this.GetDirectionCameraValue()._cameraZoomOutTime);
			GameHandler.gameMain.ShowPortraits(true, this.GetDirectionCameraValue()._cameraZoomOutTime);
		}
#endregion		
		/// <summary>
		/// Skill Range에 있는 Mark를 모두 숨긴다.
		/// </summary>
		public void HideAllTargetMark()
		{
			// Visits every tile in the game's tile table, not only the tiles of one skill's range.
			foreach (KeyValuePair<int, Tile> tile in GameHandler.gameData.tileInfos)
			{
				tile.Value.EnableTargetMark(false);
			}
		}
#endregion		
#region 마크 관련
		/// <summary>
		/// Looks up the tile by id. A missing tile gives null, which the overload below ignores
		/// when showing.
		/// </summary>
		public void ShowCurrentTileMark(int tileId, bool isActive)
		{
			Tile tile = GameHandler.gameData.GetTileInfo(tileId);
			this.ShowCurrentTileMark(tile, isActive);
		}
		
		/// <summary>
		/// When showing, the mark sits on the big-boss tile at full scale for a boss, or on the
		/// tile at half scale otherwise. Hiding moves the mark to the origin before deactivating
		/// it.
		/// </summary>
		public void ShowCurrentTileMark(Tile tile, bool isActive)
		{
			if (isActive)
			{
				if (null == tile)
				{
					return;
				}
				
				CreatureActivation creature = tile._linkedCreature;
				if (null != creature)
				{
					if ( creature.creatureType == CreatureType.BigBossNPC )
					{
						_currentTileMark.transform.position = GameHandler.gameData.GetBigBossTilePos(tile._tileId);
						_currentTileMark.transform.localScale = new Vector3(1f, 1f, 1f);
					}
					else
					{
						_currentTileMark.transform.position = tile.transform.position;
						_currentTileMark.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
						
					}
				}
				else
				{
					_currentTileMark.transform.position = tile.transform.position;
					_currentTileMark.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				}
				
				_currentTileMark.SetActive(true);
			}
			else
			{
				_currentTileMark.transform.position = Vector3.zero;
				_currentTileMark.SetActive(false);
			}
		}
		
		public void ShowSelectedTileMark(int tileId, bool isActive)
		{
			Tile tile = GameHandler.gameData.GetTileInfo(tileId);
			this.ShowSelectedTileMark(tile, isActive);
		}
		
		/// <summary>
		/// Shows the selected-creature mark at half scale on the tile. In a BigBoss area during the
		/// opponent's turn, it moves to the boss tile position at full scale instead.
		/// </summary>
		public void ShowSelectedTileMark(Tile tile, bool isActive)
		{
			if (isActive)
			{
				if (null == tile)
				{
					return;
				}
				
				_selectedCreatureMark.transform.position = tile.transform.position;
				_selectedCreatureMark.SetActive(true);
				
				AreaType type = TableArea.GetType(GameHandler.gameData.currentAreaNo);
				if (AreaType.BigBoss == type)
				{
					if (GameHandler.gameData.playerTeam != GameHandler.gameData.currentTeam)
					{
						_selectedCreatureMark.transform.localScale = new Vector3(1f, 1f, 1f);
						_selectedCreatureMark.transform.position = GameHandler.gameData.GetBigBossTilePos(tile._tileId);
						// A zero boss tile position is treated as no placement, and the mark is
						// hidden again.
						if ( Vector3.zero == _selectedCreatureMark.transform.position )
						{
							_selectedCreatureMark.SetActive(false);
						}
					}
					else
					{
						_selectedCreatureMark.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
					}
				}
				else
				{
					_selectedCreatureMark.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				}
			}
			else
			{
				_selectedCreatureMark.SetActive(false);
			}
		}
#endregion
		
#region 이팩트
		/// <summary>
		/// Spawns an effect at the creature. Dust goes to the lower effect layer and the rest to
		/// the upper. Revive and heal effects follow the creature; others go to the team roots. A
		/// playTime above 0 destroys the effect after that many seconds, and a failed load returns
		/// null.
		/// </summary>
		public GameObject ShowCreatureEffect(string effectName, CreatureActivation target, EffectType effectType, float playTime = 0f)
		{
			Vector3 pos = target.transform.position;
			// Dust is lowered under the feet: by 120 for a creature scaled 1.5 or more on y, and
			// enlarged to 2.5 scale; by 50 otherwise.
			if (effectType == EffectType.Dust)
			{
				if ( target.transform.localScale.y >= 1.5f)
				{
					pos.y -= 120f;
				}
				else
				{
					pos.y -= 50f;
				}
			}
			
			GameObject effect = ResourceLoader.CreatePrefab("EffectCombat/", effectName, pos);
			if (null == effect)
			{
				return null;
			}
			
			if (effectType == EffectType.Dust)
			{
				if (target.transform.localScale.y >= 1.5f)
				{
					effect.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
				}
			}
			
			string sortingLayer = string.Empty;
			if (effectType == EffectType.Dust)
			{
				sortingLayer = "EffectLower";
			}
			else
			{
				sortingLayer = "EffectUpper";
			}
			Util.SetSortingLayer(effect, sortingLayer);

			// 부활과 회복이펙트는 생명체 객체에 종속성을 둔다.
			if (effectType == EffectType.Revive)
			{
				effect.transform.parent = target.GetEffectRootRevive();
				effect.transform.localPosition = Vector3.zero;
			}
			else if (effectType == EffectType.HealAbility)
			{
				effect.transform.parent = target.GetEffectRoot();
				effect.transform.localPosition = Vector3.zero;
			}
			else
			{
				this.SetEffectParentByTeam(effect, target);
			}
			
			// Uses a ValueTo on this object purely as a timer; its completion destroys the effect
			// passed in.
			if (playTime > 0f)
			{
				// 특성 부분의 문제점은 이펙트 종료시점에 객체 레퍼런스가 아예 사라지는 문제가 있음.
				iTween.ValueTo( gameObject, iTween.Hash(
					"from", 0f,
	                "to", 	playTime,
					"time", playTime,
	                "onupdate", "OnUpateShowEffect",
	                "OnComplete", 	"OnCompelteShowEffect",
	                "OnCompleteTarget", this.gameObject,
	                "OnCompleteParams", 	effect
	            ));
            }

            return effect;
		}
		
		private void OnUpdateShowEffect()
		{
		}
		/// <summary>
		/// Receives the effect object from the timer started in ShowCreatureEffect.
		/// </summary>
		private void OnCompelteShowEffect(System.Object effect)
		{
			Destroy((GameObject)effect);
		}
		
		/// <summary>
		/// Picks the banner prefab for the type and places it under the dungeon text root. The
		/// player-turn and enemy-turn banners also add the small turn indicator.
		/// </summary>
		public void ShowAnimationText(AnimTextType animTextType)
		{
			string animTextName = string.Empty;
			switch (animTextType)
			{
			case AnimTextType.BossAreaWarning:
				animTextName = _textAnimBossAreaWarning;
				break;
			case AnimTextType.ClearDungeon:
				animTextName = _textAnimClearDungeon;
				break;
			case AnimTextType.Defeat:
				animTextName = _textAnimDefeat;
				break;
			case AnimTextType.EnemyTurn:
				animTextName = _textAnimEnemyTurn;
				break;
			case AnimTextType.GiveUp:
				animTextName = _textAnimGiveUp;
				break;
			case AnimTextType.NextArea:
				animTextName = _textAnimNextArea;
				break;
			case AnimTextType.PlayerTurn:
				animTextName = _textAnimPlayerTurn;
				break;
			case AnimTextType.StartGame:
				animTextName = _textAnimStartGame;
				break;
			case AnimTextType.BattleStart:
				animTextName = _textBattleStart;
				break;
			case AnimTextType.WinPvP:
				animTextName = _textAnimWinPvP;
				break;
			case AnimTextType.LosePvP:
				animTextName = _textAnimLosePvP;
				break;
			case AnimTextType.DrawPvP:
				animTextName = _textAnimDrawPvP;
				break;
			}
			GameObject effect = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath(animTextName));
			// parent를 추가하면 좌표가 바뀌는 경우가 발생하여
			// 바꾸어줌으로 처리함.
			Vector3 localScale = effect.transform.localScale;
			// Setting the parent keeps the world position and changes the local values, so the
			// prefab's original local position and scale are saved here and applied again after
			// reparenting.
			Vector3 localPosition = effect.transform.localPosition;
			effect.transform.parent = _dungeonProcessTextRoot;
			effect.transform.localPosition = localPosition;
			effect.transform.localScale = localScale;
			
			if (AnimTextType.PlayerTurn == animTextType || AnimTextType.EnemyTurn == animTextType)
			{
				this.ShowTeamIndicator();
			}
		}
		
		/// <summary>
		/// Adds the player or enemy top indicator by comparing the current team with the player's
		/// team, in the "Tile" sorting layer.
		/// </summary>
		public void ShowTeamIndicator()
		{
			if (GameHandler.gameData.currentTeam == GameHandler.gameData.playerTeam)
			{
				GameObject effect = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath("ui_player_turn_top"));
				effect.transform.parent = _dungeonProcessTextRoot;
				Util.SetSortingLayer(effect, "Tile");
			}
			else
			{
				GameObject effect = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath("ui_enemy_turn_top"));
				effect.transform.parent = _dungeonProcessTextRoot;
				Util.SetSortingLayer(effect, "Tile");
			}
		}
		
		/// <summary>
		/// Parents an effect under the blue or red root by the creature's side. With no creature,
		/// the current team decides. A creature on any other side leaves the parent null, which
		/// puts the effect at the scene root.
		/// </summary>
		public void SetEffectParentByTeam(GameObject effectObject, CreatureActivation target)
		{
			Transform parentTransform = null;
			if( null != target)
			{
				if( target.teamSide == TeamEnum.BlueTeam )
				{
					parentTransform = _blueEffectRoot;
				}else if( target.teamSide == TeamEnum.RedTeam )
				{
					parentTransform = _redEffectRoot;
				}
			}
			else
			{
				if( GameHandler.gameData.currentTeam == TeamEnum.BlueTeam )
				{
					parentTransform = _blueEffectRoot;
				}else
				{
					parentTransform = _redEffectRoot;
				}
			}
			effectObject.transform.parent = parentTransform;
		}
		
		/// <summary>
		/// Returns the point a fraction gap of the way from the attacker to the defender; gap 0.5
		/// is the midpoint.
		/// </summary>
		private Vector3 GetUnderAttackEffectPosition(GameObject attacker, GameObject defender, float gap)
		{
			Vector3 direction = defender.transform.position - attacker.transform.position;
			Vector3 pos = attacker.transform.position;
			pos = pos + (direction * gap);
			
			return pos;
		}

#endregion
#region Send Font Text Object
		public void DestroyAllFontText()
		{
			GameHandler.damage.DestroyAllDamageFont();
		}
		/// <summary>
		/// A combo point of 1 or less prints in white NGUI color markup; higher values take their
		/// color from the battle assist table.
		/// </summary>
		public void PrintExpectComboText(Vector3 position, string text, int comboPoint)
		{
			string colorString = "[ffffff]";
			if ( 1 < comboPoint)
			{
				colorString = TableBattleAssist.GetExpectComboColorString(comboPoint);
			}
			GameHandler.damage.PrintNormalText(position, text, colorString);
		}
#endregion
		
#region 필드 스킬 관련 디렉션
		// 필드 스킬 경고
		public bool PrintFieldSkillWarning()
		{
			// Returns false when there is no dungeon handler, no field skill set or no castable
			// field skill; otherwise it shows the warning with the skill's description and returns
			// true.
			if (null == GameHandler.dungon)
				return false;

			if (null == GameHandler.gameData.gameProcessData.fieldSkillSet)
			{
				return false;
			}
			
			int castableSkillId = GameHandler.gameData.gameProcessData.fieldSkillSet.GetCastableSkillId();
			if (-1 == castableSkillId)
			{
				return false;
			}
			
			string description = TableCreatureSkill.GetDescription(castableSkillId);
			
			// The first call builds the warning under the NoDestroy root and assigns the default
			// font. Later calls restart the cached animator with StartPlayback and only change the
			// text.
			if (null == _fieldSkillWarningAnimator)
			{
				GameObject textObject = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath("ui_field_warning"), _dungeonProcessTextRootNoDestroy);
				_fieldSkillWarningLabel = textObject.transform.FindChild("text_field_warning").GetComponent<UILabel>();
				_fieldSkillWarningLabel.text = description;
				_fieldSkillWarningAnimator = textObject.GetComponent<Animator>();
				
				Transform dungeonTextObject = textObject.transform.FindChild("text_field_warning");
				if (null != dungeonTextObject)
				{
					UILabel label = dungeonTextObject.GetComponent<UILabel>();
					label.bitmapFont = GameHandler.gameMain.defaultFont;
				}
			}
			else
			{
				_fieldSkillWarningAnimator.StartPlayback();
				_fieldSkillWarningLabel.text = description;
			}

			return true;
		}
		
		// 필드 스킬
		public void ShowFieldSkillEffect(CreatureActivation caster, int tileId, int skillId, List<int> rangeTileIds, List<CreatureActivation> targets, bool isShowCutIn)
		{
			// Field skills take the field skill level in ApplySkillValue; otherwise the same
			// staging as ShowSkillEffect.
			StartCoroutine(this.ShowSkillEffectCoroutine(caster, tileId, skillId, rangeTileIds, targets, isShowCutIn, true));
		}
		
		public void ShowSkillEffect(CreatureActivation caster, int tileId, int skillId, List<int> rangeTileIds, List<CreatureActivation> targets, bool isShowCutIn)
		{
			StartCoroutine(this.ShowSkillEffectCoroutine(caster, tileId, skillId, rangeTileIds, targets, isShowCutIn, false));
		}
		
		/// <summary>
		/// Runs a skill's staging in order: the optional cut-in and its wait, the active effect,
		/// the after effect, a wait sized by SkillHandler, then the value application and its run
		/// time. Values land only after the effects have had time to play.
		/// </summary>
		private IEnumerator ShowSkillEffectCoroutine(CreatureActivation caster, int tileId, int skillId, List<int> rangeTileIds, List<CreatureActivation> targets, 
		                                             bool isShowCutIn, bool isFieldSkill)
		{
			// 컷인 표시
			if (isShowCutIn)
			{
				this.OpenSkillCutIn(caster, skillId);
				yield return new WaitForSeconds( this.skillCutInTime );
			}
			
			// 버프류 때문에 Effect 이후에 데미지가 적용되면 안됨.
			switch (TableCreatureSkill.GetActiveEffectTarget(skillId))
			{
			// A Target effect with no targets falls back to spreading over the range tiles. Tile,
			// ExceptOnTile and WideRandom start their own coroutines; WideOnce spawns a single
			// effect at once.
			case EffectTargetType.Target:
				if (targets.Count > 0)
				{
					StartCoroutine(this.ActiveEffectToTargets(caster, tileId, skillId, rangeTileIds, targets));
				}
				else
				{
					StartCoroutine(this.ActiveEffectToTiles(caster, tileId, skillId, rangeTileIds));
				}
				break;
			case EffectTargetType.Tile:
				StartCoroutine(this.ActiveEffectToTiles(caster, tileId, skillId, rangeTileIds));
				break;
			case EffectTargetType.ExceptOnTile:
				StartCoroutine(this.ActiveEffectToExceptOnTiles(caster, tileId, skillId, rangeTileIds));
				break;
			case EffectTargetType.WideRandom:
				StartCoroutine(this.ActiveEffectToWideRandom(caster, tileId, skillId));
				break;
			case EffectTargetType.WideOnce:
				this.ActiveEffectToWideOnce(caster, skillId);
				break;
			}
			
			// 추가 스킬 표시
			switch (TableCreatureSkill.GetAfterEffectTarget(skillId))
			{
			// For after effects, Target with no targets plays on the range tiles except the
			// caster's own, and only in battle-field games for skills whose active point is not
			// Dungeon; in any other case nothing plays.
			case EffectTargetType.Target:
				if (targets.Count > 0)
				{
					StartCoroutine(this.AfterEffectToTargets(caster, tileId, skillId, rangeTileIds, targets));
				}
				else if ( GameHandler.gameData.regionType == RegionType.BattleField )
				{
					ActiveType activetype = TableCreatureSkill.GetActivePoint(skillId);
					if (activetype != ActiveType.Dungeon)
					{
						StartCoroutine(this.AfterEffectToExceptOnTiles(caster, tileId, skillId, rangeTileIds));
					}
				}
				break;
			case EffectTargetType.Tile:
				StartCoroutine(this.AfterEffectToTiles(caster, tileId, skillId, rangeTileIds));
				break;
			case EffectTargetType.ExceptOnTile:
				StartCoroutine(this.AfterEffectToExceptOnTiles(caster, tileId, skillId, rangeTileIds));
				break;
			case EffectTargetType.WideRandom:
				StartCoroutine(this.AfterEffectToWideRandom(caster, tileId, skillId));
				break;
			case EffectTargetType.WideOnce:
				this.AfterEffectToWideOnce(caster, skillId);
				break;
			}
			
			// 실행 시간
			float directionTime = SkillHandler.GetSkillEffectWaitTime(skillId, rangeTileIds, targets);
			// The wait comes from SkillHandler based on the skill, the range and the targets, and
			// it runs while the effect coroutines started above are still playing.
			yield return new WaitForSeconds(directionTime);

			// 실제 데미지 적용
			directionTime = this.ApplySkillValue(caster, tileId, skillId, rangeTileIds, targets, isFieldSkill);
			// ApplySkillValue returns how long its results take to show, and only a positive value
			// adds a wait.
			if (directionTime > 0f)
			{
				yield return new WaitForSeconds(directionTime);
			}
			
			StopCoroutine("ShowSkillEffectCoroutine");
		}
#region 타겟 대상들에 즉시 소환
		/// <summary>
		/// Fires the active effect on each target that still has hp. With Serial spray, a
		/// skillSerialDelay pause separates consecutive targets, with no pause after the last.
		/// </summary>
		private IEnumerator ActiveEffectToTargets(CreatureActivation caster, int tileId, int skillId, List<int> rangeTileIds, List<CreatureActivation> targets)
		{
			for (int i = 0; i < targets.Count; i ++)
			{
				if ( 0 == targets[i].hp )
				{
					continue;
				}
				
				this.DoActiveEffectAction(caster, skillId, tileId, targets[i], -1, Vector3.zero);
				
				// 연쇄 실행을 위해 마지막 타일에 대해 한번 더 조절
				if (i+1 < targets.Count)
				{
					if (TableCreatureSkill.GetActiveEffectSpray(skillId) == EffectSprayType.Serial)
					{
						yield return new WaitForSeconds(this.skillSerialDelay);
					}
				}
			}
			StopCoroutine("ActiveEffectToTargets");
		}
#endregion
#region 범위 대상들에 즉시 소환
		/// <summary>
		/// Straight actions fire only at the far end tiles of the range from SkillHandler; other
		/// actions fire on every range tile. Serial spray spaces them by skillSerialDelay.
		/// </summary>
		private IEnumerator ActiveEffectToTiles(CreatureActivation caster, int tileId, int skillId, List<int> rangeTiles)
		{
			if (TableCreatureSkill.GetActiveEffectAction(skillId) == EffectActionType.Straight)
			{
				List<int> lastTiles = SkillHandler.GetSkillRangeLastTiles(caster, tileId, skillId);
				
				for (int i = 0; i < lastTiles.Count; i ++)
				{
					this.DoActiveEffectAction(caster, skillId, tileId, null, lastTiles[i], Vector3.zero);
					
					// 연쇄 실행을 위해 마지막 타일에 대해 한번 더 조절
					if (i+1 < lastTiles.Count)
					{
						if (TableCreatureSkill.GetActiveEffectSpray(skillId) == EffectSprayType.Serial)
						{
							yield return new WaitForSeconds(this.skillSerialDelay);
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < rangeTiles.Count; i ++)
				{
					this.DoActiveEffectAction(caster, skillId, tileId, null, rangeTiles[i], Vector3.zero);
					
					// 연쇄 실행을 위해 마지막 타일에 대해 한번 더 조절
					if (i+1 < rangeTiles.Count)
					{
						if (TableCreatureSkill.GetActiveEffectSpray(skillId) == EffectSprayType.Serial)
						{
							yield return new WaitForSeconds(this.skillSerialDelay);
						}
					}
				}
			}
			
			StopCoroutine("ActiveEffectToTiles");
		}
#endregion
#region 범위 또는 대상들을 제외한 대상들에 즉시 소환
		/// <summary>
		/// Like ActiveEffectToTiles, but skips any tile the caster occupies. A null caster excludes
		/// nothing, and a null tile list ends the coroutine at once.
		/// </summary>
		private IEnumerator ActiveEffectToExceptOnTiles(CreatureActivation caster, int tileId, int skillId, List<int> rangeTiles)
		{
			// 타겟
			int[] exceptTileIds = null;
			if (null != caster)
			{
				exceptTileIds = caster.tileIndexArray;
			}
			
			bool isExceptTile = false;
			List<int> targetTiles = null;
			if (TableCreatureSkill.GetActiveEffectAction(skillId) == EffectActionType.Straight)
			{
				targetTiles = SkillHandler.GetSkillRangeLastTiles(caster, tileId, skillId);
			}
			else
			{
				targetTiles = rangeTiles;
			}
			
			if (null == targetTiles)
			{
				StopCoroutine("ActiveEffectToExceptOnTiles");
				yield break;
			}
			
			for (int i = 0; i < targetTiles.Count; i ++)
			{
				// 제외 대상과 충돌 처리
				isExceptTile = false;
				if (null != exceptTileIds)
				{
					for (int j = 0; j < exceptTileIds.Length; j++)
					{
						if (exceptTileIds[j] == targetTiles[i])
						{
							isExceptTile = true;
							break;
						}
					}
				}
				if (isExceptTile)
				{
					continue;
				}
				
				this.DoActiveEffectAction(caster, skillId, tileId, null, targetTiles[i], Vector3.zero);
				
				// 연쇄 실행을 위해 마지막 타일에 대해 한번 더 조절
				if (i+1 < targetTiles.Count)
				{
					if (TableCreatureSkill.GetActiveEffectSpray(skillId) == EffectSprayType.Serial)
					{
						yield return new WaitForSeconds(this.skillSerialDelay);
					}
				}
			}
			StopCoroutine("ActiveEffectToExceptOnTiles");
		}
#endregion
#region 랜덤한 효과
		/// <summary>
		/// Damage skills shake the camera once for the range. Then one effect is placed at each of
		/// the eleven shuffled positions: the i-th effect uses the x table entry at the i-th
		/// shuffled x index and the y entry at the i-th shuffled y index.
		/// </summary>
		private IEnumerator ActiveEffectToWideRandom(CreatureActivation caster, int tileId, int skillId)
		{
			// 스킬 효과이외의 카메라 쉐이킹 부분
			SkillSecondaryType secondaryType = TableCreatureSkill.GetSecondaryType(skillId);
			if (SkillSecondaryType.DamageMulti == secondaryType ||
				SkillSecondaryType.DamageValue == secondaryType)
			{
				this.ProduceShakeCamera(CameraShakeType.RangeSkill, 0, 0, 1.0f);
			}

			Vector3 randomPosition = Vector3.zero;
			for(int i = 0 ; i < this._posArray.Count ; i += 1)
			{
				randomPosition.x = _posArray[_xPosArrayIndexes[i]];
				randomPosition.y = _posArray[_yPosArrayIndexes[i]];
				this.DoActiveEffectAction(caster, skillId, tileId, null, -1, randomPosition);
				
				if (i+1 < this._posArray.Count)
				{
					if (TableCreatureSkill.GetActiveEffectSpray(skillId) == EffectSprayType.Serial)
					{
						yield return new WaitForSeconds(this.skillSerialDelay);
					}
				}
			}
			StopCoroutine("ActiveEffectToWideRandom");
		}
#endregion
#region 실행자 위치에 한번만 출력
		/// <summary>
		/// Spawns the active effect once at the prefab's own position and parents it by the current
		/// team.
		/// </summary>
		private void ActiveEffectToWideOnce(CreatureActivation caster, int skillId)
		{
			GameObject skillEffect = ResourceLoader.CreatePrefab("EffectCombat/", TableCreatureSkill.GetActiveEffect(skillId));
			if (null != skillEffect)
			{
				Util.SetSortingLayer(skillEffect, "EffectUpper");
				this.SetEffectParentByTeam(skillEffect, null);
			}
		}
#endregion
#region 즉시 이펙트 소환 처리
		/// <summary>
		/// Dispatches on the skill's active effect action. Actions other than Normal, FallDown and
		/// Straight spawn nothing.
		/// </summary>
		private void DoActiveEffectAction(CreatureActivation caster, int skillId, int tileId, 
		                                  CreatureActivation target, int targetTileId, Vector3 targetPos)
		{
			switch (TableCreatureSkill.GetActiveEffectAction(skillId))
			{
			case EffectActionType.Normal:
				this.EffectActionNormal(caster, skillId, tileId, target, targetTileId, targetPos);
				break;
			case EffectActionType.FallDown:
				this.EffectActionFallDown(caster, skillId, tileId, target, targetTileId, targetPos);
				break;
			case EffectActionType.Straight:
				this.EffectActionStraight(caster, skillId, tileId, target, targetTileId, targetPos);
				break;
			}
		}

#region 1. 즉시 이펙트 출력
		/// <summary>
		/// The position comes from the target creature if given, else from the target tile, else
		/// from targetPos. The effect is scaled up for a big boss and destroyed after the table's
		/// destroy time when that time is positive.
		/// </summary>
		private void EffectActionNormal(CreatureActivation caster, int skillId, int tileId, 
		                                CreatureActivation target, int targetTileId, Vector3 targetPos)
		{
			Vector3 effectPos = Vector3.zero;
			if (null != target)
			{
				effectPos = target.transform.position;
			}
			else if (-1 != targetTileId )
			{
				effectPos = GameHandler.gameData.GetTileInfo(targetTileId).transform.position;
			}
			else
			{
				effectPos = targetPos;
			}
			
			GameObject skillEffect = ResourceLoader.CreatePrefab("EffectCombat/", TableCreatureSkill.GetActiveEffect(skillId), effectPos);
			
			if (null != skillEffect)
			{
				Util.SetSortingLayer(skillEffect, "EffectUpper");
				this.SetEffectParentByTeam(skillEffect, target);
				
				if (null != target)
				{
					if (target.creatureType == CreatureType.BigBossNPC)
					{
						skillEffect.transform.localScale = this.bigBossScale;
					}
				}
				
				// 종료되는 시점이 이펙트 삭제가 아니고
				// 이펙트에 삭제가 되는 부분이 있는 경우이기 때문에
				// time값으로 종료하는 것이 아니라, 삭제 시점을 보고 함께 이펙트가 종료되는 경우이다.
				if (TableCreatureSkill.GetActiveEffectDestroyTime(skillId) > 0f)
				{
					this.DestroyEffectDelay(skillEffect, TableCreatureSkill.GetActiveEffectDestroyTime(skillId));
				}
			}
		}
#endregion
#region 2. 위에서 내려오는 이펙트 출력
		/// <summary>
		/// FallDown moves the effect from above and to the side down onto the target point.
		/// </summary>
		private void EffectActionFallDown(CreatureActivation caster, int skillId, int tileId, 
                                              CreatureActivation target, int targetTileId, Vector3 targetPos)
		{
			this.EffectMoveTo(caster, skillId, tileId, target, targetTileId, targetPos, true);
		}
#endregion
#region 3. 출발점에서 도착점으로 이동하는 이펙트 출력
		/// <summary>
		/// Straight moves the effect from the caster, or from the source tile when there is no
		/// caster, to the target point.
		/// </summary>
		private void EffectActionStraight(CreatureActivation caster, int skillId, int tileId, 
                                          CreatureActivation target, int targetTileId, Vector3 targetPos)
		{
			this.EffectMoveTo(caster, skillId, tileId, target, targetTileId, targetPos, false);
		}
#endregion

		private void EffectMoveTo(CreatureActivation caster, int skillId, int tileId, 
                                  CreatureActivation target, int targetTileId, Vector3 targetPos, bool isFallDown)
		{
			// 이펙트 진행 방향
			Vector3 startPos = Vector3.zero;
			Vector3 endPos = Vector3.zero;
			
			// 모션 처리
			if (isFallDown)
			{
				// 도착점
				if (null != target)
				{
					// The end point is chosen the same way as in EffectActionNormal: creature,
					// then tile, then position.
					endPos = target.transform.position;
				}
				else if (-1 != targetTileId)
				{
					endPos = GameHandler.gameData.GetTileInfo(targetTileId).transform.position;
				}
				else
				{
					endPos = targetPos;
				}
				
				// 출발점
				startPos.x = endPos.x + 350f;
				startPos.y = endPos.y + 300f;
				
				// The fall starts 350 units to the right and 300 up. Red-team casters mirror it to
				// 350 to the left, so the effect comes from that team's side.
				if (null != caster)
				{
					if (caster.teamSide == TeamEnum.RedTeam)
					{
						startPos.x = endPos.x - 350f;
						startPos.y = endPos.y + 300f;
					}
				}
			}
			else
			{
				// 출발점
				if (null != caster)
				{
		        	startPos = caster.transform.position;
		        }
				else
				{
					startPos = GameHandler.gameData.GetTileInfo(tileId).transform.position;
		        }
		        
				// 도착점
				if (null != target)
				{
					endPos = target.transform.position;
				}
				else if (-1 != targetTileId)
				{
					endPos = GameHandler.gameData.GetTileInfo(targetTileId).transform.position;
				}
				else
				{
					endPos = targetPos;
				}
			}
	        
	        // 생성
			GameObject skillEffect = null;
			// Red-team casters pass an explicit rotation to CreatePrefab; other casters and
			// casterless skills use the prefab's default.
			if (null != caster)
			{
				if (caster.teamSide == TeamEnum.RedTeam)
				{
					Quaternion rotation = new Quaternion(1f, 180f, 1f, 1f);
					skillEffect = ResourceLoader.CreatePrefab("EffectCombat/", TableCreatureSkill.GetActiveEffect(skillId), startPos, rotation);
				}
				else
				{
					skillEffect = ResourceLoader.CreatePrefab("EffectCombat/", TableCreatureSkill.GetActiveEffect(skillId), startPos);
				}
			}
			else
			{
				skillEffect = ResourceLoader.CreatePrefab("EffectCombat/", TableCreatureSkill.GetActiveEffect(skillId), startPos);
			}
			
			// 동작 실행
			if (null != skillEffect)
			{
				this.SetEffectParentByTeam(skillEffect, target);
				Util.SetSortingLayer(skillEffect, "EffectUpper");
				
				// The effect travels at constant speed over the table's active effect time, and
				// the after effects wait that same time.
				iTween.MoveTo( skillEffect, iTween.Hash(
					"position", endPos,
					"easeType", iTween.EaseType.linear,
					"time", 	TableCreatureSkill.GetActiveEffectTime(skillId)
				));
				
				// Destroy 설정에 따라 Destroy될 시간을 Effect에 입력
				if (TableCreatureSkill.GetActiveEffectDestroyTime(skillId) > 0f)
				{
					this.DestroyEffectDelay(skillEffect, TableCreatureSkill.GetActiveEffectDestroyTime(skillId));
				}
			}
		}
#endregion
		
#region 연쇄효과 이펙트 소환
		/// <summary>
		/// Waits for the active effect's travel time, then spawns the after effect at the creature,
		/// tile or position. Effects cast by the enemy team go to the "UI" sorting layer, and those
		/// on a big boss are scaled up.
		/// </summary>
		private IEnumerator ShowAfterSkillEffect(CreatureActivation caster, int skillId, int tileId, CreatureActivation target, int targetTileId, Vector3 targetPos)
		{
			// 이펙트 대기 시간 0이면 이펙트 재생 직후 다음 연쇄 이펙트 재생, 0초보다 크면 이펙트 재생 대기 후 다음 연쇄 이펙트 재생
			float activeEffectRunTime = TableCreatureSkill.GetActiveEffectTime(skillId);
			yield return new WaitForSeconds(activeEffectRunTime);
			
			Vector3 effectPos = Vector3.zero;
			if (null != target)
			{
				effectPos = target.transform.position;
			}
			else if (-1 != targetTileId )
			{
				effectPos = GameHandler.gameData.GetTileInfo(targetTileId).transform.position;
			}
			else
			{
				effectPos = targetPos;
			}
			
			// 사용자, 타겟 위치
			GameObject skillEffect = ResourceLoader.CreatePrefab("EffectCombat/",TableCreatureSkill.GetAfterEffect(skillId), effectPos);
			if (null != skillEffect)
			{
				// 몬스터 스킬 이팩트는 NPC보다 높게..
				if(null != caster && caster.teamSide == GameHandler.gameData.enemyTeam)
				{
					// Drawing in "UI" puts monster skill effects above the "EffectUpper" layer
					// used for the other effects.
					Util.SetSortingLayer(skillEffect, "UI");
				}
				else
				{
					Util.SetSortingLayer(skillEffect, "EffectUpper");
				}

				// 이펙트 깊이를 나누는 처리
				this.SetEffectParentByTeam(skillEffect, target);
				
				//보스 크기 조정
				if (null != target)
				{
					if (target.creatureType == CreatureType.BigBossNPC)
					{
						skillEffect.transform.localScale = this.bigBossScale;
					}
				}
			}
			
			float destroyTime = TableCreatureSkill.GetAfterEffectDestroyTime(skillId);
			if (destroyTime > 0f)
			{
				this.DestroyEffectDelay(skillEffect, destroyTime);
			}
			
			StopCoroutine("ShowAfterSkillEffect");
		}
		
		/// <summary>
		/// After effects on living targets. The spacing is 0 when the active effect is WideOnce,
		/// skillSerialDelay for Serial spray and 0 otherwise. Each effect starts its own coroutine,
		/// so the spacing staggers their starts.
		/// </summary>
		private IEnumerator AfterEffectToTargets(CreatureActivation caster, int tileId, int skillId, List<int> rangeTileIds, List<CreatureActivation> targets)
		{
			float sprayTypeDelay = 0f;
			if (TableCreatureSkill.GetActiveEffectTarget(skillId) == EffectTargetType.WideOnce)
			{
				sprayTypeDelay = 0f;
			}
			else if (TableCreatureSkill.GetActiveEffectSpray(skillId) == EffectSprayType.Serial)
			{
				sprayTypeDelay = this.skillSerialDelay;
			}
			
			for (int i = 0; i < targets.Count; i ++)
			{
				if ( 0 == targets[i].hp )
				{
					continue;
				}
				StartCoroutine(this.ShowAfterSkillEffect(caster, skillId, tileId, targets[i], -1, Vector3.zero));
				// 연쇄 실행을 위해 마지막 타일에 대해 한번 더 조절
				if (i+1 < targets.Count)
				{
					yield return new WaitForSeconds(sprayTypeDelay);
				}
			}
			StopCoroutine("AfterEffectToTargets");
		}
		
		/// <summary>
		/// Same spacing rules over tiles. Straight actions use the far end tiles of the range;
		/// other actions use every range tile.
		/// </summary>
		private IEnumerator AfterEffectToTiles(CreatureActivation caster, int tileId, int skillId, List<int> rangeTiles)
		{
			float sprayTypeDelay = 0f;
			if (TableCreatureSkill.GetActiveEffectTarget(skillId) == EffectTargetType.WideOnce)
			{
				sprayTypeDelay = 0f;
			}
			else if (TableCreatureSkill.GetActiveEffectSpray(skillId) == EffectSprayType.Serial)
			{
				sprayTypeDelay = this.skillSerialDelay;
			}
			
			if (TableCreatureSkill.GetActiveEffectAction(skillId) == EffectActionType.Straight)
			{
				List<int> lastTiles = SkillHandler.GetSkillRangeLastTiles(caster, tileId, skillId);
				for (int i = 0; i < lastTiles.Count; i ++)
				{
					StartCoroutine(this.ShowAfterSkillEffect(caster, skillId, tileId, null, lastTiles[i], Vector3.zero));
					// 연쇄 실행을 위해 마지막 타일에 대해 한번 더 조절
					if (i+1 < lastTiles.Count)
					{
						yield return new WaitForSeconds(sprayTypeDelay);
					}
				}
			}
			else
			{
				for (int i = 0; i < rangeTiles.Count; i ++)
				{
					StartCoroutine(this.ShowAfterSkillEffect(caster, skillId, tileId, null, rangeTiles[i], Vector3.zero));
					// 연쇄 실행을 위해 마지막 타일에 대해 한번 더 조절
					if (i+1 < rangeTiles.Count)
					{
						yield return new WaitForSeconds(sprayTypeDelay);
					}
				}
			}
			StopCoroutine("AfterEffectToTiles");
		}
		
		/// <summary>
		/// After effects on the range minus the caster's own tiles. A Serial spray pauses
		/// skillSerialDelay between tiles and starts the effects one by one.
		/// </summary>
		private IEnumerator AfterEffectToExceptOnTiles(CreatureActivation caster, int tileId, int skillId, List<int> rangeTiles)
		{
			// 타겟
			int[] exceptTileIds = null;
			if (null != caster)
			{
				exceptTileIds = caster.tileIndexArray;
			}
			
			bool isExceptTile = false;
			List<int> targetTiles = null;
			if (TableCreatureSkill.GetActiveEffectAction(skillId) == EffectActionType.Straight)
			{
				targetTiles = SkillHandler.GetSkillRangeLastTiles(caster, tileId, skillId);
			}
			else
			{
				targetTiles = rangeTiles;
			}
			
			if (null == targetTiles)
			{
				StopCoroutine("ActiveEffectToExceptOnTiles");
				yield break;
			}
			
			for (int i = 0; i < targetTiles.Count; i ++)
			{
				// 제외 대상과 충돌 처리
				isExceptTile = false;
				if (null != exceptTileIds)
				{
					for (int j = 0; j < exceptTileIds.Length; j++)
					{
						if (exceptTileIds[j] == targetTiles[i])
						{
							isExceptTile = true;
							break;
						}
					}
				}
				if (isExceptTile)
				{
					continue;
				}
				
				StartCoroutine(this.ShowAfterSkillEffect(caster, skillId, tileId, null, targetTiles[i], Vector3.zero));
				// 연쇄 실행을 위해 마지막 타일에 대해 한번 더 조절
				if (i+1 < targetTiles.Count)
				{
					if (TableCreatureSkill.GetActiveEffectSpray(skillId) == EffectSprayType.Serial)
					{
						yield return new WaitForSeconds(this.skillSerialDelay);
					}
				}
			}
			StopCoroutine("AfterEffectToExceptOnTiles");
		}
		
		/// <summary>
		/// After effects at the eleven shuffled positions, paired the same way as in
		/// ActiveEffectToWideRandom, spaced by the spray delay.
		/// </summary>
		private IEnumerator AfterEffectToWideRandom(CreatureActivation caster, int tileId, int skillId)
		{
			// 효과 타입이 시리얼인지 동시인지 세팅
			float sprayTypeDelay = 0f;
			if (TableCreatureSkill.GetActiveEffectTarget(skillId) == EffectTargetType.WideOnce)
			{
				sprayTypeDelay = 0f;
			}
			else if (TableCreatureSkill.GetActiveEffectSpray(skillId) == EffectSprayType.Serial)
			{
				sprayTypeDelay = this.skillSerialDelay;
			}
			
			Vector3 randomPos = Vector3.zero;
			for(int i = 0 ; i < this._posArray.Count ; i += 1)
			{
				randomPos.x = _posArray[_xPosArrayIndexes[i]];
				randomPos.y = _posArray[_yPosArrayIndexes[i]];
				
				StartCoroutine(this.ShowAfterSkillEffect(caster, skillId, tileId, null, -1, randomPos));
				
				if (i+1 < this._posArray.Count)
				{
					yield return new WaitForSeconds(sprayTypeDelay);
				}
			}
			StopCoroutine("AfterEffectToWideRandom");
		}
		
		/// <summary>
		/// One after effect at the position passed in, with no caster tile and no target.
		/// </summary>
		private void AfterEffectToWideOnce(CreatureActivation caster, int skillId)
		{
			StartCoroutine(this.ShowAfterSkillEffect(caster, skillId, -1, null, -1, Vector3.zero));
		}
#endregion
		
#region Skill Value 처리 부분
		/// <summary>
		/// Chooses the skill level for the value: the game's field skill level for field skills,
		/// the caster's skill level for creature skills, and 1 when there is no caster. Active
		/// skills apply damage-type results, Buff and Debuff apply buffs, and any other type
		/// returns 0.
		/// </summary>
		private float ApplySkillValue(CreatureActivation caster, int tileId, int skillId, List<int> tileIds, List<CreatureActivation> targets, bool isFieldSkill)
		{
			float runTime = 0f;
			SkillPrimaryType skillPrimaryType = TableCreatureSkill.GetPrimaryType(skillId);
			switch (skillPrimaryType)
			{
			case SkillPrimaryType.Active:
				// 필드스킬
				if (isFieldSkill)
				{
					runTime = this.ApplyActiveSkillValue(caster, tileId, skillId, GameHandler.gameData.fieldSkillLevel, tileIds, targets);
				}
				// 인게임 스킬
				else if(caster != null)
				{
					runTime = this.ApplyActiveSkillValue(caster, tileId, skillId, caster.skillLevel, tileIds, targets);
				}
				else
				{
					// AI일 경우는 그냥 1레벨로 처리하기로 함.
					runTime = this.ApplyActiveSkillValue(caster, tileId, skillId, 1, tileIds, targets);
					
				}

				break;
			case SkillPrimaryType.Buff:
			case SkillPrimaryType.Debuff:
				// 필드스킬
				if (isFieldSkill)
				{
					runTime = this.AddBuffSkillValueToTargets(tileId, skillId, GameHandler.gameData.fieldSkillLevel, targets);
				}
				// 인게임 스킬
				else if(caster != null)
				{
					runTime = this.AddBuffSkillValueToTargets(tileId, skillId, caster.skillLevel, targets);
				}
				else
				{
					// AI일 경우는 그냥 1레벨로 처리하기로 함.
					runTime = this.AddBuffSkillValueToTargets(tileId, skillId, 1, targets);					
				}
				break;
			}
			return runTime;
		}

		/// <summary>
		/// Applies the skill to each living target found on a range tile, keeping the run time of
		/// the last application. A hit on a creature other than a big boss shakes the camera when
		/// the skill deals damage and its effect target is neither None nor WideRandom.
		/// </summary>
		private float ApplyActiveSkillValue(CreatureActivation caster, int tileId, int skillId, int skillLevel, List<int> tileIds, List<CreatureActivation> targets)
		{
			float runTime = 0f;
			SkillSecondaryType secondaryType = TableCreatureSkill.GetSecondaryType(skillId);
			EffectTargetType effectTargetType = TableCreatureSkill.GetActiveEffectTarget(skillId);
			// 데미지를 받을 타입인 지 체크.(이펙트 타겟타입이 None과 WideRandom은 예외처리) 
			// 데미지를 받을 타입을 알아내기 위해 if문 추가함.
			bool isDamageTarget = false;
			if (EffectTargetType.None != effectTargetType &&
				EffectTargetType.WideRandom != effectTargetType)
			{
				if (SkillSecondaryType.DamageMulti == secondaryType ||
					SkillSecondaryType.DamageValue == secondaryType)
				{
					isDamageTarget = true;
				}
			}
			
			// 스킬이 적용될 타일 체크
			Tile tile = null;					
			// Matching by tile link means a target counts only once per range tile that holds it;
			// a creature on two listed tiles is hit twice.
			for (int i = 0; i < tileIds.Count; i ++)
			{				
				tile = GameHandler.gameData.GetTileInfo(tileIds[i]);
				for (int j = 0; j < targets.Count; j ++)
				{
					if ( 0 == targets[j].hp )
					{
						continue;
					}
					
					if (null != tile._linkedCreature)
					{
						if (tile._linkedCreature == targets[j])
						{
							runTime =  SkillHandler.ApplyActiveSkillTarget(caster, skillId, skillLevel, tileId, targets[j], tileIds[i]);
			
							// NPC가 아닌 경우 noraml공격 카메라 쉐이킹 부분
							if (targets[j].creatureType != CreatureType.BigBossNPC && isDamageTarget)
							{
								if (SkillSecondaryType.DamageMulti == secondaryType ||
									SkillSecondaryType.DamageValue == secondaryType)
								{
									this.ProduceShakeCamera(CameraShakeType.NormalAttack, 0, 0, 1.0f);
								}
							}
						}
						
					}// end if (tile._linkedCreature != null)
				}// end for
			}// end for
			return runTime;
		}
		
		/// <summary>
		/// Adds the buff or debuff to each target with hp above 0 and always returns 1 second.
		/// </summary>
		private float AddBuffSkillValueToTargets(int tileId, int skillId, int skillLevel, List<CreatureActivation> targets)
		{
			for (int i = 0; i < targets.Count; i ++)
			{
				if ( 0 == targets[i].hp )
				{
					continue;
				}
				
				SkillHandler.AddBuffSkillValue(targets[i], skillId, skillLevel);
			}
			return 1.0f;
		}
#endregion
		
		/// <summary>
		/// Destroys an effect after time seconds, using a ValueTo on this object as the timer.
		/// Several of these timers can be pending on this object at once.
		/// </summary>
		public void DestroyEffectDelay(GameObject effectObject, float time)
		{
			// 특성 부분의 문제점은 이펙트 종료시점에 객체 레퍼런스가 아예 사라지는 문제가 있음.
			iTween.ValueTo( this.gameObject, iTween.Hash(
				"from", 0f,
                "to", 	1f,
				"time", time,
                "onupdate", "OnUpateSkillEffect",
                "OnComplete", 	"OnCompelteSkillEffect",
                "OnCompleteTarget", this.gameObject,
                "OnCompleteParams", 	effectObject
            ));
		}
		
		private void OnUpateSkillEffect()
		{
		}
		/// <summary>
		/// Receives the effect object given as OnCompleteParams by DestroyEffectDelay.
		/// </summary>
		private void OnCompelteSkillEffect(System.Object effect)
		{
			Destroy( (GameObject)effect );
		}
#endregion
		
#region 스킬 실행 컷인
		/// <summary>
		/// A null creature is treated as a field skill cut-in; any creature gets the normal cut-in.
		/// </summary>
		public void OpenSkillCutIn(CreatureActivation creature, int skillId)
		{
			if (null != creature)
			{
				this.OpenSkillCutIn(creature, skillId, SkillRunType.Normal);
			}
			else
			{
				this.OpenSkillCutIn(creature, skillId, SkillRunType.Field);
			}
		}
		
		/// <summary>
		/// Field cut-ins use the field prefab and the "_bg_02" background for the skill's element.
		/// Normal cut-ins pick the player or enemy prefab, set the creature's illustration and use
		/// the "_bg_01" background. Both set the skill name and destroy themselves after
		/// skillCutInTime.
		/// </summary>
		public void OpenSkillCutIn(CreatureActivation creature, int skillId, SkillRunType runType)
		{
			GameObject skillCutIn = null;
			string resourceName = string.Empty;
			UISprite uiSpriteSkillCutInBg = null;
			if (runType == SkillRunType.Field)
			{
				skillCutIn = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath("ui_field_skillaction_01"), _skillCutInRoot);

				Transform panSkillAction = skillCutIn.transform.FindChild("pan_skillaction");
				if (null != panSkillAction)
				{
					Transform labelParent = panSkillAction.transform.FindChild("skill_name");
					if (null != labelParent)
					{
						Transform dungeonTextObject = labelParent.FindChild("skill_name_01");
						if (null != dungeonTextObject)
						{
							UILabel label = dungeonTextObject.GetComponent<UILabel>();
							label.bitmapFont = GameHandler.gameMain.defaultFont;
						}
					}
				}
				uiSpriteSkillCutInBg = skillCutIn.transform.FindChild("pan_skillaction").FindChild("illust_bg_01").GetChild(0).GetComponent<UISprite>();
				// An element not listed leaves resourceName empty, and that value is assigned as
				// the sprite name.
				switch (TableCreatureSkill.GetElemental(skillId))
				{
				case ElementalType.Dark:
					resourceName = "ui_field_skillaction_dark_bg_02";
					break;
				case ElementalType.Fire:
					resourceName = "ui_field_skillaction_fire_bg_02";
					break;
				case ElementalType.Forest:
					resourceName = "ui_field_skillaction_forest_bg_02";
					break;
				case ElementalType.Light:
					resourceName = "ui_field_skillaction_light_bg_02";
					break;
				case ElementalType.Neutral:
					resourceName = "ui_field_skillaction_neutral_bg_02";
					break;
				case ElementalType.Water:
					resourceName = "ui_field_skillaction_water_bg_02";
					break;
				}
				uiSpriteSkillCutInBg.spriteName = resourceName;
			}
			else
			{
				if (creature.teamSide == GameHandler.gameData.playerTeam)
				{
					skillCutIn = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath("ui_player_skillaction_01"));
				}
				else
				{
					skillCutIn = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath("ui_enemy_skillaction_01"));
				}
				
				Transform panSkillAction = skillCutIn.transform.FindChild("pan_skillaction");
				if (null != panSkillAction)
				{
					Transform labelParent = panSkillAction.transform.FindChild("skill_name");
					UILabel label = labelParent.FindChild("skill_name_01").GetComponent<UILabel>();
					label.bitmapFont = GameHandler.gameMain.defaultFont;
				}

				// The normal prefab is reparented after creation, so its local position, rotation
				// and scale are kept and applied again.
				Transform effectTransform = skillCutIn.transform;
				Vector3 cutInLocalPosition = effectTransform.localPosition;
				Quaternion cutInLocalRotation = effectTransform.localRotation;
				Vector3 cutInLocalScale = effectTransform.localScale;

				// Local transform values are read before reparenting and copied back after it.
				skillCutIn.transform.parent = _skillCutInRoot;
				skillCutIn.transform.localPosition = cutInLocalPosition;
				skillCutIn.transform.localRotation = cutInLocalRotation;
				skillCutIn.transform.localScale = cutInLocalScale;

				// Change Atlas Image
				UISprite uiSpriteSkillCutIn 
					= skillCutIn.transform.FindChild("pan_skillaction").FindChild("illust").FindChild("illust_01").GetComponent<UISprite>();
				string illustAtlasName = TableCreature.GetIllustAtlasName(creature.tableIndex);
				string illustName = TableCreature.GetIllustName(creature.tableIndex);
				Util.ChangeAtlasWithSprite(uiSpriteSkillCutIn, illustAtlasName, illustName);

				// Change Background Image
				uiSpriteSkillCutInBg = skillCutIn.transform.FindChild("pan_skillaction").FindChild("illust_bg_01").GetChild(0).GetComponent<UISprite>();
				switch (TableCreatureSkill.GetElemental(skillId))
				{
				case ElementalType.Dark:
					resourceName = "ui_field_skillaction_dark_bg_01";
					break;
				case ElementalType.Fire:
					resourceName = "ui_field_skillaction_fire_bg_01";
					break;
				case ElementalType.Forest:
					resourceName = "ui_field_skillaction_forest_bg_01";
					break;
				case ElementalType.Light:
					resourceName = "ui_field_skillaction_light_bg_01";
					break;
				case ElementalType.Neutral:
					resourceName = "ui_field_skillaction_neutral_bg_01";
					break;
				case ElementalType.Water:
					resourceName = "ui_field_skillaction_water_bg_01";
					break;
				}
				uiSpriteSkillCutInBg.spriteName = resourceName;
			}
			
			UILabel cutInSkillNameLabel = skillCutIn.transform.FindChild("pan_skillaction").FindChild("skill_name").FindChild("skill_name_01").GetComponent<UILabel>();
			cutInSkillNameLabel.text = TableCreatureSkill.GetName(skillId);
			
			// 실행시간 뒤에 실행하기 위해 처리.
			iTween.ValueTo( this.gameObject, iTween.Hash(
    			"from",			0f,
    			"to", 			1f,
				"time", 		this.skillCutInTime,
    			"OnUpdate", 	"UpdateCutInDirection",
    			"OnComplete", 	"DestroyCutInObject",
    			"OnCompleteTarget", this.gameObject,
    			"OnCompleteParams", skillCutIn
			));
		}
		
		private void UpdateCutInDirection()
		{
		}
		
		/// <summary>
		/// The parameter is the cut-in object given as OnCompleteParams, destroyed when the cut-in
		/// time ends.
		/// </summary>
		private void DestroyCutInObject(GameObject cutInObject)
		{
			Destroy(cutInObject);
		}
#endregion
		
#region 스킬 범위 형태로 보여줌.
		/// <summary>
		/// Fades out, or destroys when asked, only the marks tracked in _skillRangeList.
		/// Charged-skill marks are not in that list.
		/// </summary>
		public void HideAllSkillRangeMark(bool isDoDestroy = false)
		{
			for (int i = 0; i < _skillRangeList.Count; i ++)
			{
				this._skillRangeList[i].FadeOut(isDoDestroy);
			}
			_skillRangeList.Clear();
		}
		
		/// <summary>
		/// Destroys every child under the default mark root at once, regardless of the tracking
		/// list.
		/// </summary>
		public void DestroySkillRangeMark()
		{
			for (int d = 0; d < _skillMarkRoot.childCount; d++)
			{
				Destroy(_skillMarkRoot.GetChild (d).gameObject);
			}
		}
		
		/// <summary>
		/// Stores the charge destination on the creature's skill, then marks its range around that
		/// tile under the charging root. Targets get target marks and other tiles get range marks,
		/// all added to the creature's charging list. The destination tile itself gets no mark.
		/// </summary>
		public void ShowAttackerSkillRangeDirectionCharged(CreatureActivation attacker, int destTileIndex)
		{
			// 차지 스킬일 경우, command 갱신(차지만하고 턴을 종료하고 다음 턴에 변경된 command가 스킬보다 우선순위 이더라도 기본 command로 적용되는 부분)
			attacker.GetCreatureskill().chargingSkillTileId = destTileIndex;

			List<int> rangeTileIds = null;
			rangeTileIds = SkillHandler.FindSkillRangeTileIndexes(attacker, destTileIndex, attacker.GetCreatureskill().skillId);	
			List<CreatureActivation> targets = SkillHandler.FindSkillTargets(attacker, rangeTileIds, attacker.GetCreatureskill().skillId);
			
			Tile tile = null;
			SkillRangeMark skillRangeMark = null;
			bool isCatchUp;
			for (int i = 0; i < rangeTileIds.Count; i ++)
			{
				// The attacker's own tile in the range also shows the current-tile mark.
				if (rangeTileIds[i] == attacker.tileIndexArray[0])
				{
					ShowCurrentTileMark(rangeTileIds[i], true);
				}
				if (rangeTileIds[i] == destTileIndex)
				{
					continue;
				}
				
				// 대상 체크
				isCatchUp = false;
				tile = GameHandler.gameData.GetTileInfo(rangeTileIds[i]);
				if (null == tile) continue;
				for (int j = 0; j < targets.Count; j ++)
				{
					if (tile._linkedCreature == targets[j])
					{
						skillRangeMark = this.ShowSkillTargetMark(tile, this._skillMarkRootcharging);
						attacker.GetCreatureskill().chargingSkillRangeList.Add(skillRangeMark);
						isCatchUp = true;
						break;
					}
				}
				
				// 대상이 아닌 경우
				if (!isCatchUp)
				{
					skillRangeMark = this.ShowSkillRangeMark(tile, this._skillMarkRootcharging);
					attacker.GetCreatureskill().chargingSkillRangeList.Add(skillRangeMark);
				}
			}
		}
		
		/// <summary>
		/// Marks the attacker's skill range around its first tile under the default root. Empty
		/// tiles get a range mark; occupied tiles get a target mark only when the occupant is a
		/// target; other occupied tiles get none.
		/// </summary>
		public void ShowAttackerSkillRangeDirection(CreatureActivation attacker)
		{
			List<int> rangeTileIds = null;
			rangeTileIds = SkillHandler.FindSkillRangeTileIndexes(attacker, attacker.tileIndexArray[0], attacker.GetCreatureskill().skillId);
			
			List<CreatureActivation> targets = SkillHandler.FindSkillTargets(attacker, rangeTileIds, attacker.GetCreatureskill().skillId);

			Tile tile = null;
			for (int i = 0; i < rangeTileIds.Count; i ++)
			{
				if (rangeTileIds[i] == attacker.tileIndexArray[0])
				{
					ShowCurrentTileMark(rangeTileIds[i], true);
				}
				
				tile = GameHandler.gameData.GetTileInfo(rangeTileIds[i]);
				if (null == tile) continue;
				
				if (null == tile._linkedCreature)
				{
					this.ShowSkillRangeMark(tile, null);
				}
				else
				{
					if (null == targets) continue;
					for (int j = 0; j < targets.Count; j ++)
					{
						if (tile._linkedCreature == targets[j])
						{
							this.ShowSkillTargetMark(tile, null);
							break;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Same marking rule for a field skill over the given tiles; a null target list leaves
		/// occupied tiles unmarked.
		/// </summary>
		public void ShowFieldSkillRange(int curTileId, List<int> tileIds, List<CreatureActivation> targets)
		{
			Tile tile = null;
			for (int i = 0; i < tileIds.Count; i ++)
			{
				tile = GameHandler.gameData.GetTileInfo(tileIds[i]);
				if (null == tile) continue;
			
				if (null == tile._linkedCreature)
				{
					ShowSkillRangeMark(tile, null);
				}
				else
				{
					if (null == targets) continue;					
					for (int j = 0; j < targets.Count; j ++)
					{
						if (tile._linkedCreature == targets[j])
						{
							ShowSkillTargetMark(tile, null);
							break;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// A null parent uses the default root and adds the mark to _skillRangeList; a given parent
		/// leaves tracking to the caller.
		/// </summary>
		private SkillRangeMark ShowSkillTargetMark(Tile targetTile, Transform parent)
		{
			GameObject skillRange = null;
			SkillRangeMark skillComponent = null;
			Transform parentTransform = parent;
			if (null == parent)
			{
				parentTransform = this._skillMarkRoot;
			}
			
			skillRange = ResourceLoader.CreatePrefab("EffectUI/", "ui_mark_skilltarget", parentTransform);
			skillComponent = skillRange.AddComponent<SkillRangeMark>();
			
			if (null == parent)
			{
				_skillRangeList.Add(skillComponent);
			}
			
			skillRange.transform.position = targetTile.transform.position;
			return skillComponent;
		}
		
		/// <summary>
		/// Same as the target mark but with the range prefab.
		/// </summary>
		private SkillRangeMark ShowSkillRangeMark(Tile targetTile, Transform parent)
		{
			GameObject skillRange = null;
			SkillRangeMark skillComponent = null;
			Transform parentTransform = parent;
			if (null == parent)
			{
				parentTransform = this._skillMarkRoot;
			}
			
			skillRange = ResourceLoader.CreatePrefab("EffectUI/", "ui_mark_skillrange", parentTransform);
			skillComponent = skillRange.AddComponent<SkillRangeMark>();
			
			if (null == parent)
			{
				_skillRangeList.Add(skillComponent);
			}
			
			skillRange.transform.position = targetTile.transform.position;
			return skillComponent;
		}
#endregion
		
#region Delegate
		/// <summary>
		/// Callback signatures used by the public delegate fields and by ProduceHealing.
		/// </summary>
		public delegate void OnAIMoveCoroutine();
		public delegate void OnCompleteBigBossApeear();
		public delegate void OnCompleteHeal();
		public delegate void OnCompleteMoveArea();
		public delegate void OnOpenResultFuncByTutorial();
#endregion
	}
}
