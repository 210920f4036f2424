/*
 * Drives one creature on a tile board battle as a Unity component: it keeps the shared tile grid
 * in GameHandler.gameData linked to the creature as it moves, jumps or is knocked back, and tracks
 * status situations, knockback and death. For combat, Compose methods fill working lists of
 * NormalDamage records. ShowAttackDamage and ShowPierceDamage then clone those lists per target
 * and play each hit out over time as coroutines, and ClearDamageData empties everything between
 * rounds. A big boss covers a 2x2 block of tiles held in tileIndexArray, while other creatures
 * repeat one tile id in all four slots. HP changes, exp and gold rewards, talk bubbles and
 * row-based sorting layers are handled here too.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;

/*
* 창조물 활성화
*/
namespace Creatures
{
	/// <summary>
	/// Per-creature battle state. Most board operations branch on CreatureType.BigBossNPC, because
	/// a boss links four tiles in the grid where any other creature links one.
	/// </summary>
	public class CreatureActivation : CreatureBase 
	{
		// ------------------------------------------
		// member variables
		// ------------------------------------------
		#region member variables

		private int _underAttackPoint;
		/// <summary>
		/// Read by UnderAttack on the creature being hit and passed to the attacker's energy
		/// charge; reset to 0 by ClearCombatData.
		/// </summary>
		private int _comboPoint;
		/// <summary>
		/// Set by Knockback and cleared by Move once the creature lands on a tile; while set, the
		/// creature can neither move nor attack.
		/// </summary>
		private bool _isKnockback;
		/// <summary>
		/// Set once by Die or DieForReconnect. All talk box methods check it, and Start deactivates
		/// a creature that is already flagged.
		/// </summary>
		private bool _isDie;
		/// <summary>
		/// One-shot guard so AcquireExp adds a creature's exp to the game total only once.
		/// </summary>
		private bool _isAcquireExp;
		/// <summary>
		/// One-shot guard so AcquireGold adds gold only once; any later call returns 0.
		/// </summary>
		private bool _isAcquireGold;
		private float _moveTime;
		/// <summary>
		/// Filled lazily by GetAnimator on first use.
		/// </summary>
		private Animator _animator;
		/// <summary>
		/// Bubble spawned by SetTalkBox. ReleaseBubbleBoxObject only drops this reference and does
		/// not destroy the object.
		/// </summary>
		private GameObject _talkBoxObject;
		/// <summary>
		/// While this and _myTransform are both non-null, Update moves the bubble to follow the
		/// creature each frame.
		/// </summary>
		private Transform _talkBoxTransform;
		/// <summary>
		/// Cached in Awake, so it is null before Awake runs; Update checks for that.
		/// </summary>
		private Transform _myTransform;
		private Situation _situation = Situation.None;
		private DieState _dieState = DieState.None;
		/// <summary>
		/// Set by Attack to attacker name plus target name, for example "HeroA" + "Slime" gives
		/// "HeroASlime". The next Attack uses it to stop the previous tween by name.
		/// </summary>
		private string _attackiTweenName = string.Empty;
		private AttackState _attackState = AttackState.None;
		/// <summary>
		/// -1 means no knockback target id has been set.
		/// </summary>
		private int _knockBackTargetId = -1;
		private List<CreatureActivation> _attackableTargets = new List<CreatureActivation>();
		private List<CreatureActivation> _counterTargets = new List<CreatureActivation>();
		private List<Tile> _attackableTiles = new List<Tile>();
		/// <summary>
		/// Per-target deep copies of the attack records, made by CloneDamageList. Only the first
		/// copy stored for a target is kept until ClearDamageData empties this dictionary.
		/// </summary>
		private Dictionary<CreatureActivation, List<NormalDamage>> _attackDamageContainer = new Dictionary<CreatureActivation, List<NormalDamage>>();
		/// <summary>
		/// Same as the attack container, but for pierce records, keyed by the target that was hit
		/// directly.
		/// </summary>
		private Dictionary<CreatureActivation, List<NormalDamage>> _pierceDamageContainer = new Dictionary<CreatureActivation, List<NormalDamage>>();
		/// <summary>
		/// Working list of this round's normal hits. ComposeAttackDamage appends to it, and only
		/// ClearDamageData empties it.
		/// </summary>
		private List<NormalDamage> _attackDamageDataList = new List<NormalDamage>();
		/// <summary>
		/// Working list of pierce hits. ComposePierceDamage appends to it only when the attacker
		/// has the Pierce ability and a creature stands behind the target.
		/// </summary>
		private List<NormalDamage> _pierceDamageDataList = new List<NormalDamage>();
		/// <summary>
		/// Rebuilt from scratch on each FindMoveableTiles call.
		/// </summary>
		private List<int> _moveableTileIds = new List<int>();
		private int _prevTileId = -1;

		#endregion

		// ------------------------------------------
		// property
		// ------------------------------------------
		#region proporty
		
		/// <summary>
		/// situation
		/// </summary>
		public Situation situation
		{ 
			set { _situation = value;} 
			get { return _situation;}
		}

		/// <summary>
		/// die state
		/// </summary>
		public DieState dieState
		{ 
			set { _dieState = value;} 
			get { return _dieState;}
		}

		/// <summary>
		/// attack iTween Name
		/// </summary>
		public string attackiTweenName
		{ 
			set { _attackiTweenName = value;} 
			get { return _attackiTweenName;}
		}

		/// <summary>
		/// attack state
		/// </summary>
		public AttackState attackState
		{ 
			set { _attackState = value;} 
			get { return _attackState;}
		}

		/// <summary>
		/// under attack point
		/// </summary>
		public int underAttackPoint
		{ 
			set { _underAttackPoint = value;} 
			get { return _underAttackPoint;}
		}

		/// <summary>
		/// combo point
		/// </summary>
		public int comboPoint
		{ 
			set { _comboPoint = value;} 
			get { return _comboPoint;}
		}
		
		/// <summary>
		/// attackable targets
		/// </summary>
		public List<CreatureActivation> attackableTargets
		{ 
			// Returns the live list rather than a copy, so a caller's Add or Clear changes this
			// creature's state.
			get { return _attackableTargets;}
		}

		/// <summary>
		/// counter targets
		/// </summary>
		public List<CreatureActivation> counterTargets
		{ 
			get { return _counterTargets;}
		}
		
		/// <summary>
		/// attackable tiles
		/// </summary>
		public List<Tile> attackableTiles
		{ 
			get { return _attackableTiles;}
		}

		public List<NormalDamage> attackDamageDataList
		{
			get { return _attackDamageDataList;}
		}
		
		public List<NormalDamage> pierceDamageDataList
		{
			get { return _pierceDamageDataList;}
		}
		
		/// <summary>
		/// moveable tiles
		/// </summary>
		public List<int> moveableTileIds
		{ 
			get { return _moveableTileIds;}
		}

		/// <summary>
		/// knockback상태
		/// </summary>
		public bool isKnockback
		{ 
			// Read-only from outside. Only Knockback sets it and only Move clears it.
			get { return _isKnockback;}
		}
		
		/// <summary>
		/// 죽음
		/// </summary>
		public bool isDie
		{ 
			set { _isDie = value;} 
			get { return _isDie;}
		}

		/// <summary>
		/// knock back 타겟id
		/// </summary>
		public int knockBackTargetId
		{ 
			set { _knockBackTargetId = value;} 
			get { return _knockBackTargetId;}
		}

		/// <summary>
		/// move time
		/// </summary>
		public float moveTime
		{ 
			set { _moveTime = value;} 
			get { return _moveTime;}
		}

		/// <summary>
		/// talk box object
		/// </summary>
		public GameObject talkBoxObject
		{ 
			set { _talkBoxObject = value;} 
			get { return _talkBoxObject;}
		}

		/// <summary>
		/// talk box transform
		/// </summary>
		public Transform talkBoxTransform
		{ 
			set { _talkBoxTransform = value;} 
			get { return _talkBoxTransform;}
		}


		#endregion
		
		// ------------------------------------------
		// member methods
		// ------------------------------------------
		#region member methods
		
		/// <summary>
		/// destroy Game Object
		/// </summary>
		private void OnDestroy()
		{
			// Nulls every element before the lists themselves are dropped, so no creature or tile
			// stays referenced through them.
			int i = 0;
			
			i = 0;
			while( i < _attackableTargets.Count)
			{
				_attackableTargets[i] = null;
				++i;
			}
		
			i = 0;
			while( i < _attackableTiles.Count)
			{
				_attackableTiles[i] = null;
				++i;
			}
		
			i = 0;
			while( i < _counterTargets.Count)
			{
				_counterTargets[i] = null;
				++i;
			}
			
			// Must run while the lists are still non-null, because it calls Clear on each of them.
			ClearCombatData();
			
			_attackableTargets = null;
			_attackableTiles = null;
			_counterTargets = null;
			
			/// 연산 데이터를 버린다.
			ClearDamageData();
			
			// Reached only after ClearDamageData has disposed every record in these lists.
			_attackDamageDataList = null;
			_pierceDamageDataList = null;
			
			_attackDamageContainer = null;
			_pierceDamageContainer = null;

			// Passes teardown on to the base class after this class's own state is released.
			base.OnDestroy();
		}
		
		/// <summary>
		/// Awake
		/// </summary>
		private void Awake()
		{
			// Stores this component in a base class field named _creatureActivation.
			_creatureActivation = this;
			_myTransform = transform;
		}
		
		/// <summary>
		/// OnEnable
		/// </summary>
		private void OnEnable()
		{
		}
		
		/// <summary>
		/// OnDisable
		/// </summary>
		private void OnDisable()
		{
			// Any disable marks the creature dead in dieState, whatever the cause, including the
			// SetActive(false) in Start.
			_dieState = DieState.Die;
		}
		
		/// <summary>
		/// Start
		/// </summary>
		private void Start()
		{
			// A creature already flagged dead before its first frame is hidden at once. That also
			// runs OnDisable, which sets dieState to Die.
			if( _isDie == true)
			{
				gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// Update
		/// </summary>
		private void Update()
		{
			// Both references are needed: the bubble may have been released, and _myTransform is
			// null before Awake.
			if( null != _talkBoxTransform && null != _myTransform)
			{
				/// update position
				Vector3 targetPos = _myTransform.position;
				
				// A boss uses its own, separate bubble height gap from the direction settings.
				if( creatureType == CreatureType.BigBossNPC)
				{
					targetPos.y += GameHandler.direction.GetDirectionTextValue()._talkboxHeightGapBoss;
				}
				else
				{
					targetPos.y += GameHandler.direction.GetDirectionTextValue()._talkboxHeightGap;
				}
				
				// Fixed horizontal offset of 40 units (30 + 10) applied to the bubble.
				targetPos.x += 30 + 10;
				
				// The computed world position is written as the bubble's local position.
				_talkBoxTransform.localPosition = targetPos;
			}
		}
		
		/// <summary>
		/// 소비성 오브젝트 스킬 발동
		/// </summary>
		public float UpdateConsumableObjectSkill( Tile potionTile, bool isChainSkill)
		{
			// Returns how many seconds the caller should wait for the tile object's effect to
			// play. It returns 0 when the tile holds no object.
			TileObject tileobjectInfo = potionTile._tileObjectInfo;
			
			if( tileobjectInfo.objectType == ObjectType.None)
			{
				return 0.0f;
			}
			
			// The tile object is passed the tile id and whether this is the chained follow-up run.
			return tileobjectInfo.UpdateObjectSkillByStep( potionTile._tileId, isChainSkill);
		}
		
		/// <summary>
		/// knockback 
		/// </summary>
		public void Knockback( int knockbackTileIndex, AttackDir attackDir, int skillId)
		{
			// Ignored while a knockback is already in progress, at 0 hp, or for a big boss, which
			// can never be knocked back.
			if( _isKnockback)
			{
				return;
			}

			if( hp == 0)
			{
				return;
			}
		
			if( creatureType == CreatureType.BigBossNPC)
			{
				return;
			}
			
			// Set before the animation starts, so IsMoveableSituation and IsAttackableCreature
			// return false until Move clears it on landing.
			_isKnockback = true;
			
			/// 넉백 되어지는 타일의 Attribute객체를 넉백 타겟으로 설정한다. 넉백 타겟 Attribute객체의 실질 리턴은 null이다
			/// 넉백 타겟은 상쇄되지 않는 투명 객체라고 생각하면 된다.
			GameHandler.gameData.SetTileInfo(knockbackTileIndex, TileAttr.KnockBackTarget, null);
			// The animation itself comes from the direction handler; this method does not move the
			// creature on the grid.
			GameHandler.direction.ProduceKnockback( this, knockbackTileIndex, skillId);
		}

		/// <summary>
		/// initPosition
		/// </summary>
		public IEnumerator InitPosition(int tileId)
		{
			// Valid ids run from 0 to GetTileCount() - 1. Out-of-range ids end the coroutine
			// without touching the grid.
			if( tileId < 0 || tileId > GameHandler.gameData.GetTileCount() - 1)
			{
				yield break;
			}
			
			Tile nextTile = GameHandler.gameData.GetTileInfo( tileId);
			
			if( null == nextTile)
			{
				yield break;
			}
			
			if( creatureType == CreatureType.BigBossNPC)
			{
				// Clears the boss's current 2x2 block. Each tile is cleared only while it still
				// links this boss, so a tile another creature has since taken is not erased.
				for( int i=0; i<4; ++i)
				{
					Tile prevTile = GameHandler.gameData.GetTileInfo(tileIndexArray[i]);
					
					if( prevTile._linkedCreature == this)
					{
						GameHandler.gameData.SetTileInfo(tileIndexArray[i], TileAttr.Empty, null);
					}
				}
				
				// After SetCurrentTile, tileIndexArray is read again to mark the four new tiles as
				// BigBoss.
				SetCurrentTile( tileId);
			
				for( int i=0; i<4; ++i)
				{
					GameHandler.gameData.SetTileInfo(tileIndexArray[i], TileAttr.BigBoss, this);
				}
			}
			else
			{
				// A normal creature frees its old tile only when that tile still points to it,
				// then links the new one as Creature.
				Tile prevTile = GameHandler.gameData.GetTileInfo(tileIndexArray[0]);
				
				if( prevTile._linkedCreature == this)
				{
					GameHandler.gameData.SetTileInfo(tileIndexArray[0], TileAttr.Empty, null);
				}
				
				SetCurrentTile( tileId);
				GameHandler.gameData.SetTileInfo(tileId, TileAttr.Creature, this);
			}
			
			// The transform is snapped to the new tile, and the sorting layer is updated for the
			// new row.
			SetCreaturePosition();
		
			UpdateSortingLayer();

			float waitTime = 0.0f;
			
			// Runs any consumable object on the landing tile. If that returns a wait, the object
			// is run a second time as a chain after the wait. Example: a first call returning 0.5
			// waits 0.5 s before the chained call.
			waitTime = UpdateConsumableObjectSkill( nextTile, false);
			
			if( waitTime > 0.0f)
			{
				yield return new WaitForSeconds( waitTime);
				
				waitTime = UpdateConsumableObjectSkill( nextTile, true);
				
				if( waitTime > 0.0f)
				{
					yield return new WaitForSeconds( waitTime);
				}
			}
		}

		/// <summary>
		/// tileIndex를 설정한다.
		/// </summary>
		public void SetTileIndex(int tileId)
		{
			// Example with tileXCount 5 and tileId 7: the boss covers 7, 8, 12 and 13, that is
			// top-left, top-right, bottom-left and bottom-right. Any other creature repeats 7 in
			// all four slots.
			if( creatureType == CreatureType.BigBossNPC)
			{
				tileIndexArray[ 0] = tileId;
				tileIndexArray[ 1] = tileId + 1;
				tileIndexArray[ 2] = tileIndexArray[0] + GameHandler.gameData.tileXCount;
				tileIndexArray[ 3] = tileIndexArray[1] + GameHandler.gameData.tileXCount;
			}
			else
			{
				tileIndexArray[ 0] = tileId;
				tileIndexArray[ 1] = tileId;
				tileIndexArray[ 2] = tileId;
				tileIndexArray[ 3] = tileId;
			}
		}

		/// <summary>
		/// creature move
		/// </summary>
		public void Move( int tileId, bool isKnockback)
		{
			// Bind and Stun block ordinary moves, but a knockback move passes through regardless.
			if( false == isKnockback)
			{
				if( _situation == Situation.Bind || _situation == Situation.Stun)
				{
					return;
				}
			}
			
			// Same range check as InitPosition. An invalid id or a missing tile is ignored
			// silently.
			if( tileId < 0 || tileId > GameHandler.gameData.GetTileCount() - 1)
			{
				return;
			}
			
			Tile moveTile = GameHandler.gameData.GetTileInfo( tileId);
			
			if( null == moveTile)
			{
				return;
			}
			
			// Delegates to the Tile overload, which repeats the situation check because it is
			// public as well.
			Move( moveTile, isKnockback);
		}

		/// <summary>
		/// creature move
		/// </summary>
		public void Move( Tile moveTile, bool isKnockback)
		{
			if( null == moveTile)
			{
				return;
			}
			
			if( false == isKnockback)
			{
				if( _situation == Situation.Bind || _situation == Situation.Stun)
				{
					return;
				}
			}

			/// 현재 타일의 연결노드를 날린다.
			if( creatureType == CreatureType.BigBossNPC)
			{
				for( int i=0; i<4; ++i)
				{
					Tile prevTile = GameHandler.gameData.GetTileInfo(tileIndexArray[i]);
					
					if( prevTile._linkedCreature == this)
					{
						GameHandler.gameData.SetTileInfo(tileIndexArray[i], TileAttr.Empty, null);
					}
				}

				SetCurrentTile( moveTile._tileId);
				for( int i=0; i<4; ++i)
				{
					GameHandler.gameData.SetTileInfo(tileIndexArray[i], TileAttr.BigBoss, this);
				}
			}
			else
			{
				Tile prevTile = GameHandler.gameData.GetTileInfo(tileIndexArray[0]);
				
				if( prevTile._linkedCreature == this)
				{
					GameHandler.gameData.SetTileInfo(tileIndexArray[0], TileAttr.Empty, null);
				}
				
				SetCurrentTile( moveTile._tileId);
				GameHandler.gameData.SetTileInfo(moveTile._tileId, TileAttr.Creature, this);
			}
			
			SetCreaturePosition();
			UpdateSortingLayer();
			
			// Landing ends any knockback. It drops the bubble references and clears the flag
			// whatever value isKnockback was passed.
			if( _isKnockback)
			{
				ReleaseBubbleBoxObject();
				_isKnockback = false;
			}
		}
		
		/// <summary>
		/// Returns the jump duration given by the direction handler. A boss move uses its own jump
		/// animation.
		/// </summary>
		public float Jump( int tileId, bool isBossMoveJump)
		{
			if( true == isBossMoveJump)
			{
				return GameHandler.direction.ProduceJumpForBossMove( this, tileId);
			}
			else
			{
				return GameHandler.direction.ProduceJump( this, tileId);
			}
		}
		
		/// <summary>
		/// 보스가 등장하면서 모든 몬스터는 기본 위치로 리턴한다.
		/// </summary>
		public float MoveToBasePosByBigBossAppear()
		{
			// Returns 0 for creatures at 0 hp, dead creatures, or creatures already on their base
			// tile. Otherwise it returns the jump time so the caller can wait for the jump.
			if( (int)hp == 0)
			{
				return 0.0f;
			}
			
			if( _isDie)
			{
				return 0.0f;
			}
			
			// The base tile comes from the creature's formation, always looked up with BlueTeam.
			int tileIndex = StorageDungeon.GetTileIndexByFormation( formation, TeamEnum.BlueTeam);
			
			if( tileIndex == tileIndexArray[0])
			{
				return 0.0f;
			}
			
			// The jump starts first. The grid is relinked below right away, without waiting for
			// the jump to end.
			float moveTime = GameHandler.direction.ProduceJump( this, tileIndex);

			Tile currentTile = GameHandler.gameData.GetTileInfo( tileIndexArray[0]);
			
			// The old tile is freed only while it still links this creature, as in Move.
			if( currentTile._linkedCreature == this)
			{
				GameHandler.gameData.SetTileInfo(tileIndexArray[0], TileAttr.Empty, null);
			}
			
			GameHandler.gameData.SetTileInfo(tileIndex, TileAttr.Creature, this);
			
			return moveTime;
		}
		
		/// <summary>
		/// 행동을 취소해서 이전 행동 시작 지점으로 옮겨간다.
		/// </summary>
		public void ResetPosForCancelTileSelect()
		{
			// Only the transform is reset, to the tile in tileIndexArray[0]. The grid links are
			// unchanged.
			SetCreaturePosition();
		}
		
		/// <summary>
		/// 행동을 취소해서 이전 행동 시작 지점으로 옮겨간다.
		/// </summary>
		public void ResetPosForContinueGame( int tileId)
		{
			// Passes true as the knockback flag, so a bound or stunned creature can still be
			// placed. A boss goes back to baseTileId and ignores the tileId argument.
			if( IsBigBoss() == true)
			{
				Move( baseTileId, true);
			}
			else
			{
				Move( tileId, true);
			}
		}
		
		/// <summary>
		/// 공격 데미지 계산 : 영웅용 ( 발동 가능 성향, 뎀버 연산 프로세스 시작 )
		/// 데미지를 계산한다.
		/// </summary>
		public void ComposeAttackDamage(CreatureActivation target, AttackDir attackDir, bool isEvasion, bool isTest = false)
		{
			// Each call appends one hit record. Calls add up across the round until
			// ClearDamageData empties the list.
			NormalDamage damageData = new NormalDamage( this, target, attackDir, false, isEvasion, false, isTest);
			
			_attackDamageDataList.Add(damageData);
		}
		
		/// <summary>
		/// 공격 데미지 계산 : 영웅용 ( 관통 체인으로 타겟과 대상이 바뀐 연산 데이터 )
		/// 관통 데미지를 연산한다.
		/// 관통 타겟은 일반 공격에서도 영향을 미칠 수 있다.
		/// 염두에 둘 것이 MultiPosAttack이다. Pierce타겟과 4개의 포지션 공격 대상이 충돌할 수 있다.
		/// </summary>
		public void ComposePierceDamage(CreatureActivation target, AttackDir attackDir)
		{
			// Only attackers with the Pierce ability produce pierce records. The target finds the
			// creature standing behind itself in attackDir.
			if(false == GetCreatureAbility().HasAbility(SkillSecondaryType.Pierce))
			{
				return;
			}

			CreatureActivation pierceTarget = target.FindPierceTarget(this, attackDir);

			if( null == pierceTarget)
			{
				return;
			}
			
			// The record targets the creature behind and keeps the directly hit target.
			// ShowPierceDamage matches on that kept target through pierceParent.
			NormalDamage damageData = new NormalDamage( this, pierceTarget, target, attackDir, false);
			
			_pierceDamageDataList.Add(damageData);
		}

		/// <summary>
		/// 연산 데이터를 품고 있는 리스트를 특정 타겟의 공격 대상으로 할당하고 특정 타겟 캐릭터에 현재 데미지 연산 리스트를 복제하여 값을 소유한다.
		/// 캐릭터가 공격을 할 수 없는 상황이라면 소유할 수 없다.
		/// 복제를 구현한 것은 데미지를 연산 후 연출까지 사용하는 모든 일시정지 상황에서 기준이 되는 데이터 이기 때문이다.
		/// 일시 정지 시킨 후 대상이 소멸되면 에러를 발생한다.
		/// </summary>
		private void CloneDamageList( CreatureActivation target, bool isPierceDamage)
		{
			// Picks the working list that matches the flag. The copies are made with the
			// NormalDamage copy constructor, so the stored records are separate objects from the
			// working list.
			List<NormalDamage> damageList = null;
			
			if( isPierceDamage)
			{
				damageList = _pierceDamageDataList;
			}
			else
			{
				damageList = _attackDamageDataList;
			}
			
			// With no records, nothing is stored, and GetCloneDamageList returns null for this
			// target.
			if( damageList.Count == 0)
			{
				return;
			}
			
			List<NormalDamage> cloneList = new List<NormalDamage>();
			
			for( int i=0; i<damageList.Count; ++i)
			{
				NormalDamage damageData = new NormalDamage( damageList[i]);
				
				cloneList.Add( damageData);
			}
			
			if( isPierceDamage)
			{
				// When a clone already exists for this target, the new copy is dropped and the
				// first one stays.
				if( false == _pierceDamageContainer.ContainsKey( target))
				{
					_pierceDamageContainer.Add( target, cloneList);
				}
			}
			else
			{
				if( false == _attackDamageContainer.ContainsKey( target))
				{
					_attackDamageContainer.Add( target, cloneList);
				}
			}
		}
		
		/// <summary>
		/// 공격하는 캐릭터 대상에게 일치하는 데미지 연산 리스트를 클론으로 반환한다.
		/// 공격을 하지 않은 대상이면 클론을 참조할 수 없다.
		/// 혹시 대상에 대한 데미지가 없다면 일치한 공격자가 입력되었어도 클론이 생성되지 않는다.
		/// 캐릭터 마다 하나의 Instance List는 반드시 가지기 때문에 Instance List와 Clone List가 항상 같다고 생각하면 된다.
		/// </summary>
		public List<NormalDamage> GetCloneDamageList(CreatureActivation target, bool isPierceDamage)
		{
			// Returns a new list holding the same stored record objects. Clearing the returned
			// list leaves the container untouched, but disposing its records affects the stored
			// ones.
			List<NormalDamage> cloneList = null;

			if( isPierceDamage)
			{
				_pierceDamageContainer.TryGetValue( target, out cloneList);
			}
			else
			{
				_attackDamageContainer.TryGetValue( target, out cloneList);
			}
			
			if( null != cloneList)
			{
				List<NormalDamage> newSet = new List<NormalDamage>();
				
				for( int i=0; i<cloneList.Count; ++i)
				{
					newSet.Add( cloneList[i]);
				}
				
				return newSet;
			}

			// Reached only when no clone exists for the target, so null is returned.
			return cloneList;
		}

		/// <summary>
		/// 특정 캐릭터가 타격 데이터에 치명타가 있는지 여부를 확인 한다.
		/// </summary>
		public bool IsHaveCriticalDamage()
		{
			// Scans the working list, not the per-target clones, so a critical aimed at any target
			// counts.
			bool isHave = false;
			
			for( int i=0; i<_attackDamageDataList.Count; ++i)
			{
				/// 치명타에 대한 연출을 한다.
				if(  true == _attackDamageDataList[i].isCritical)
				{
					isHave = true;
					break;
				}
			}
			
			return isHave;
		}

		/// <summary>
		/// 특정 캐릭터가 특정 캐릭터에 가한 타격 데이터에 치명타가 있는지 여부를 확인 한다.
		/// </summary>
		public bool IsHaveCriticalDamage(CreatureActivation target)
		{
			List<NormalDamage> attackDamageList = null;

			// Looks only at the clone made for this target. Before ShowAttackDamage has cloned for
			// it, the answer is false.
			_attackDamageContainer.TryGetValue( target, out attackDamageList);
			
			if( null == attackDamageList)
			{
				return false;
			}
			
			for( int i=0; i<attackDamageList.Count; ++i)
			{
				/// 치명타에 대한 연출을 한다.
				if(  true == attackDamageList[i].isCritical)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// 연산 데이터 리스트에 담긴 모든 멤버에 대해서 총 대미지를 반환한다.
		/// 연산이 되어져 있어야 한다.
		/// </summary>
		public float GetAllAttackDamage(CreatureActivation target)
		{
			// Sums GetAttackDamage over every working record that has a target. Records are not
			// filtered by the target argument, which only picks the branch.
			float damage = 0.0f;
			
			if( target.creatureType == CreatureType.BigBossNPC)
			{
				for( int i=0; i<_attackDamageDataList.Count; ++i)
				{
					if( null == _attackDamageDataList[i].target)
					{
						continue;
					}
					
					damage = damage + _attackDamageDataList[i].GetAttackDamage();
				}
			}
			else
			{
				for( int i=0; i<_attackDamageDataList.Count; ++i)
				{
					if( null == _attackDamageDataList[i].target)
					{
						continue;
					}
					
					damage = damage + _attackDamageDataList[i].GetAttackDamage();
				}
			}
			
			return damage;
		}
		
		/// <summary>
		/// 데미지를 주고 있는 데미지 연산 리스트를 출력한다.
		/// </summary>
		public IEnumerator ShowAttackDamage( CreatureActivation target)
		{
			// Coroutine. It clones the working list for this target, then applies and prints each
			// hit with a delay between hits.
			float gapX = 0.8f;

			CloneDamageList( target, false);
			List<NormalDamage> attackDamageList = GetCloneDamageList( target, false);

			if( null == attackDamageList)
			{
				// 대상에 대한 ShowAttackDamage가 존재하지 않는다.
				yield break;
			}

			// Against a boss, every record with a target is applied and the first gap is 0.6.
			// Against other creatures, only records aimed at this target are applied, starting at
			// 0.8.
			if( target.creatureType == CreatureType.BigBossNPC)
			{
				gapX = 0.6f;

				for( int i=0; i<attackDamageList.Count; ++i)
				{
					if( null == attackDamageList[i].target)
					{
						continue;
					}
					
					/// 회피인지 체크
					if( true == attackDamageList[i].isEvasion)
					{
						target.GetCreatureAbility().UseAbility(null, SkillSecondaryType.Evasion);

						yield break;
					}

					attackDamageList[i].ApplyAttackDamage();
					
					// The print position moves further along the attacker-to-target line for each
					// hit. Gaps of 0.8, 0.95 and 1.1 are used for three normal hits.
					GameHandler.damage.PrintAttackDamage( attackDamageList[i], GetPositionPrintAttackDamage( attackDamageList[i], gapX), false, attackDamageList[i].isCritical);

					if( attackDamageList[i].isCritical == true)
					{
						// A critical hit uses the CriticalAttack camera shake, any other hit
						// NormalAttack, both with the same timing arguments.
						GameHandler.direction.ProduceShakeCamera( CameraShakeType.CriticalAttack, 0.0f, 0.0f, 1.0f, iTween.LoopType.none);
					}
					else
					{
						GameHandler.direction.ProduceShakeCamera( CameraShakeType.NormalAttack, 0.0f, 0.0f, 1.0f, iTween.LoopType.none);
					}
					
					// The per-hit delay comes from the damage handler's _showAttackDamageDelay.
					yield return new WaitForSeconds( GameHandler.damage._showAttackDamageDelay);
					
					gapX = gapX + 0.15f;
				}
				
			}
			else	// normal
			{
				for( int i=0; i<attackDamageList.Count; ++i)
				{
					if( null == attackDamageList[i].target)
					{
						continue;
					}
					
					/// 회피인지 체크
					if( true == attackDamageList[i].isEvasion)
					{
						target.GetCreatureAbility().UseAbility(null, SkillSecondaryType.Evasion);

						yield break;
					}

					if( attackDamageList[i].target == target)
					{
						attackDamageList[i].ApplyAttackDamage();
						
						GameHandler.damage.PrintAttackDamage( attackDamageList[i], GetPositionPrintAttackDamage( attackDamageList[i], gapX), false, attackDamageList[i].isCritical);

						if( attackDamageList[i].isCritical == true)
						{
							GameHandler.direction.ProduceShakeCamera( CameraShakeType.CriticalAttack, 0.0f, 0.0f, 1.0f, iTween.LoopType.none);
						}
						else
						{
							GameHandler.direction.ProduceShakeCamera( CameraShakeType.NormalAttack, 0.0f, 0.0f, 1.0f, iTween.LoopType.none);
						}
						
						yield return new WaitForSeconds( GameHandler.damage._showAttackDamageDelay);
						
						gapX = gapX + 0.15f;
					}
				}
			}

			/// 데미지 리스트를 전부 버린다.
			for( int i=0; i<attackDamageList.Count; ++i)
			{
				// Disposes the records in the returned list. These are the same objects still
				// stored in _attackDamageContainer for this target.
				attackDamageList[i].Dispose();
			}

			attackDamageList.Clear();
			
			this.StopCoroutine( "ShowAttackDamage()");
		}
		
		/// <summary>
		/// 데미지를 주고 있는 데미지 연산 리스트를 출력한다.
		/// </summary>
		public IEnumerator ShowPierceDamage( CreatureActivation target)
		{
			// Coroutine. It plays only records whose pierceParent is the given target and prints
			// each at the pierce victim's position.
			float gapX = 0.0f;
			Vector3 position = Vector3.zero;

			CloneDamageList( target, true);
			List<NormalDamage> attackDamageList = GetCloneDamageList( target, true);

			if( null == attackDamageList)
			{
				// 대상에 대한 ShowPierceDamage이 존재하지 않는다.
				yield break;
			}
			
			for( int i=0; i<attackDamageList.Count; ++i)
			{
				if( attackDamageList[i].pierceParent == target)
				{
					position = attackDamageList[i].target.transform.position;
					// Each later pierce number is shifted right by _showAttackDamageGapX more than
					// the one before.
					position.x = position.x + gapX;
					
					// The number is printed before the damage is applied, in the reverse order of
					// ShowAttackDamage.
					GameHandler.damage.PrintAttackDamage( attackDamageList[i], position, true, false);
					attackDamageList[i].ApplyPierceDamage();
					
					yield return new WaitForSeconds( GameHandler.damage._showAttackDamageDelay);
					
					gapX = gapX + GameHandler.damage._showAttackDamageGapX;
				}
			}

			/// 데미지 리스트를 전부 버린다.
			for( int i=0; i<attackDamageList.Count; ++i)
			{
				attackDamageList[i].Dispose();
			}
			
			attackDamageList.Clear();
		}

		/// <summary>
		/// 데미지 출력 위치를 계산한다.
		/// </summary>
		private Vector3 GetPositionPrintAttackDamage(NormalDamage damage, float gap)
		{
			// Takes the vector from this creature to the damaged target, scales it by gap, and
			// adds it to the attacker's position. Example: attacker (and this) at (0,0), target at
			// (2,0), gap 0.8 gives (1.6,0).
			Vector3 calcPos = damage.target.transform.position - transform.position;
			
			calcPos = calcPos * gap;
			calcPos = damage.attacker.transform.position + calcPos;
			
			return calcPos;
		}

		/// <summary>
		/// 멀티 포지션 공격을 한다.
		/// </summary>
		public bool Attack( CreatureActivation target, bool isCounter = false)
		{
			// Disarmament, Stun, knockback, death or 0 hp stop the attack, and false is returned.
			if( false == IsAttackableCreature())
			{
				return false;
			}
			
			// A counter needs this creature's Counter ability and a living target. A normal attack
			// registers this attacker on the target's counter list, and the target checks its own
			// Counter ability.
			if( true == isCounter)
			{
				if( false == IsCountAttackableTarget(target))
				{
					return false;
				}
			}
			else
			{
				// 카운터 대상이 아닌데 공격을 한다면 카운터 타겟으로 확보해둔다.
				target.AddCounterAttackTarget(this);
			}

			// The condition holds for every state except AttackBack, so the previous attack tween
			// is stopped unless the attacker is returning.
			if( _attackState == AttackState.None ||
			    _attackState != AttackState.AttackBack )
			{
				iTween.Stop( GameHandler.direction.gameObject, _attackiTweenName);
			}

			StringBuilder strBuilder = new StringBuilder( name);
			strBuilder.Append( target.name);
			_attackiTweenName = strBuilder.ToString();

			// The direction handler plays the attack. Damage is applied later by ShowAttackDamage.
			GameHandler.direction.ProduceAttack( this, target, isCounter);
			
			return true;
		}
		
		/// <summary>
		/// 타격 당한다.
		/// </summary>
		public void UnderAttack( CreatureActivation attacker, AttackDir attackDir, UnderAttackType underAttackType)
		{
			// Runs on the creature being hit. Hit count and elemental effect come from the
			// attacker.
			int damageCount = 0;
			int elementalType = -1;
			string effectValue = string.Empty;
			
			// A boss counts every record in the attacker's working list. Other creatures count
			// only the attacker's hits in attackDir, via GetAttackDirCount.
			if( creatureType == CreatureType.BigBossNPC)
			{
				elementalType = (int)attacker.elemental;
				damageCount = attacker.attackDamageDataList.Count;
			}
			else
			{
				elementalType = (int)attacker.elemental;
				effectValue = TableBattleAssist.GetAttackEffect(elementalType);
				
				damageCount = attacker.GetAttackDirCount(attackDir);
			}

			// The effect is chosen here again and replaces any value set above: the critical
			// effect when the attacker's working list holds any critical.
			if (true == attacker.IsHaveCriticalDamage())
			{
				effectValue = TableBattleAssist.GetCriticalEffect(elementalType);
			}
			else
			{
				effectValue = TableBattleAssist.GetAttackEffect(elementalType);
			}

			// Only a Normal hit plays the impact effect coroutine. Pierce and Counter hits only
			// shake.
			if( underAttackType == UnderAttackType.Normal)
			{
				StartCoroutine(GameHandler.direction.ProduceUnderAttackEffect( effectValue, attacker, this, damageCount));
				
				GameHandler.direction.ProduceShake(gameObject, false);
			}
			else if( underAttackType == UnderAttackType.Pierce)
			{
				GameHandler.direction.ProduceShake(gameObject, false);
			}
			else if( underAttackType == UnderAttackType.Counter)
			{
				GameHandler.direction.ProduceShake(gameObject, false);
			}

			// Energy is charged for both sides using the hit count. A critical gives the attacker
			// extra charge when the attacker's damage list has a critical entry.
			attacker.GetCreatureskill().ChargingEnergyByAttack( damageCount, _comboPoint, attacker.IsHaveCriticalDamage());
			GetCreatureskill().ChargingEnergyByUnderAttack(damageCount);
		}

		/// <summary>
		/// 스킬에 의한 공격을 당한다.
		/// </summary>
		public void UnderAttackBySkill( CreatureActivation attacker, int skillId)
		{
			// The elemental effect comes from the skill's table entry, not from the attacker's
			// element.
			int elementalType = (int)TableCreatureSkill.GetElemental( skillId);
			string effectValue = TableBattleAssist.GetAttackEffect(elementalType);
			
			GameHandler.direction.ShowCreatureEffect( effectValue, this, EffectType.Skill, 0.0f);
			GameHandler.direction.ProduceShake(gameObject, false);

			GetCreatureskill().ChargingEnergyBySkillUnderAttack();
		}
		
		/// <summary>
		/// 관통 대미지를 입는다.
		/// </summary>
		public void UnderAttackPierce( CreatureActivation attacker, AttackDir attackDir)
		{
			if( creatureType == CreatureType.BigBossNPC)
			{
				GameHandler.direction.ProduceShake(gameObject, false);
			}
			else
			{
				int count = attacker.GetAttackDirCount(attackDir);
				GameHandler.direction.ProduceShake(gameObject, false);
			}
			
			// Every pierce hit charges the victim's energy as a single hit, whatever the hit
			// count.
			GetCreatureskill().ChargingEnergyByUnderAttack(1);
		}

		/// <summary>
		/// 특정 말풍선을 연다.
		/// </summary>
		public void OpenTalkBox(string key)
		{
			// Every talk box entry point is ignored once the creature is flagged dead.
			if( _isDie)
			{
				return;
			}
			
			SetTalkBox(key, 2.0f, false);
		}

		/// <summary>
		/// appear 말풍선을 연다.
		/// </summary>
		public void AppearTalkBox()
		{
			if( _isDie)
			{
				return;
			}
			
			SetTalkBox( TableCreature.GetSpeechAppear(tableIndex), 2.0f, false);
		}

		/// <summary>
		/// charging 말풍선을 연다.
		/// </summary>
		public void ChargingTalkBox()
		{
			if( _isDie)
			{
				return;
			}
			
			SetTalkBox( TableCreature.GetSpeechCharging(tableIndex), 2.0f, false);
		}

		/// <summary>
		/// dead 말풍선을 연다.
		/// </summary>
		public void DeadTalkBox()
		{
			if( _isDie)
			{
				return;
			}
			
			// The death line closes after 1.5 seconds, shorter than the 2 seconds of the other
			// table lines.
			SetTalkBox( TableCreature.GetSpeechDeath(tableIndex), 1.5f, false);
		}

		/// <summary>
		/// wait 말풍선을 연다.
		/// </summary>
		public void CommandWaitTalkBox()
		{
			if( _isDie)
			{
				return;
			}
			
			SetTalkBox( TableCreature.GetSpeechWait(tableIndex), 2.0f, false);
		}
		
		/// <summary>
		/// 어빌리티 말풍선을 연다.
		/// </summary>
		public void OpenAbilityTalkBox(string message, float time)
		{
			// Unlike the other entry points, an ability bubble uses a caller-supplied message and
			// duration and passes isAbility true.
			if( _isDie)
			{
				return;
			}
			
			SetTalkBox( message, time, true);
		}
		
		/// <summary>
		/// bubble box Object 날린다.
		/// </summary>
		public void ReleaseBubbleBoxObject()
		{
			// Only drops the references, so Update stops moving the bubble. The bubble object
			// itself is not destroyed here.
			_talkBoxTransform = null;
			_talkBoxObject = null;
		}

		/// <summary>
		/// 말풍선 에셋을 생성한다.
		/// </summary>
		private void SetTalkBox(string key, float closeTime, bool isAbility)
		{
			// Only one bubble per creature: an existing one is destroyed before the next opens.
			if( null != _talkBoxObject)
			{
				_talkBoxTransform = null;
				GameObject.Destroy(_talkBoxObject);
			}

			// open
			_talkBoxObject = GameHandler.direction.OpenTalkBox( key, this, 1.5f, isAbility);
			// Release is scheduled by method name after closeTime seconds through
			// MonoBehaviour.Invoke.
			_talkBoxTransform = _talkBoxObject.transform;
			
			// close
			Invoke("ReleaseBubbleBoxObject", closeTime);
		}
		
		/// <summary>
		/// 속박 상태가 된다.
		/// </summary>
		public void Bind()
		{
			// Situations are exclusive, so a new one replaces the old. Example: Stun then Bind
			// leaves Bind. Creatures at 0 hp are left unchanged.
			if( (int)hp == 0)
			{
				return;
			}
			
			_situation = Situation.Bind;
		}
		
		/// <summary>
		/// 스턴 상태가 된다.
		/// </summary>
		public void Stun()
		{
			if( (int)hp == 0)
			{
				return;
			}
			
			_situation = Situation.Stun;
		}
		
		/// <summary>
		/// 해제 상태가 된다.
		/// </summary>
		public void Disarmament()
		{
			if( (int)hp == 0)
			{
				return;
			}
			
			_situation = Situation.Disarmament;
		}
		
		/// <summary>
		/// 상황해제 상태
		/// </summary>
		public void ReleaseSituation()
		{
			// Clears any situation regardless of hp.
			_situation = Situation.None;
		}

		/// <summary>
		/// 이동 가능한 상황 인지
		/// </summary>
		public bool IsMoveableSituation()
		{
			// Disarmament still allows moving, and Bind still allows attacking; see
			// IsAttackableCreature.
			if( _situation == Situation.Bind)
			{
				return false;
			}

			if( _situation == Situation.Stun)
			{
				return false;
			}

			if( _isKnockback == true)
			{
				return false;
			}
			
			if( _isDie == true)
			{
				return false;
			}
			
			if( (int)hp == 0)
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// 공격 가능한 상황인지
		/// </summary>
		public bool IsAttackableCreature()
		{
			// Bind is not checked here, so a bound creature can still attack from where it stands.
			if( _situation == Situation.Disarmament)
			{
				return false;
			}
			
			if( _situation == Situation.Stun)
			{
				return false;
			}
			
			if( _isKnockback == true)
			{
				return false;
			}
			
			if( _isDie == true)
			{
				return false;
			}
			
			if( (int)hp == 0)
			{
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// 공중부양 상태가 된다.
		/// </summary>
		public void AirBorn()
		{
		}
		
		/// <summary>
		/// 재접속을 위한 강제 사망 처리
		/// </summary>
		public void DieForReconnect()
		{
			// Dead-state teardown for a reconnect. It skips the death line, death animation,
			// rewards and drops, and sets dieState to Die instead of ZeroHp.
			if( _isDie == false)
			{
				_isDie = true;
				
				_situation = Situation.None;
				_dieState = DieState.Die;
				
				GetCreatureHealthGauge().SetHealthGaugeForDead();
				buffData.ResetData();
				
				GetCreatureskill().ReleaseAllBuffSkills();
				
				if( formation == Formation.Leader)
				{
					GetCreatureskill().CancelLeaderSkill();
				}
				
				GetCreatureskill().SetPortraitState(true);
				
				// Frees the grid tiles directly: four for a boss, one otherwise.
				if( creatureType == CreatureType.BigBossNPC)
				{
					for( int i=0; i<4; ++i)
					{
						GameHandler.gameData.SetTileInfo(tileIndexArray[i], TileAttr.Empty, null);
					}
				}
				else
				{
					GameHandler.gameData.SetTileInfo(tileIndexArray[0], TileAttr.Empty, null);
				}
			}
		}

		/// <summary>
		/// 사망한다.
		/// </summary>
		public void Die()
		{
			// Flags are set first, so a second Die call does nothing.
			if( _isDie == false)
			{
				_isDie = true;
				
				_situation = Situation.None;
				_dieState = DieState.ZeroHp;

				DeadTalkBox();
				
				GetCreatureHealthGauge().SetHealthGaugeForDead();
				buffData.ResetData();
				
				GetCreatureskill().ReleaseAllBuffSkills();
				
				if( formation == Formation.Leader)
				{
					GetCreatureskill().CancelLeaderSkill();
				}
				
				GetCreatureskill().SetPortraitState(true);
				
				// A creature with Revive keeps its tiles and gives no rewards. Only the death
				// animation plays.
				if( true == IsReviveAbility())
				{
					StartCoroutine( GameHandler.direction.ProduceDie( this));
				}
				else
				{
					if( creatureType == CreatureType.BigBossNPC)
					{
						for( int i=0; i<4; ++i)
						{
							GameHandler.gameData.SetTileInfo(tileIndexArray[i], TileAttr.Empty, null);
						}
					}
					else
					{
						GameHandler.gameData.SetTileInfo(tileIndexArray[0], TileAttr.Empty, null);
					}
					
					// Exp and drops are granted only outside BattleField regions, and only for
					// creatures not on the player's team. Gold is not granted here.
					if( GameHandler.gameData.regionType != RegionType.BattleField)
					{
						/** 팀이 다르다면*/
						if( teamSide != GameHandler.gameData.playerTeam)
						{
							AcquireExp();
							
							int dropCreatureTableId = GetDropCreatureTableId();
							
							if( dropCreatureTableId != -1)
							{
								GameHandler.gameData.acquireDropCreatures.Add( dropCreatureTableId);
							}
						}
					}

					// The death animation starts after the grid tiles are freed.
					StartCoroutine( GameHandler.direction.ProduceDie( this));
				}
			}
		}

		/// <summary>
		/// 개별적으로 나누어져 있는 애니메이션의 시작
		/// </summary>
		public void StartAnimation()
		{
			// Animator lookup can come back null when the expected child is missing, so the call
			// is guarded.
			if( null != GetAnimator())
			{
				GetAnimator().enabled = true;
			}
		}

		/// <summary>
		/// 개별적으로 나누어져 있는 애니메이션의 정지
		/// </summary>
		public void StopAnimation()
		{
			if( null != GetAnimator())
			{
				GetAnimator().enabled = false;
			}
		}
		
		/// <summary>
		/// 드랍 캐릭터 테이블 id
		/// </summary>
		public int GetDropCreatureTableId()
		{
			// Returns -1 for Revive creatures, for creature types other than NormalNPC and
			// BigBossNPC, and for processor types other than Test and InGame.
			if( true == IsReviveAbility())
			{
				return -1;
			}
			
			int dropCreatureTableId = -1;
			
			if( creatureType == CreatureType.NormalNPC ||
			   creatureType == CreatureType.BigBossNPC)
			{
				if( GameHandler.gameData.processorType == ProcessorType.Test)
				{
					dropCreatureTableId = GSingleton<TableArea>.instance.GetDropCreatureIndexForTest( GameHandler.gameData.currentAreaNo, creatureId);
				}
				else if( GameHandler.gameData.processorType == ProcessorType.InGame)
				{
					// In game, creatureId indexes the dungeon drop list. An id past the end of the
					// list gives -1.
					if( creatureId < GSingleton<StorageDungeon>.instance.dropCreatureList.Count)
					{
						dropCreatureTableId = GSingleton<StorageDungeon>.instance.dropCreatureList[creatureId];
					}
				}
			}
			
			return dropCreatureTableId;
		}

		/// <summary>
		/// hp를 증가시킨다.
		/// </summary>
		public float IncreaseHP(float value)
		{
			// Works in truncated integers and caps at maxHP. Example: hp 80, maxHP 100, value 30
			// gives hp 100 and returns 20.
			if( value == 0.0f)
			{
				return 0.0f;
			}
			
			int hpValue = (int)hp + (int)value;
			
			/// 체력 최대치
			if( hpValue > (int)maxHP)
			{
				hpValue = (int)maxHP;
			}
			
			float healingValue = hpValue - (int)hp;
			
			hp = hpValue;
			GetCreatureHealthGauge().UpdateHPGauge();

			GameHandler.direction.ProduceHealing( this, (int)healingValue, null);
			
			// The heal effect plays only when the amount actually healed equals maxHP.
			if( (int)healingValue == maxHP)
			{
				GameHandler.direction.ShowCreatureEffect( "eff_skill_heal_01", this, EffectType.Normal, 0.0f);
			}
			
			return healingValue;
		}

		/// <summary>
		/// hp를 감소시킨다.
		/// </summary>
		public void DecreaseHP(float value)
		{
			if( value == 0.0f)
			{
				return;
			}

			// With the game rule's no-damage switch on, hp is left unchanged.
			if( null != GameHandler.gameRule)
			{
				if( GameHandler.gameRule._isEnableNoDamage == true)
				{
					return;
				}
			}
			
			// Truncated integer subtraction, clamped at 0. Example: hp 10.9 minus 15.5 gives 10 -
			// 15, then 0.
			int hpValue = (int)hp - (int)value;
			
			if( hpValue <= 0)
			{
				hpValue = 0;
			}

			hp = hpValue;
			
			if( hp == 0)
			{
				if( creatureType == CreatureType.BigBossNPC)
				{
					// A boss reaching 0 hp slows global time. The coroutine below restores it.
					Time.timeScale = GameHandler.direction.bigBossDieTimeScale;
					StartCoroutine( EndOfBigBossTimeScale());
				}
			}
			
			GetCreatureHealthGauge().UpdateHPGauge();
		}

		/// <summary>
		/// 보스 hp 감소시 타임스케일
		/// </summary>
		private IEnumerator EndOfBigBossTimeScale()
		{
			// Time is measured in real seconds, because Time.timeScale is slowed and scaled waits
			// would run longer.
			float processTime = 0;
			float startTime = Time.realtimeSinceStartup;

			while( processTime < GameHandler.direction.bigBossDieSlowTime)
			{
				yield return new WaitForSeconds(Time.smoothDeltaTime);
				
				// Adds the real time between loop passes until bigBossDieSlowTime is reached.
				processTime += Time.realtimeSinceStartup - startTime;
				startTime = Time.realtimeSinceStartup;
			}
			
			// Restores the game's own speed setting, not 1.
			Time.timeScale = GameHandler.gameData.speed;
		}

		/// <summary>
		/// 체력게이지 맥스 체력을 갱신한다.
		/// </summary>
		public void UpdateHealthGaugeMaxHP()
		{
			if( null != GetCreatureHealthGauge())
			{
				GetCreatureHealthGauge().UpdateMaxHpGauge( maxHP);
			}
		}
		
		/// <summary>
		/// 사망 연출로 최대 체력에 따른 체력 깎기 을 날린다.
		/// </summary>
		public void DecreaseHPForDie()
		{
			// Deals maxHP damage, which always brings hp to 0 unless the no-damage rule is on.
			DecreaseHP( maxHP);
		}

		/// <summary>
		/// 경험치 획득
		/// </summary>
		private void AcquireExp()
		{
			if( _isAcquireExp)
			{
				return;
			}

			int baseExp = TableCreature.GetExp( tableIndex);
			// Exp grows by 10% of base per level above 1. Example: base 100 at level 3 gives 100 +
			// 2 × 0.1 × 100 = 120, truncated to int.
			int resultExp = (int)( baseExp + ( level - 1) *  0.1f * baseExp);
			
			GameHandler.gameData.acquireExp += resultExp;
			
			_isAcquireExp = true;
		}

		/// <summary>
		/// 골드 획득
		/// </summary>
		public int AcquireGold()
		{
			if( _isAcquireGold)
			{
				return 0;
			}

			int baseGold = TableCreature.GetDropGold( tableIndex);
			// Same level scaling as exp. The scaled value goes into the total, but the method
			// returns the unscaled baseGold.
			int resultGold = (int)( baseGold + ( level - 1) *  0.1f * baseGold);
			
			GameHandler.gameData.acquireGold += resultGold;

			GameHandler.gameMain.RunAcquireDirection( ResDirectionType.Gold);
			
			_isAcquireGold = true;
			
			return baseGold;
		}
		
		/// <summary>
		/// 카운터 타겟을 추가한다.
		/// </summary>
		public void AddCounterAttackTarget(CreatureActivation target)
		{
			// Runs on the creature being attacked, with the attacker as target. It needs this
			// creature's Counter ability and a living attacker.
			if( IsCountAttackableTarget(target) == false)
			{
				return;
			}
			
			// Duplicates are detected by comparing GameObjects.
			if( IsOverlapCounterAttackTarget(target))
			{
				return;
			}

			AttackDir attackDir = TileHandler.GetAttackDirection( this, target, true);

			// AttackDir.Start means no valid direction to the attacker, so no counter is
			// registered.
			if( attackDir == AttackDir.Start)
			{
				return;
			}
			
			if( GetCreatureAbility().HasAbility(SkillSecondaryType.Counter) == true)
			{
				_counterTargets.Add(target);
			}
		}
		
		/// <summary>
		/// 이동 가능한 타일 리스트를 찾는다.
		/// </summary>
		public int FindMoveableTiles()
		{
			// Cleared first, so the count returned covers this query only.
			_moveableTileIds.Clear();
			
			TileHandler.GetMoveableTileList( this, _moveableTileIds);
			
			return _moveableTileIds.Count;
		}

		/// <summary>
		/// 공격 가능한 타겟리스트와 타일 리스트를 찾는다.
		/// </summary>
		public void FindAttackableTargetList()
		{
			if( IsAttackableCreature() == false)
			{
				return;
			}

			// In BigBoss and RaidBoss areas, a BlueTeam creature collects attackable tiles instead
			// of targets and returns before _attackableTargets is refreshed.
			AreaType areaType = TableArea.GetType( GameHandler.gameData.currentAreaNo);

			if( areaType == AreaType.BigBoss ||
				 areaType == AreaType.RaidBoss)
			{
				/// 블루팀이라면
				if( teamSide == TeamEnum.BlueTeam)
				{
					_attackableTiles.Clear();

					TileHandler.GetAttackableTileList( this, _attackableTiles);
					
					return;
				}
			}

			_attackableTargets.Clear();
			
			TileHandler.GetAttackableTargetList( this, _attackableTargets);
			
			SortAttackTargetList();
		}
		
		/// <summary>
		/// 공격 타겟 리스트를 오름차순으로 정렬한다.
		/// </summary>
		private void SortAttackTargetList()
		{
			// Sorts by each target's AttackDir enum value, ascending, measured from this creature.
			AttackDir attackDir01 = AttackDir.Start;
			AttackDir attackDir02 = AttackDir.Start;
			
			_attackableTargets.Sort(
			
			delegate( CreatureActivation creature01, CreatureActivation creature02)
			{
				attackDir01 = TileHandler.GetAttackDirection( this, creature01, true);
				attackDir02 = TileHandler.GetAttackDirection( this, creature02, true);
				
				return attackDir01.CompareTo( attackDir02);
			});
		}

		/// <summary>
		/// 관통 타겟을 찾는다.
		/// </summary>
		public CreatureActivation FindPierceTarget( CreatureActivation attacker, AttackDir attackDir)
		{
			// Runs on the target that was hit directly. Returns the creature two tiles from the
			// attacker in attackDir, or null.
			if( false == IsAttackableCreature())
			{
				return null;
			}

			if( false == attacker.GetCreatureAbility().HasAbility(SkillSecondaryType.Pierce))
			{
				return null;
			}
			
			int tileCount = GameHandler.gameData.GetTileCount();
			int xCount = GameHandler.gameData.tileXCount;
			
			int centerPos = -1;
			int findPos = -1; 
			
			Tile tileInfo = null;
			
			switch( attackDir)
			{
				// bottom
				case AttackDir.Bottom:
					// centerPos is the tile next to the attacker, and findPos the one beyond it.
					// Only findPos is checked against the board.
					centerPos = attacker.tileIndexArray[0] + xCount;
					findPos = centerPos + xCount;
					
					if( findPos > tileCount - 1)
					{
						findPos = -1;
					}
					
					break;
					
				// left
				case AttackDir.Left:
					centerPos = attacker.tileIndexArray[0] - 1;
					findPos = centerPos - 1;
					
					// A left step that wraps onto the previous row lands in the last column.
					// Example with xCount 5: attacker 11 gives findPos 9, and 9 % 5 == 4, so -1.
					if( findPos < 0 || findPos % xCount == ( xCount - 1))
					{
						findPos = -1;
					}
					
					break;
					
				// bottom left
				case AttackDir.BottomLeft:
					centerPos = attacker.tileIndexArray[0] + xCount - 1;
					findPos = centerPos + xCount - 1;
					
					if( findPos < 0 || findPos % xCount == ( xCount - 1))
					{
						findPos = -1;
					}
					
					if( findPos > tileCount - 1)
					{
						findPos = -1;
					}
					
					break;
					
				// top left
				case AttackDir.TopLeft:
					centerPos = attacker.tileIndexArray[0] - xCount - 1;
					findPos = centerPos - xCount - 1;
					
					if( findPos < 0 || findPos % xCount == ( xCount - 1))
					{
						findPos = -1;
					}
					
					break;
					
				// right
				case AttackDir.Right:
					centerPos = attacker.tileIndexArray[0] + 1;
					findPos = centerPos + 1;
					
					// A right step that wraps onto the next row lands in column 0. Example with
					// xCount 5: attacker 8 gives findPos 10, and 10 % 5 == 0, so -1.
					if( findPos > tileCount - 1 || findPos % xCount == 0)
					{
						findPos = -1;
					}
					
					break;
					
				// bottom right
				case AttackDir.BottomRight:
					centerPos = attacker.tileIndexArray[0] + xCount + 1;
					findPos = centerPos + xCount + 1;
					
					if( findPos > tileCount - 1 || findPos % xCount == 0)
					{
						findPos = -1;
					}
					
					if( findPos > tileCount - 1)
					{
						findPos = -1;
					}
					
					break;
					
				// top right
				case AttackDir.TopRight:
					centerPos = attacker.tileIndexArray[0] - xCount + 1;
					findPos = centerPos - xCount + 1;
					
					if( findPos > tileCount - 1 || findPos % xCount == 0)
					{
						findPos = -1;
					}
					
					if( findPos < 0)
					{
						findPos = -1;
					}
					
					break;
					
				// top
				case AttackDir.Top:
					centerPos = attacker.tileIndexArray[0] - xCount;
					findPos = centerPos - xCount;
					
					if( findPos < 0)
					{
						findPos = -1;
					}
					
					break;
			}
			
			// Directions not listed in the switch leave findPos at -1, so null is returned.
			if( findPos != -1)
			{
				tileInfo = GameHandler.gameData.GetTileInfo( findPos);
				
				if( tileInfo._attribute == TileAttr.Creature || tileInfo._attribute == TileAttr.BigBoss)
				{
					CreatureActivation pierceTarget = tileInfo._linkedCreature;
					
					// The creature behind must be on the same team as the directly hit target.
					if( pierceTarget.teamSide == teamSide)
					{
						return pierceTarget;
					}
					else
					{
						return null;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// 데미지 연산 관련 데이터를 청소한다.
		/// </summary>
		public static void ClearAllCreatureDamageData()
		{
			// Clears damage data only for the team whose turn it is.
			List<CreatureActivation> creatures = GameHandler.gameData.GetCurrentTeamList();
			
			for( int i=0; i<creatures.Count; ++i)
			{
				creatures[i].ClearDamageData();
			}
		}

		/// <summary>
		/// 모든 타겟 데이터를 검색한다. 오직 현재 턴에 진행되는 팀만 검색한다.
		/// </summary>
		public static void GetAllCreatureTargetListCurrentTeam()
		{
			// Any team value other than BlueTeam or RedTeam refreshes nothing.
			if( GameHandler.gameData.currentTeam == TeamEnum.BlueTeam)
			{
				foreach( CreatureActivation creature in GameHandler.gameData.blueTeamCreatures)
				{
					creature.FindAttackableTargetList();
				}
			}
			else if( GameHandler.gameData.currentTeam == TeamEnum.RedTeam)
			{
				foreach( CreatureActivation creature in GameHandler.gameData.redTeamCreatures)
				{
					creature.FindAttackableTargetList();
				}
			}
		}

		/// <summary>
		/// 전투 타겟 데이터를 리스트를 청소한다.
		/// </summary>
		public static void ClearAllCreatureCombatData()
		{
			// Unlike the damage clearing, this covers both teams.
			foreach( CreatureActivation creature in GameHandler.gameData.redTeamCreatures)
			{
				creature.ClearCombatData();
			}
			
			foreach( CreatureActivation creature in GameHandler.gameData.blueTeamCreatures)
			{
				creature.ClearCombatData();
			}
		}
		
		/// <summary>
		/// 전투 타겟 데이터를 리스트 청소한다.
		/// </summary>
		public void ClearCombatData()
		{
			_attackableTargets.Clear();
			_attackableTiles.Clear();
			_counterTargets.Clear();
			
			// Also resets the hit and combo counters for the next exchange.
			_underAttackPoint = 0;
			_comboPoint = 0;
		}
		
		/// <summary>
		/// 데미지 연산 관련 데이터를 청소한다.
		/// </summary>
		public void ClearDamageData()
		{
			int i = 0;
			
			i = 0;
			// Each record is disposed and nulled, then the list is cleared. The cloned per-target
			// lists are handled the same way below.
			while( i != _attackDamageDataList.Count)
			{
				_attackDamageDataList[i].Dispose();
				_attackDamageDataList[i] = null;
				
				++i;
			}
			
			i = 0;
			while( i != _pierceDamageDataList.Count)
			{
				_pierceDamageDataList[i].Dispose();
				_pierceDamageDataList[i] = null;
				
				++i;
			}
			
			_attackDamageDataList.Clear();
			_pierceDamageDataList.Clear();
			
			foreach(KeyValuePair< CreatureActivation, List<NormalDamage> >pair in _attackDamageContainer)
			{
				List<NormalDamage> damageList = pair.Value;
				
				i = 0;
				while( i != damageList.Count)
				{
					damageList[i].Dispose();
					damageList[i] = null;
					
					++i;
				}
			}
			
			_attackDamageContainer.Clear();
			
			foreach(KeyValuePair< CreatureActivation, List<NormalDamage> >pair in _pierceDamageContainer)
			{
				List<NormalDamage> damageList = pair.Value;
				
				i = 0;
				while( i != damageList.Count)
				{
					damageList[i].Dispose();
					damageList[i] = null;
					
					++i;
				}
			}
			
			_pierceDamageContainer.Clear();
		}

		/// <summary>
		/// 카운터 타겟으로 관리하는 타겟 리스트에 중복이 되는 지 확인한다.
		/// </summary>
		private bool IsOverlapCounterAttackTarget(CreatureActivation target)
		{
			foreach(CreatureActivation creature in _counterTargets) 
			{
				if( creature.gameObject == target.gameObject)
				{
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// 공격 가능한 타겟인지 확인해서 도우미 함수
		/// </summary>
		public bool IsAttackableTarget( CreatureActivation target)
		{
			// Relies on FindAttackableTargetList having filled _attackableTargets. A live target
			// missing from that list returns false.
			if( IsAttackableCreature() == false)
			{
				return false;
			}
			
			if( target.hp == 0)
			{
				return false;
			}
			
			if( target.isDie == true)
			{
				return false;
			}
			
			foreach(CreatureActivation creature in _attackableTargets) 
			{
				if( creature.gameObject == target.gameObject)
				{
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// 카운터 대상 타겟인지 확인하는 헬퍼 함수
		/// </summary>
		public bool IsCountAttackableTarget( CreatureActivation target)
		{
			// Checks this creature's own Counter ability and whether the target is alive.
			// Direction is not checked here.
			if( false == GetCreatureAbility().HasAbility( SkillSecondaryType.Counter))
			{
				return false;
			}

			if( target.hp == 0)
			{
				return false;
			}
			
			if( target.isDie == true)
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// 부활을 하는 캐릭터 인지 판단한다.
		/// </summary>
		public bool IsReviveAbility()
		{
			return GetCreatureAbility().HasAbility( SkillSecondaryType.Revive);
		}

		/// <summary>
		/// Animator를 얻는다.
		/// </summary>
		private Animator GetAnimator()
		{
			if( null == _animator)
			{
				// Searches the direct children of "creature_jump_position" for the first name
				// containing "Global_CTRL". If none matches, the field stays null and the search
				// repeats on the next call.
				Transform createAttackPosition = gameObject.transform.FindChild( "creature_jump_position");
				
				for( int i=0; i<createAttackPosition.childCount; ++i)
				{
					Transform findTransform = createAttackPosition.GetChild(i);
					
					if( findTransform.name.Contains("Global_CTRL"))
					{
						_animator = findTransform.GetComponent<Animator>();
						break;
					}
				}
			}

			return _animator;
		}

		/// <summary>
		/// creature position update
		/// </summary>
		private void SetCreaturePosition()
		{
			Vector3 position = new Vector3( 0, 0, 0);
			
			// A boss is placed by its top-left tile through GetBigBossTilePos. Other creatures sit
			// on their tile's transform. Both are raised by creatureFootHeight.
			if( creatureType == CreatureType.BigBossNPC)
			{
				position = GameHandler.gameData.GetBigBossTilePos( tileIndexArray[0]);
			}
			else
			{
				position = GameHandler.gameData.GetTileInfo( tileIndexArray[0]).transform.position;
			}

			position.y = position.y + GameHandler.direction.creatureFootHeight;

			_myTransform.position = position;
		}
		
		/// <summary>
		/// creature position을 반환
		/// </summary>
		public Vector3 GetCreaturePosition()
		{
			// Same calculation as SetCreaturePosition, but the position is returned without moving
			// the creature.
			Vector3 position = new Vector3( 0, 0, 0);
			
			if( creatureType == CreatureType.BigBossNPC)
			{
				position = GameHandler.gameData.GetBigBossTilePos( tileIndexArray[0]);
			}
			else
			{
				position = GameHandler.gameData.GetTileInfo( tileIndexArray[0]).transform.position;
			}
			
			position.y = position.y + GameHandler.direction.creatureFootHeight;

			return position;
		}

		/// <summary>
		/// 정렬 우선순위 변경
		/// </summary>
		public void UpdateSortingLayer()
		{
			ChildSortingLayer childSortingLayer = GetAttackArrow().GetChildSortingLayer();
			
			int realTileId = -1;
			int tileLine = -1;
			
			// A boss uses its bottom-left tile, so its lower row decides the layer.
			if( creatureType == CreatureType.BigBossNPC)
			{
				realTileId = tileIndexArray[2];
			}
			else
			{
				realTileId = tileIndexArray[0];
			}
			
			if( realTileId == 0)
			{
				tileLine = 0;
			}
			else
			{
				// Row is tile id divided by tileXCount. Example with xCount 5: tile 12 is row 2,
				// giving _AvatarLine02.
				tileLine = realTileId / GameHandler.gameData.tileXCount;
			}
			
			// Rows 0 to 3 map to _AvatarLine04 down to _AvatarLine01. Any other row leaves the
			// layer unchanged.
			switch( tileLine)
			{
				case 0:
					childSortingLayer.UpdateSortingLayer( "_AvatarLine04");
					break;
				case 1:
					childSortingLayer.UpdateSortingLayer( "_AvatarLine03");
					break;
				case 2:
					childSortingLayer.UpdateSortingLayer( "_AvatarLine02");
					break;
				case 3:
					childSortingLayer.UpdateSortingLayer( "_AvatarLine01");
					break;
			}
		}
		
		/// <summary>
		/// 강제로 소팅을 재정렬한다.
		/// </summary>
		public void ForceSetSortingLayer(string sortingLayerName)
		{
			ChildSortingLayer childSortingLayer = GetAttackArrow().GetChildSortingLayer();
			
			// Returns without change when the attack arrow has no ChildSortingLayer.
			if( childSortingLayer == null) { return; }
			
			childSortingLayer.UpdateSortingLayer(sortingLayerName);
		}
		#endregion
	}
}
