using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
    // AIHandler.ProcessAI() 의 리턴값으로 사용됨
    public struct AIResult
    {
        /// <summary>
        /// AI decision. A null creature or a tileID of -1 means no usable move was found.
        /// </summary>
        public CreatureActivation _creature;
        public int _tileID;
        public AIResult(CreatureActivation creature, int tileID)
        {
			_creature = creature;
			_tileID = tileID;
        }
    }
    
    // RunAIForMaxDamage()에서 가장 큰 대미지를 찾기 위해 사용됨
    public struct TileDamage
    {
        public CreatureActivation _creature;
        public int		_tileId;	
        public float	_damage;
        /// <summary>
        /// Leaves the creature null. The AI paths use the three-argument form.
        /// </summary>
        public TileDamage(int tileId, float damage)
        {
			_creature = null;
			_tileId = tileId;
            _damage = damage;
        }
		public TileDamage(CreatureActivation selectCreature, int tileId, float damage)
		{
			_creature = selectCreature;
			_tileId = tileId;
			_damage = damage;
		}
    }
        
    public class AIHandler : MonoBehaviour 
    {
        // AI 테스트용 변수, On 일 경우 테스트 가능
        public bool			_isAiTest;   // 테스트 On
        public CreatureAIType _testAIType; // 테란스? 아쿠아?
		
		/// <summary>
		/// Scratch lists reused between calls and cleared at the start of each use.
		/// </summary>
		private List<TileDamage> _tileDamages = new List<TileDamage>();
		private List<TileDamage> _creatureMaxDamages = new List<TileDamage>();
		/// <summary>
		/// Maps each attacker to one list of combo partners per target, in the same order as its
		/// attackableTargets.
		/// </summary>
		private Dictionary<CreatureActivation, List<List<CreatureActivation>>> _dicComboAttackerList = new Dictionary<CreatureActivation, List<List<CreatureActivation>>>();
		private List<CreatureActivation>	_comboList = new List<CreatureActivation>();
		private List<ChargeDamage>			_targetAndDamages = new List<ChargeDamage>();
		private List<ChargeDamage>			_sameTargetCountList = new List<ChargeDamage>();

		// 게임에서 사용되는 중요한 함수
		private int _chargedCreatureTargetTileId = -1;

		/// <summary>
		/// Set by GetMaxDamagePosForChargedSkill. Only ever written with a tile ID, so once set it
		/// stays set until changed from outside.
		/// </summary>
		public int chargedCreatureTargetTileId 
		{
			get{return _chargedCreatureTargetTileId;}
			set{_chargedCreatureTargetTileId = value;}
		}

        /// <summary>
        /// Returns (null, -1) for an empty team. Otherwise picks the highest-damage move.
        /// </summary>
        public AIResult ProcessAI(List<CreatureActivation> teamCreatures)
        {
			// 적 캐릭터가 한마리도 없다.
			if(teamCreatures.Count == 0)
			{
                return new AIResult(null, -1);
			}

			// Each creature's best tile is compared against the others. If nothing deals damage,
			// the result is a random move.
			AIResult result = RunAIForMaxDamage(teamCreatures);
			return result;
        }

        private AIResult RunAIForMaxDamage(List<CreatureActivation> teamCreatures)
        {
			// 공격이 무의미 하다면 l_tileId를 -1로 리턴
			// 이동 가능하다. 하지만 공격할 수 있는 캐릭터가 없다면 -1로 리턴

			_creatureMaxDamages.Clear();
            // Declared here but not read.
            List<int> checkedDuelCreatures = new List<int>();
            for(int i = 0; i < teamCreatures.Count; ++i)
            {
				// 한 캐릭터가 사용 할 수있는 각각의 타일 별 최대 대미지
                TileDamage maxDamage = FindMaxDamage(teamCreatures[i]);
				// A tile ID of -1 means this creature has no tile that deals damage.
				if(maxDamage._tileId == -1)
				{
					continue;
				}

                _creatureMaxDamages.Add(maxDamage);
            }

			// 어떠한 타일을 선택하더라도 의미 없을 경우. 랜덤 이동
            if(_creatureMaxDamages.Count == 0)
            {
				return RunAIForRandomMove(teamCreatures);
            }
           
            if(_creatureMaxDamages.Count == 1)
            {
				// If the one candidate is the tile the creature already stands on, a random move
				// is made instead.
				if(_creatureMaxDamages[0]._tileId == _creatureMaxDamages[0]._creature.tileIndexArray[0])
				{
					return RunAIForRandomMove(teamCreatures);
				}
                return new AIResult(_creatureMaxDamages[0]._creature, _creatureMaxDamages[0]._tileId);
            }

            // 가장 큰 것들 정렬
			_creatureMaxDamages.Sort(
				delegate (TileDamage maxDamage1, TileDamage maxDamage2) 
				{
					// Sorts in descending order, so index 0 holds the top damage.
					return maxDamage2._damage.CompareTo(maxDamage1._damage);
				});

            // 중복 대미지 넣어두기			
			List<TileDamage> sameMaxDamageList = new List<TileDamage>();
            // Starts at 1, so index 0 is never put in the tie list.
            for(int i = 1; i < _creatureMaxDamages.Count; ++i)
            {
                if(_creatureMaxDamages[i]._damage == _creatureMaxDamages[0]._damage)
                {
					sameMaxDamageList.Add(_creatureMaxDamages[i]);
                }
            }

			// 중복 대미지 없을 경우
			TileDamage selectedTile;
			if(sameMaxDamageList.Count == 0)
            {	
				selectedTile = _creatureMaxDamages[0];
			}
			// 중복 대미지 있을 경우
            else
            {	
				// Random pick within the tie list. Index 0 is left out, so with a tie of three the
				// pick is from entries 1 and 2.
				int randomIndex = Util.GetRandomValue(0, sameMaxDamageList.Count);
				selectedTile = sameMaxDamageList[randomIndex];
			}

            return new AIResult(selectedTile._creature, selectedTile._tileId);
        }

        /// <summary>
        /// Best tile for one creature. Returns (null, -1, 0) when no tile deals damage.
        /// </summary>
        private TileDamage FindMaxDamage(CreatureActivation selectCreature)
        {
			_tileDamages.Clear();
            			
			float totalDamage = 0f;
			
			// selectCreature 이동 할 수 있는 타일 리스트 얻기
			List<int> moveableTileIds = new List<int>();
			TileHandler.GetMoveableTileList(selectCreature, moveableTileIds);
            for (int i = 0; i < moveableTileIds.Count; i++)
            {
                if (selectCreature.tileIndexArray[0] == moveableTileIds[i])
                {
                    // Staying in place is never counted as a move.
                    continue;
                }

				// On a big-boss stage the player team uses the boss-specific simulation.
				if (GameHandler.gameData.GetAreaType() == AreaType.BigBoss && GameHandler.gameData.playerTeam == selectCreature.teamSide)
				{
					totalDamage = GetDamageToBigBoss(selectCreature, moveableTileIds[i]);
				}
				else
				{
					totalDamage = GetDamage(selectCreature, moveableTileIds[i]);
				}
                if (totalDamage == 0f)
                {
                    continue;
                }

                TileDamage tileDamage = new TileDamage(selectCreature, moveableTileIds[i], totalDamage);
				_tileDamages.Add(tileDamage);
            }

            if (_tileDamages.Count == 0) 
            {
				return new TileDamage(null, -1, 0f);
            }
            
            // 대미지 역 정렬
            _tileDamages.Sort(
                delegate (TileDamage damage1, TileDamage damage2)
                {
                    return damage2._damage.CompareTo(damage1._damage);
                });
            
            // 큰 대미지 중 셀렉트
			TileDamage max_damage;
            // Overwritten below on every path.
            max_damage = new TileDamage();

            if (_tileDamages.Count == 1)
            {
                max_damage = _tileDamages[0];
            }
            else
            {
                // 줄어든 중복 대미지 리스트
                List<TileDamage> sameMaxDamageList = new List<TileDamage>();
                for (int i = 1; i < _tileDamages.Count; ++i)
                {
                    if (_tileDamages[i]._damage == _tileDamages[0]._damage)
                    {
                        sameMaxDamageList.Add(_tileDamages[i]);
                    }
                }

                if (sameMaxDamageList.Count == 0)
                {
                    max_damage = _tileDamages[0];
                }
                else
                {
                    // Same tie rule as in RunAIForMaxDamage: the top entry is left out when there
                    // are ties.
                    int randomIndex = Util.GetRandomValue(0, sameMaxDamageList.Count);
                    max_damage = sameMaxDamageList[randomIndex];
                }
            }

            return max_damage;
        }

        /// <summary>
        /// Simulates moving to attackerTileId and totals the resulting damage. The creature is
        /// always moved back before returning.
        /// </summary>
        private float GetDamage(CreatureActivation selectCreature, int attackerTileId)
        {
			// 이동하기 전 타일id 보관
			int			selectTileId	= selectCreature.tileIndexArray[0];
			// Temporary move. The original tile ID is restored at the end.
			selectCreature.SetCurrentTile(attackerTileId);
			_dicComboAttackerList.Clear();

			/// 전체 공격 갯수 카운트
			CreatureActivation.GetAllCreatureTargetListCurrentTeam();

			int					 	attackCount			= 0;
			AttackDir			 	currentAttackDir	= AttackDir.Start;
			AttackDir			 	prevAttackDir		= AttackDir.Start;
			bool				 	isCombo				= false;
			List<List<CreatureActivation>>	comboAttackerBunch	= null;			

			List<CreatureActivation> teamCreatures = GameHandler.gameData.GetCurrentTeamList();
			foreach(CreatureActivation targetingSelector in teamCreatures)
			{
				if (null == targetingSelector)
				{
					continue;
				}

				if(targetingSelector.attackableTargets == null)
				{
					continue;
				}

				if(targetingSelector.attackableTargets.Count == 0)
				{
					continue;
				}

				// One list of combo partners per victim, kept in the same order as
				// attackableTargets.
				comboAttackerBunch = new List<List<CreatureActivation>>();

				// 한 번의 타겟팅에서 매직 대상
				foreach(CreatureActivation targetingVictim in targetingSelector.attackableTargets)
				{
					isCombo = false;
					List<CreatureActivation> sameTargetingAttacker = new List<CreatureActivation>();

						// 타겟팅 당한 한 캐릭터에 대해서 반복
					foreach(CreatureActivation allCreature in teamCreatures)
					{
						// 어탤커는 이동했으니 시뮬레이션 제외
						if(allCreature == selectCreature)
							continue;

						// 같은 어탤커는 시뮬레이션 제외
						if(allCreature == targetingSelector)
							continue;

						// 현재 타겟을 공격할 수 없는 자라면 패쓰!
						if (allCreature.IsAttackableTarget(targetingVictim) == false)
							continue;

						// 타겟이 되는 자의 공격이 불가능 하다면 제외
						if (allCreature.IsAttackableCreature() == false)
							continue;

						// 콤보 추가. 어탤커도 함께 넣기
						sameTargetingAttacker.Add(allCreature);

						// 어탤커에서 콤보 시뮬레이션 대상 지우기. 자기 자신은 콤보 시뮬레이션 대상이 아님
						allCreature.attackableTargets.Remove(targetingVictim);
							
						/// 콤보 관련
						prevAttackDir		= TileHandler.GetAttackDirection(allCreature, targetingVictim, true);
						// Each combo partner adds its directional hit count to the victim's combo
						// points.
						targetingVictim.comboPoint += allCreature.GetAttackDirCount(prevAttackDir);
						isCombo = true;
					}

						/// 한 타겟당 존재하는 (자신, 콤보어태커 n명_)에 대한 데미지 계산
						currentAttackDir = TileHandler.GetAttackDirection(targetingSelector, targetingVictim, true);
						attackCount	     = targetingSelector.GetAttackDirCount(currentAttackDir);

						// 콤보 반영
						if (isCombo == true)
						{
							// The selector's own hits count only when at least one partner joined.
							targetingVictim.comboPoint += attackCount;
						}

						// 자신 공격
						for (int i = 0; i < attackCount; ++i)
						{
							// Damage is built up on the simulated state, one call per directional
							// hit.
							targetingSelector.ComposeAttackDamage(targetingVictim, currentAttackDir, false, true);
						}
						
						// 콤보 공격
						foreach(CreatureActivation each in sameTargetingAttacker)
						{
							prevAttackDir = TileHandler.GetAttackDirection(each, targetingVictim, true);
							attackCount	  = each.GetAttackDirCount(prevAttackDir);
							for (int i = 0; i < attackCount; ++i)
							{
								each.ComposeAttackDamage(targetingVictim, prevAttackDir, false, true);
							}
						}

					comboAttackerBunch.Add(sameTargetingAttacker);
				} 

				// 한 셀렉터에 두 개의 타겟 리스트 추가
				_dicComboAttackerList.Add(targetingSelector, comboAttackerBunch);
			}

			float totalDamage = 0f;

			// 모든 캐릭터 대미지 계산
			foreach (CreatureActivation damageDealer in teamCreatures)
			{
				if (null == damageDealer)
				{
					continue;
				}
				if(damageDealer.attackableTargets == null)
				{
					continue;
				}
				if(damageDealer.attackableTargets.Count == 0)
				{
					continue;
				}

				List<List<CreatureActivation>> comboAttackers = null;
				if(!_dicComboAttackerList.TryGetValue(damageDealer, out comboAttackers))
				{
					continue;
				}

				int unitOrder = 0;
				foreach(CreatureActivation targetingFoe in damageDealer.attackableTargets)
				{
					totalDamage += damageDealer.GetAllAttackDamage(targetingFoe);
					
					// unitOrder lines up with the order the bunches were built in. This relies on
					// attackableTargets staying unchanged for this dealer since then.
					foreach(CreatureActivation doubleDamageDealer in comboAttackers[unitOrder])
					{
						totalDamage += doubleDamageDealer.GetAllAttackDamage(targetingFoe);
					}
					unitOrder++;
				}
			}

			// 페이크 데이터 날리기
            CreatureActivation.ClearAllCreatureCombatData();
            CreatureActivation.ClearAllCreatureDamageData();

			// 셀렉트 캐릭터 이전 타일로 돌리기
			selectCreature.SetCurrentTile(selectTileId);

			return totalDamage;
        }

 		/// <summary>
 		/// Big-boss version of GetDamage, where targets are tiles linked to the boss. The boss is
 		/// taken from redTeamCreatures[0].
 		/// </summary>
 		private float GetDamageToBigBoss(CreatureActivation selectCreature, int attackerTileId)
        {
			/// 조건 체크 (사파이어의 경우 첫 턴에 이동할 수 없기 때문에 패스)
			if (TileHandler.IsMoveableTile(attackerTileId) == false)
			{
				// An unmoveable destination counts as zero damage, so the tile is skipped.
				return 0f;
			}

			// 이동하기 전 타일id 보관
			int	 		selectTileId  = selectCreature.tileIndexArray[0];
			selectCreature.SetCurrentTile(attackerTileId);
			
			/// 적 팀 저장
			List<CreatureActivation> teamCreatures = GameHandler.gameData.GetCurrentTeamList();

			/// 콤보리스트 초기화
 			_comboList.Clear();

			/// 전체 공격 갯수 카운트
			CreatureActivation.GetAllCreatureTargetListCurrentTeam();
			
			AttackDir		currentAttackDir = AttackDir.Start;
			AttackDir		prevAttackDir	 = AttackDir.Start;
			CreatureActivation	attacker;
			CreatureActivation	victim;
			bool			isCombo			= false;
			bool			isEvasion		= false;
			int			attackCount		= 0;

			// The boss is assumed to be the first red-team creature.
			CreatureActivation bigboss = GameHandler.gameData.redTeamCreatures[0];

			/// 공격자의 타겟팅 탐색
			foreach(CreatureActivation targetingVictim in teamCreatures)
			{
				if (targetingVictim.IsAttackableCreature() == false)
					continue;

				if(targetingVictim.attackableTiles.Count == 0)
				{
					continue;
				}

				isCombo = false;

                /// 타겟팅 된 타일들에게 추가 공격
                foreach (Tile targetTile in targetingVictim.attackableTiles)
                {
					/// 1. 타일에 공격 시도
                    foreach (CreatureActivation allCreature in teamCreatures)
                    {
                        // 1. 이동한 공격자는 시뮬레이션 제외
                        if (allCreature == selectCreature)
                            continue;

                        // 2. 같은 공격자는 시뮬레이션 제외
						if (allCreature == targetingVictim)
                            continue;

                        // 3. 공격 불가능한 캐릭터는 시뮬레이션 제외
						if (allCreature.IsAttackableCreature() == false)
                            continue;

						if(allCreature.attackableTiles.Count == 0)
						{
							continue;
						}

						// 콤보 일으킨 여부 체크
						isCombo = true;

						/// 타일에 연결된 빅보스를 대상으로 공격
						foreach (Tile foe in allCreature.attackableTiles)
						{
							attacker		= foe._linkedCreature;

						 	// The direction is worked out from the attacker's data and the tile,
						 	// not from a target creature.
						 	prevAttackDir	= TileHandler.GetAttackDirection(allCreature.GetCreatureGameData(), foe._tileId, true);
							attackCount	=  allCreature.GetAttackDirCount(prevAttackDir);

							// 콤보점수 반영
							bigboss.comboPoint += attackCount;

							// 회피 판단
							isEvasion = bigboss.GetCreatureAbility().CheckEvasion();
							for (int i = 0; i < attackCount; i++)
							{
								allCreature.ComposeAttackDamage(attacker, prevAttackDir, isEvasion, false);
								allCreature.ComposePierceDamage(attacker, prevAttackDir);
							}
						}

						/// 콤보 어태커는 추가 온타겟 체크
                       _comboList.Add(allCreature);

						/// 재공격 리스트 소각
                       allCreature.attackableTiles.Clear();
                    }

					/// 2. 공격자가 타일 체크
					currentAttackDir = TileHandler.GetAttackDirection(targetingVictim.GetCreatureGameData(), targetTile._tileId, true);
					attackCount		= targetingVictim.GetAttackDirCount(currentAttackDir);
					victim			= targetTile._linkedCreature;

					// 회피 판단
					isEvasion = bigboss.GetCreatureAbility().CheckEvasion();
					for (int i = 0; i < attackCount; i++)
					{
						targetingVictim.ComposeAttackDamage(victim, currentAttackDir, isEvasion, false);
						targetingVictim.ComposePierceDamage(victim, currentAttackDir);
					}
                }
				
				/// 콤보 어태커 추가 체크 (예: 앞 2타일 공격, 빅보스가 사라진 타일에 추가 공격 불가)
				if(isCombo == true)
				{
					foreach (Tile tile in targetingVictim.attackableTiles)
					{
					
						currentAttackDir	= TileHandler.GetAttackDirection(targetingVictim.GetCreatureGameData(), tile._tileId, true);
						attackCount			= targetingVictim.GetAttackDirCount(currentAttackDir);
	
						/// 콤보 점수 반영
						bigboss.comboPoint += attackCount;
					}
				}
			}

			float totalDamage = 0f;

			/// 우리 팀 공격 대미지 계산
			foreach (CreatureActivation uiSelector in teamCreatures)
			{
				if (uiSelector.attackableTiles.Count == 0)
				{
					continue;
				}

				if (uiSelector.IsAttackableCreature() == false)
				{
					continue;
				}

				// Damage from every combo attacker is added once for each attacker that still has
				// tiles, so the same combo can be counted more than once.
				totalDamage += uiSelector.GetAllAttackDamage(bigboss);			

				/// 콤보 어태커 대미지 계산
				foreach (CreatureActivation combo in _comboList)
				{
					totalDamage += combo.GetAllAttackDamage(bigboss);
				}
			}
	
			// 페이크 데이터 날리기
            CreatureActivation.ClearAllCreatureCombatData();
            CreatureActivation.ClearAllCreatureDamageData();
			// 셀렉트 캐릭터 이전 타일로 돌리기
			selectCreature.SetCurrentTile(selectTileId);

			return totalDamage;
        }


        /// <summary>
        /// Fallback when no move deals damage. Returns tile -1, and possibly a null creature, when
        /// nothing can move.
        /// </summary>
        private AIResult RunAIForRandomMove(List<CreatureActivation> teamCreatures)
        {
			Util.DebugInGame("-------------------->> RunAIForRandomMove()");

            List<int> moveableTileIds = new List<int>();
			CreatureActivation selectCreature = SelectRandomMoveCreature(teamCreatures, moveableTileIds);
			int selectedTileId = -1;
			if(moveableTileIds.Count == 0)
			{
				selectedTileId = -1;
			}
			else
			{
				int randomIndex = Util.GetRandomValue(0, moveableTileIds.Count);
				selectedTileId = moveableTileIds[randomIndex];
			}
			
            return new AIResult(selectCreature, selectedTileId);
        }

        /// <summary>
        /// 무작위 캐릭터 선택. 이동 갈 곳이 없는 캐릭터 체크
        /// </summary>
        private CreatureActivation SelectRandomMoveCreature(List<CreatureActivation> teamCreatures, List<int> moveableTileIds)
        {
			Util.DebugInGame("-------------------->> SelectRandomMoveCreature()");

            CreatureActivation selectCreature = null;
            List<int> movedIndice = new List<int>();
			List<int> moveableTiles = new List<int>();

            int randomIndex = -1;
			// A single creature is returned even if it has no moveable tiles.
			if(teamCreatures.Count == 1)
			{
				TileHandler.GetMoveableTileList(teamCreatures[0], moveableTiles);
				selectCreature = teamCreatures[0];
			}
			else
			{
				while(true)
				{
					// Random draws until one creature can move or all of them have been found
					// stuck. Repeated draws of a stuck creature are recorded only once.
					randomIndex = Util.GetRandomValue(0, teamCreatures.Count);
					selectCreature = teamCreatures[randomIndex];
					moveableTiles.Clear();
					TileHandler.GetMoveableTileList(selectCreature, moveableTiles);
					if(moveableTiles.Count == 0)
					{
						bool isAlreadyExist = movedIndice.Exists(delegate(int x) {return x == randomIndex;});
						if(!isAlreadyExist)
						{
							movedIndice.Add(randomIndex);
						}
					}
					else
					{
						break;
					}

					if(teamCreatures.Count == movedIndice.Count)
					{
						// 아무도 이동 할 수 없는 상태
						return null;
					}
				}
			}
            
            // The caller's list gets the chosen creature's tiles.
            moveableTileIds.AddRange(moveableTiles);

           	return selectCreature;
        }
		
		private CreatureActivation SelectRandomCreature(List<CreatureActivation> teamCreatures)
		{
			Util.DebugInGame("-------------------->> SelectRandomCreature()");

			CreatureActivation selectCreature = null;
			if(teamCreatures.Count == 1)
			{
				selectCreature = teamCreatures[0];
			}
			else
			{
				int randomIndex = -1;
				randomIndex = Util.GetRandomValue(0, teamCreatures.Count);
				selectCreature = teamCreatures[randomIndex];
			}
			return selectCreature;
		}
		
		/// <summary>
		/// Chooses the charge-skill target tile. It prefers the most targets, then the most damage,
		/// and stores the tile in _chargedCreatureTargetTileId.
		/// </summary>
		public bool GetMaxDamagePosForChargedSkill(CreatureActivation selectCreature)
		{
			/// 차지 형식 스킬 소지하고 있지 않을 시 넘어가기
			if(selectCreature.GetCreatureskill().skillActiveType != ActiveType.Charge)
			{
				return false;
			}

			// 이동 가능한 범위 구하기
			List<int> moveableTileIds = new List<int>();
			TileHandler.GetMoveableTileList(selectCreature, moveableTileIds);
			if(moveableTileIds.Count == 0)
			{
				return false;
			}

			_targetAndDamages.Clear();
			_sameTargetCountList.Clear();
			// Holds one tile's simulated damage and is overwritten on each iteration.
			float maxDamageForMoveableTile = 0;
			
			// 누구까지 있는지 체크
			int targetCount = 0;
			int maxTargetCount = 0;
			for(int i = 0; i < moveableTileIds.Count; i++)
			{
				// 선택 할수 있는 모든 타일에서 스킬 사용 시모든 타겟팅 타일들 정보 추출
				targetCount = GetChargeSkillTargetCount(selectCreature, moveableTileIds[i]);

				// 범위 안 대미지
				if(GameHandler.gameData.GetAreaType() == AreaType.BigBoss && GameHandler.gameData.playerTeam == selectCreature.teamSide)
				{
					maxDamageForMoveableTile = GetDamageToBigBoss(selectCreature, moveableTileIds[i]);
				}
				else
				{
					maxDamageForMoveableTile = GetDamage(selectCreature, moveableTileIds[i]);
				}

				// 이 타일에서 스킬을 쏴도 적이 없을 경우 대미지 의미 없을 경우 패쓰
				if(targetCount == 0 || maxDamageForMoveableTile == 0f)
				{
					// Tiles count only with at least one target and some damage.
					continue;
				}

				ChargeDamage targetAndDamage = new ChargeDamage();
				targetAndDamage._tileId = moveableTileIds[i];
				targetAndDamage._targetCount = targetCount;
				targetAndDamage._damage = maxDamageForMoveableTile;
				_targetAndDamages.Add(targetAndDamage);
			}
			
			if(_targetAndDamages.Count > 0)
			{
				// 타겟 많은 순으로 정리
				_targetAndDamages.Sort(
					delegate (ChargeDamage damage01, ChargeDamage damage02) 
					{
						// Descending by target count. Only the ties with the top count are then
						// ranked by damage.
						return damage02._targetCount.CompareTo(damage01._targetCount);
					});

				// 타겟 수가 가장 많은 타일들 모으기
				_sameTargetCountList.Add(_targetAndDamages[0]);
				for(int i = 1; i < _targetAndDamages.Count; i++)
				{
					if(_targetAndDamages[0]._targetCount == _targetAndDamages[i]._targetCount)
					{
						_sameTargetCountList.Add(_targetAndDamages[i]);
					}
				}	

				// 범위 내 적 숫자가 같을 경우 대미지 많은 순으로 정리
				_sameTargetCountList.Sort(
					delegate (ChargeDamage damage01, ChargeDamage damage02) 
					{
						return damage02._damage.CompareTo(damage01._damage);
					});
				
				_chargedCreatureTargetTileId = _sameTargetCountList[0]._tileId;
			}
			else
			{
				// Fallback when no tile has both targets and damage: takes the first tile with the
				// highest target count.
				for(int i = 0; i < moveableTileIds.Count; i++)
				{
					// 이동 할 수 있는 모든 타일에서 스킬 사용 시 모든 타겟팅 타일들 정보 추출
					targetCount = GetChargeSkillTargetCount(selectCreature, moveableTileIds[i]);
					if(targetCount > 0)
					{
						if(targetCount > maxTargetCount)
						{
							maxTargetCount = targetCount;
							_chargedCreatureTargetTileId = moveableTileIds[i];
						}
					}
				}
			}


			// Still -1 only when no tile has been chosen yet.
			if(_chargedCreatureTargetTileId == -1)
			{
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Decides whether the AI should cast its skill now. This is false for a big-boss NPC, for
		/// a missing skill or for no stacks.
		/// </summary>
		public bool IsUseableSkillForAI(CreatureActivation selectCreature)
		{
            if (null == selectCreature)
            {
                return false;
            }

			if(selectCreature.creatureType == CreatureType.BigBossNPC)
			{
				return false;
			}

			CreatureSkill creatureSkill = selectCreature.GetCreatureskill();
			if(creatureSkill.skillId == -1)
			{
				return false;
			}
			
			// 쿨타임 스킬도 고려
			if(creatureSkill.skillStackCount == 0)
			{
				return false;
			}
			
			List<int> skillTargetTargetIndexes = null;
			List<CreatureActivation> skillTargets = null;
			
			// 차지 형은 별도 처리
			if(creatureSkill.skillActiveType == ActiveType.Charge)
			{
				// A charge skill is judged by GetMaxDamagePosForChargedSkill, which also stores
				// the target tile.
				bool isGoodSkillPos = GetMaxDamagePosForChargedSkill(selectCreature);
				return isGoodSkillPos;
			}
			else
			{
				skillTargetTargetIndexes = SkillHandler.FindSkillRangeTileIndexes(selectCreature, selectCreature.tileIndexArray[0], creatureSkill.skillId);
				skillTargets = SkillHandler.FindSkillTargets(selectCreature, skillTargetTargetIndexes, creatureSkill.skillId);
				if(skillTargets.Count == 0)
				{
					return false;
				}
			}	
			
			// 힐러 스킬일경우 다 채워져 있으면 사용하지 말라
			SkillPrimaryType primaryType = TableCreatureSkill.GetPrimaryType(creatureSkill.skillId);
			SkillSecondaryType secondaryType = TableCreatureSkill.GetSecondaryType(creatureSkill.skillId);
			// Counts the living skill targets at full HP. If that count equals the number of targets, no
			// heal is cast.
			int skipIndexWhenFullHp = 0;
			if (secondaryType == SkillSecondaryType.HealRatio ||
				secondaryType == SkillSecondaryType.HealValue ||
				secondaryType == SkillSecondaryType.HotRatio ||
				secondaryType == SkillSecondaryType.HotValue)
			{
				List<CreatureActivation> targetTeam = skillTargets;
				for(int i = 0; i < targetTeam.Count; i++)
				{
					if(targetTeam[i].isDie == true)
					{
						continue;
					}

					if(targetTeam[i].hp == targetTeam[i].maxHP)
					{
						skipIndexWhenFullHp++;
					}
				}

				if(skipIndexWhenFullHp == skillTargets.Count)
				{
					return false;
				}
			}
			else if(primaryType == SkillPrimaryType.Buff)		
			{
				// 버프 스킬도 자신이 모두 사용중이라면 사용하지 말것
				for(int i = 0; i < creatureSkill.buffSkills.Count; i++)
				{
					// 기술 랭크와 상관없이 같은 종류의 버프 스킬이면 사용중으로 판단
					if(Util.IsSameTypeSkill(creatureSkill.buffSkills[i].skillId, creatureSkill.skillId))
					{
						return false;
					}
				}
			}
			
			return true;
		}

		/// <summary>
		/// 해당 위치해있는 타일로 charge skill을 시전하였을 때, 공격가능한 적 챙기
		/// </summary>
		private int GetChargeSkillTargetCount(CreatureActivation attacker, int destTileIndex)
		{
			List<int> tileIndexesChargedSkillUsedInThat = null;
			tileIndexesChargedSkillUsedInThat = SkillHandler.FindSkillRangeTileIndexes(attacker, destTileIndex, attacker.GetCreatureskill().skillId);
			List<CreatureActivation> skillTargets = SkillHandler.FindSkillTargets(attacker, tileIndexesChargedSkillUsedInThat, attacker.GetCreatureskill().skillId);
			
			int targetCount = 0;
			for(int j = 0; j < tileIndexesChargedSkillUsedInThat.Count; j++)
			{
				// 시전자 타일일 겅우 패스
				if(tileIndexesChargedSkillUsedInThat[j] == attacker.tileIndexArray[0])
				{
					continue;
				}

				// 이동 할 타일일 경우 패쓰
				if(tileIndexesChargedSkillUsedInThat[j] == destTileIndex)
				{
					continue;
				}

				Tile tileInfo = GameHandler.gameData.GetTileInfo(tileIndexesChargedSkillUsedInThat[j]);
				
				// 타일 정보가 없을 경우 패스				
				if (null == tileInfo)
				{
					continue;
				}
				
				// 정보는 있으나 해당 타일에 캐릭터가 없을 경우 패스
				for(int k = 0; k < skillTargets.Count; k++)
				{
					if(tileInfo._linkedCreature == skillTargets[k])
					{
						++targetCount;
						break;
					}
				}
			}
			return targetCount;
		}
    }
}
