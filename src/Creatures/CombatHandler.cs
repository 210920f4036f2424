/*
 * Runs one team's combat turn as Unity coroutines. It builds an ordered attacker list (picked
 * creature first, then the rest of the current team) and works out each hit's damage and which
 * teammates join as combo attackers. It then plays the attacks, combo counts, abilities and
 * counters with timed waits, and reports the next state through _changeCombatStateFunc. The
 * big-boss path works on attackable tiles instead of target creatures and gathers joining
 * teammates into one shared combo list. Preview methods total the same combo and under-attack
 * points for a prospective move without composing damage. _combatSortList is shared and rebuilt at
 * the start of each entry point.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	public class CombatHandler : MonoBehaviour
	{
		/// <summary>
		/// Callback through which every coroutine here hands over the next combat state; it must be
		/// assigned before any coroutine reaches its end, since each one invokes it without a null
		/// check.
		/// </summary>
		public delegate void ChangeCombatStateFunc(CombatState state);

		public ChangeCombatStateFunc _changeCombatStateFunc;
		/// <summary>
		/// Teammates folded into big-boss combat by ComposeCombatDataToBigBoss;
		/// CombatCoroutineToBigBoss replays all of them against the boss after each attacker that
		/// still has tiles.
		/// </summary>
		public List<CreatureActivation> comboList { get { return _comboList; } }
		private List<CreatureActivation> _comboList = new List<CreatureActivation>();

		/// <summary>
		/// Keyed by main attacker. Each value holds one inner list per entry of that attacker's
		/// attackableTargets, in the same order, naming the teammates that also hit that target.
		/// </summary>
		public Dictionary<CreatureActivation, List<List<CreatureActivation>>> comboAttackerList { get { return _comboAttackerList; } }
		private Dictionary<CreatureActivation, List<List<CreatureActivation>>> _comboAttackerList = new Dictionary<CreatureActivation, List<List<CreatureActivation>>>();

		/// <summary>
		/// Attack order for the current operation: picked creature first, then the other
		/// current-team members in team-list order, with the picked one skipped so it appears once.
		/// </summary>
		private List<CreatureActivation> _combatSortList = new List<CreatureActivation>();

		/// <summary>
		/// Coroutines started on this component stop when it is destroyed. After this, comboList
		/// and comboAttackerList return null, while the sort list is only emptied.
		/// </summary>
		void OnDestroy()
		{
			_comboList.Clear();			
			_comboList = null;

			_comboAttackerList.Clear();
			_comboAttackerList = null;

			_combatSortList.Clear();
		}

		/// <summary>
		/// Each creature in turn uses its charged skill, and the coroutine waits the seconds that
		/// the call returns. It then waits for dying creatures to settle before choosing the next
		/// state.
		/// </summary>
		public IEnumerator RunChargedSkillCoroutine(CreatureActivation pickedCreature)
		{
			_combatSortList.Clear();
			if (null != pickedCreature)
			{
				_combatSortList.Add(pickedCreature);
			}			
			var curTeamList = GameHandler.gameData.GetCurrentTeamList();
			for (int i = 0; i < curTeamList.Count; i++)
			{
				if (pickedCreature == curTeamList[i])
				{
					continue;
				}

				_combatSortList.Add(curTeamList[i]);
			}

			for (int i = 0; i < _combatSortList.Count; i++)
			{
				// The wait length comes from the skill itself; for example, a return of 1.2 holds
				// the next creature's skill back by 1.2 seconds.
				yield return new WaitForSeconds(_combatSortList[i].GetCreatureskill().UseChargedSkill());

				// Once this check returns true, the remaining creatures skip their charged skills.
				if (GameHandler.creature.CheckOppositeTeamsHP())
				{
					break;
				}
			}

			yield return new WaitForSeconds(0.5f);

			// Dying creatures are waited on only when CheckCreatureHp reports a positive value.
			if (0 < GameHandler.creature.CheckCreatureHp())
			{
				int dieStateCount = 0;
				float waitTime = 0;
				// Polls once per yielded frame until every dyingCreatures entry is in Die or
				// Revive. An empty list breaks at once, because 0 equals 0.
				while (true)
				{
					dieStateCount = 0;
					for (int i = 0; i < GameHandler.gameData.dyingCreatures.Count; i++)
					{
						if (DieState.Die == GameHandler.gameData.dyingCreatures[i].dieState)
						{
							dieStateCount++;
						}

						if (DieState.Revive == GameHandler.gameData.dyingCreatures[i].dieState)
						{
							dieStateCount++;
						}
					}

					if (dieStateCount == GameHandler.gameData.dyingCreatures.Count)
					{
						break;
					}

					// waitTime accumulates frame delta time; after 10 seconds the pending list is
					// dropped so the turn cannot stall.
					if (10.0f <= waitTime)
					{
						GameHandler.gameData.dyingCreatures.Clear();
						break;
					}

					yield return new WaitForSeconds(Time.smoothDeltaTime);
					waitTime += Time.deltaTime;
				}
			}

			// Player defeat is checked first, so if both sides are dead the result is Defeat.
			if (GameHandler.creature.CheckDeadPlayerCreatures())
			{
				GameHandler.gameData.resultState = ResultState.Defeat;
				_changeCombatStateFunc(CombatState.Result);
			}
			else if (GameHandler.creature.CheckDeadEnemyCreatures())
			{
				// On a BattleField region the state goes to Result without writing resultState,
				// which keeps whatever value it already held.
				if (RegionType.BattleField == GameHandler.gameData.regionType)
				{
					_changeCombatStateFunc(CombatState.Result);
				}
				else if (GameHandler.gameData.isLastArea)
				{
					GameHandler.gameData.resultState = ResultState.Victory;
					_changeCombatStateFunc(CombatState.Result);
				}
				else
				{
					GameHandler.gameData.resultState = ResultState.GoNextArea;
					_changeCombatStateFunc(CombatState.Result);
				}
			}
			else
			{
				// With neither side wiped out, play returns to the Combat state.
				_changeCombatStateFunc(CombatState.Combat);
			}
		}

		/// <summary>
		/// Takes the tile-based big-boss path only in BigBoss or RaidBoss areas and only on the
		/// player team's turn; the other team's turn there uses the normal path.
		/// </summary>
		public void RunCombat(CreatureActivation pickedCreature)
		{
			GameHandler.gameData.combatState = CombatState.Combat;
			if (AreaType.BigBoss == GameHandler.gameData.GetAreaType() || AreaType.RaidBoss == GameHandler.gameData.GetAreaType())
			{
				if (GameHandler.gameData.currentTeam == GameHandler.gameData.playerTeam)
				{
					StartCoroutine(CombatCoroutineToBigBoss(pickedCreature));
				}
				else
				{
					StartCoroutine(CombatCoroutineToNormal(pickedCreature));
				}
			}
			else
			{
				StartCoroutine(CombatCoroutineToNormal(pickedCreature));
			}
		}
				
		public IEnumerator CombatCoroutineToNormal(CreatureActivation pickedCreature)
		{
			// All damage and combo membership are composed here up front, so the loop below only
			// replays attacks and timing from _combatSortList and _comboAttackerList.
			ComposeCombatData(pickedCreature, _comboAttackerList);

			// Counts down once per attacker that reaches the end of its loop body, so the
			// attacker-change delay can be skipped when teamCount reaches zero.
			int teamCount = _combatSortList.Count;
			bool isFiveComboTutorial = false;
			CreatureActivation attacker = null;
			for (int sortListCount = 0; sortListCount < _combatSortList.Count; sortListCount++)
			{
				attacker = _combatSortList[sortListCount];
				// An attacker can be left with no targets when ComposeCombatData removed them
				// because it already joins those hits as a combo attacker. It still waits out the
				// zoom-out.
				if (0 == attacker.attackableTargets.Count)
				{
					yield return new WaitForSeconds(GameHandler.direction.CriticalDirectionZoomOut());
					continue;
				}

				List<List<CreatureActivation>> comboAttackerList = null;
				// Attackers with no composed entry are skipped.
				if (false == _comboAttackerList.TryGetValue(attacker, out comboAttackerList))
				{
					continue;
				}

				int comboAttackerListIndex = 0;
				CreatureActivation target = null;
				int targetArray = 0;
				// targetArray and comboAttackerListIndex advance together, so inner list N of
				// comboAttackerList belongs to target N.
				while (targetArray < attacker.attackableTargets.Count)
				{
					target = attacker.attackableTargets[targetArray];

					GameHandler.gameData.isHappenCombat = true;

					// The combo counter shows only for multi-hit combos. With comboPoint 3 it
					// prints 1, 2, 3, and each print waits the duration it returns.
					if (1 < target.comboPoint)
					{		
						// Font size and color key are passed by ref so that each printed count
						// continues from the previous one's style.
						int prevFontSize = 0;
						Vector3 prevScale = new Vector3(1.0f, 1.0f, 1.0f);
						string prevColorKey = "[ffffff]";
						int comboCount = 1;
						for (int i = 0; i < target.comboPoint; i++)
						{							
							yield return new WaitForSeconds(GameHandler.damage.PrintComboCount(target, comboCount, ref prevFontSize, ref prevColorKey));
							comboCount++;
						}						
					}

					// A Pierce ability may fire before the attack; the casting wait applies only
					// when UseAbility returns true.
					if (attacker.GetCreatureAbility().UseAbility(target, SkillSecondaryType.Pierce))
					{
						yield return new WaitForSeconds(GameHandler.direction.abilityCastingTime);
					}
						
					// Camera direction is cued but not waited on here. On a critical hit it zooms
					// to the target for a combo and to the attacker for a solo hit.
					if (attacker.Attack(target))
					{
						if (1 < target.comboPoint)
						{
							if (attacker.IsHaveCriticalDamage())
							{
								GameHandler.direction.CriticalDirectionZoomIn(target);
							}
							else
							{
								GameHandler.direction.CriticalDirectionZoomOut();
							}
						}
						else
						{
							if (attacker.IsHaveCriticalDamage())
							{
								GameHandler.direction.CriticalDirectionZoomIn(attacker);
							}
							else
							{
								GameHandler.direction.CriticalDirectionZoomOut();
							}
						}

						// Combo attackers follow only when the main attack went through. Each may
						// cast Pierce first, and their own Attack results are ignored.
						CreatureActivation comboAttacker = null;
						for (int i = 0; i < comboAttackerList[comboAttackerListIndex].Count; i++)
						{
							comboAttacker = comboAttackerList[comboAttackerListIndex][i];
							if (comboAttacker.GetCreatureAbility().UseAbility(target, SkillSecondaryType.Pierce))
							{
								yield return new WaitForSeconds(GameHandler.direction.abilityCastingTime);
							}

							comboAttacker.Attack(target);
						}						

						yield return new WaitForSeconds(GameHandler.direction.attackTime);
					}

					// The five-combo tutorial is only flagged here; its dialog opens after all
					// attacks finish, and only on the player team's in-game turn.
					if (5 <= target.comboPoint && ProcessorType.InGame == GameHandler.gameData.processorType 
						&& false == GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.First5Combo) 
						&& GameHandler.gameData.playerTeam == GameHandler.gameData.currentTeam)
					{
						isFiveComboTutorial = true;																
					}

					// A single delay precedes the counters; after that, each counter target gets
					// one Counter ability and its own wait.
					if (0 < target.counterTargets.Count)
					{
						yield return new WaitForSeconds(GameHandler.direction.couterAttackDelay);
					}

					for (int i = 0; i < target.counterTargets.Count; i++)
					{
						target.GetCreatureAbility().UseAbility(target.counterTargets[i], SkillSecondaryType.Counter);
						yield return new WaitForSeconds(GameHandler.direction.couterAttackTime);
					}

					comboAttackerListIndex++;

					targetArray++;
				}

				teamCount--;

				if (0 < teamCount)
				{
					yield return new WaitForSeconds(GameHandler.direction.attackerChangeDelay);
				}
			}

			// isHappenCombat is set for every processed target, so the post-combat delay runs
			// whenever any attacker had a target; the flag is reset for the next turn.
			if (true == GameHandler.gameData.isHappenCombat)
			{
				GameHandler.gameData.isHappenCombat = false;						
				yield return new WaitForSeconds(GameHandler.direction.combatAfterDelay);
			}
			
			if (isFiveComboTutorial)
			{							
				MonoSingleton<DialogPopup>.instance.LoadDialogData("dialogue015");
				MonoSingleton<DialogPopup>.instance.OpenDialogBox();							

				// Polls every 0.5 seconds until the dialog closes, then marks the tutorial done.
				while (MonoSingleton<DialogPopup>.instance.isOpen)
				{
					yield return new WaitForSeconds(0.5f);
				}						

				GSingleton<StorageScenario>.instance.CompleteTutorial(TutorialNo.First5Combo);
			}

			yield return new WaitForSeconds(GameHandler.direction.CriticalDirectionZoomOut());

			_changeCombatStateFunc(CombatState.CheckAreaClear);
		}
		
		/// <summary>
		/// Every attacker here strikes the single creature at redTeamCreatures[0]. Eligibility
		/// comes from attackableTiles, and the shared _comboList replaces the per-target combo
		/// lists.
		/// </summary>
		public IEnumerator CombatCoroutineToBigBoss(CreatureActivation pickedCreature)
		{
			ComposeCombatDataToBigBoss(pickedCreature);

			CreatureActivation attacker = null;
			CreatureActivation bigBoss = GameHandler.gameData.redTeamCreatures[0];
			for (int index = 0; index < _combatSortList.Count; index++)
			{
				attacker = _combatSortList[index];
				// Teammates whose tiles were cleared when they were folded into _comboList are
				// skipped as main attackers.
				if (0 == attacker.attackableTiles.Count)
				{
					yield return new WaitForSeconds(GameHandler.direction.CriticalDirectionZoomOut());
					continue;
				}

				// Unlike the normal path, the attacker-change delay comes before each attacker,
				// and the zoom waits below are yielded.
				yield return new WaitForSeconds(GameHandler.direction.attackerChangeDelay);

				if (1 < bigBoss.comboPoint)
				{
					Vector3 prevScale = new Vector3(1.0f, 1.0f, 1.0f);
					int prevFontSize = 0;
					string prevColorKey = "[ffffff]";
					int comboCount = 1;
					for (int i = 0; i < bigBoss.comboPoint; i++)
					{
						yield return new WaitForSeconds(GameHandler.damage.PrintComboCount(bigBoss, comboCount, ref prevFontSize, ref prevColorKey));
						comboCount++;
					}

					if (attacker.IsHaveCriticalDamage())
					{
						yield return new WaitForSeconds(GameHandler.direction.CriticalDirectionZoomIn(attacker));
					}
					else
					{
						yield return new WaitForSeconds(GameHandler.direction.CriticalDirectionZoomOut());
					}
				}
				else
				{
					if (attacker.IsHaveCriticalDamage())
					{
						yield return new WaitForSeconds(GameHandler.direction.CriticalDirectionZoomIn(attacker));
					}
					else
					{
						yield return new WaitForSeconds(GameHandler.direction.CriticalDirectionZoomOut());
					}
				}

				if (attacker.GetCreatureAbility().UseAbility(bigBoss, SkillSecondaryType.Pierce))
				{
					yield return new WaitForSeconds(GameHandler.direction.abilityCastingTime);
				}

				// isHappenCombat is set only when the main attack returns true.
				if (attacker.Attack(bigBoss))
				{
					yield return new WaitForSeconds(GameHandler.direction.attackTime);
					GameHandler.gameData.isHappenCombat = true;
				}

				// The whole shared combo list attacks the boss after this attacker.
				for (int comboArray = 0; comboArray < _comboList.Count; comboArray++)
				{
					if (_comboList[comboArray].GetCreatureAbility().UseAbility(bigBoss, SkillSecondaryType.Pierce))
					{
						yield return new WaitForSeconds(GameHandler.direction.abilityCastingTime);
					}

					_comboList[comboArray].Attack(bigBoss);
				}

				// Here the tutorial dialog blocks immediately, inside the attacker loop. The check
				// is evaluated again for each later attacker.
				if (5 <= bigBoss.comboPoint && ProcessorType.InGame == GameHandler.gameData.processorType 
					&& false == GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.First5Combo)  
					&& GameHandler.gameData.playerTeam == GameHandler.gameData.currentTeam)
				{
					MonoSingleton<DialogPopup>.instance.LoadDialogData("dialogue015");
					MonoSingleton<DialogPopup>.instance.OpenDialogBox();

					while (MonoSingleton<DialogPopup>.instance.isOpen)
					{
						yield return new WaitForSeconds(0.5f);
					}

					GSingleton<StorageScenario>.instance.CompleteTutorial(TutorialNo.First5Combo);
				}

				if (0 < bigBoss.counterTargets.Count)
				{
					yield return new WaitForSeconds(GameHandler.direction.couterAttackDelay);
				}

				for (int counterTargetArray = 0; counterTargetArray < bigBoss.counterTargets.Count; counterTargetArray++)
				{
					bigBoss.GetCreatureAbility().UseAbility(bigBoss.counterTargets[counterTargetArray], SkillSecondaryType.Counter);
					yield return new WaitForSeconds(GameHandler.direction.couterAttackTime);
				}
			}

			if (true == GameHandler.gameData.isHappenCombat)
			{
				GameHandler.gameData.isHappenCombat = false;				
				yield return new WaitForSeconds(GameHandler.direction.combatAfterDelay);
			}

			yield return new WaitForSeconds(GameHandler.direction.CriticalDirectionZoomOut());

			_changeCombatStateFunc(CombatState.CheckAreaClear);
		}

		/// <summary>
		/// Rebuilds the attack order, clears combat and damage data and the combo map, and calls
		/// GetAllCreatureTargetListCurrentTeam. It then composes every hit, so the coroutine only
		/// plays them back.
		/// </summary>
		private void ComposeCombatData(CreatureActivation pickedCreature, Dictionary<CreatureActivation, List<List<CreatureActivation>>> comboAttackerList)
		{						
			_combatSortList.Clear();
			if (null != pickedCreature)
			{
				_combatSortList.Add(pickedCreature);
			}
			
			CreatureActivation creature = null;
			for (int i = 0; i < GameHandler.gameData.GetCurrentTeamList().Count; i++)
			{
				creature = GameHandler.gameData.GetCurrentTeamList()[i];
				if (pickedCreature == creature)
				{
					continue;
				}

				_combatSortList.Add(creature);
			}

			CreatureActivation.ClearAllCreatureCombatData();
			CreatureActivation.ClearAllCreatureDamageData();
			comboAttackerList.Clear();
			CreatureActivation.GetAllCreatureTargetListCurrentTeam();

			int damageCount = 0;
			AttackDir attackerAndTargetDir = AttackDir.Start;
			AttackDir otherAttackerAndTargetDir = AttackDir.Start;
			bool isMiss = false;
			bool isTargetInAnotherAttacker = false;
			List<List<CreatureActivation>> comboCreatureList = null;
			CreatureActivation attacker = null;
			// For each attacker and target, teammates other than the picked creature and the
			// attacker itself join the hit if IsAttackableTarget and IsAttackableCreature are both
			// true.
			for (int i = 0; i < _combatSortList.Count; i++)
			{
				attacker = _combatSortList[i];
				if (0 == attacker.attackableTargets.Count)
				{
					continue;
				}

				comboCreatureList = new List<List<CreatureActivation>>();
				CreatureActivation target = null;
				for (int j = 0; j < attacker.attackableTargets.Count; j++)
				{
					target = attacker.attackableTargets[j];

					isTargetInAnotherAttacker = false;
					List<CreatureActivation> comboCreature = new List<CreatureActivation>();
					foreach (var otherAttacker in _combatSortList)
					{
						if (pickedCreature == otherAttacker)
						{
							continue;
						}

						if (otherAttacker == attacker)
						{
							continue;
						}

						if (false == otherAttacker.IsAttackableTarget(target))
						{
							continue;
						}

						if (false == otherAttacker.IsAttackableCreature())
						{
							continue;
						}
						comboCreature.Add(otherAttacker);
						// The target leaves the joining teammate's own list, so the teammate does
						// not strike it again later as a main attacker.
						otherAttacker.attackableTargets.Remove(target);
						otherAttackerAndTargetDir = TileHandler.GetAttackDirection(otherAttacker, target, true);
						// Combo points collect each joiner's hit count. The main attacker's count
						// is added only if someone joined: main 2 hits plus one helper with 1 hit
						// adds 3, while a main attacker alone adds nothing here.
						target.comboPoint += otherAttacker.GetAttackDirCount(otherAttackerAndTargetDir);

						isTargetInAnotherAttacker = true;
					}
					attackerAndTargetDir = TileHandler.GetAttackDirection(attacker, target, true);
					damageCount = attacker.GetAttackDirCount(attackerAndTargetDir);
					if (isTargetInAnotherAttacker)
					{
						target.comboPoint += damageCount;
					}

					// Evasion is rolled once per attacker per target, and all of that attacker's
					// hits share the result; each combo attacker rolls its own below.
					isMiss = target.GetCreatureAbility().CheckEvasion();
					// Each hit composes both attack and pierce damage, so damageCount 2 queues two
					// of each.
					for (int i2 = 0; i2 < damageCount; i2++)
					{
						attacker.ComposeAttackDamage(target, attackerAndTargetDir, isMiss);
						attacker.ComposePierceDamage(target, attackerAndTargetDir);
					}
					
					foreach (var otherAttacker in comboCreature)
					{
						isMiss = target.GetCreatureAbility().CheckEvasion();
						otherAttackerAndTargetDir = TileHandler.GetAttackDirection(otherAttacker, target, true);
						damageCount = otherAttacker.GetAttackDirCount(otherAttackerAndTargetDir);
						for (int comboDmgCount = 0; comboDmgCount < damageCount; comboDmgCount++)
						{
							otherAttacker.ComposeAttackDamage(target, otherAttackerAndTargetDir, isMiss);
							otherAttacker.ComposePierceDamage(target, otherAttackerAndTargetDir);
						}
					}

					// The inner list is added even when empty, which keeps its index aligned with
					// the target order the coroutine walks.
					comboCreatureList.Add(comboCreature);
				}
				comboAttackerList.Add(attacker, comboCreatureList);
			}
		}

		/// <summary>
		/// Tile-based version of the compose step. Damage goes to each tile's _linkedCreature,
		/// while evasion is rolled on the boss and combo points are collected on the boss.
		/// </summary>
		public void ComposeCombatDataToBigBoss(CreatureActivation pickedCreature)
		{
			_combatSortList.Clear();
			if (null != pickedCreature)
			{
				_combatSortList.Add(pickedCreature);
			}

			foreach (var creature in GameHandler.gameData.GetCurrentTeamList())
			{
				if (pickedCreature == creature)
				{
					continue;
				}
				_combatSortList.Add(creature);
			}
			
			int damageCount = 0;
			AttackDir attackerAndTargetDir = AttackDir.Start;
			AttackDir otherAttackerAndTargetDir = AttackDir.Start;
			CreatureActivation target = null;
			CreatureActivation otherTarget = null;
			bool isTargetInAnotherAttacker = false;
			bool isMiss = false;
			CreatureActivation.ClearAllCreatureCombatData();
			CreatureActivation.ClearAllCreatureDamageData();
			_comboList.Clear();
			CreatureActivation.GetAllCreatureTargetListCurrentTeam();

			int bigBossIdx = 0;
			CreatureActivation bigBoss = GameHandler.gameData.redTeamCreatures[bigBossIdx];
			foreach (CreatureActivation attacker in _combatSortList)
			{
				if (false == attacker.IsAttackableCreature())
				{
					continue;
				}

				if (0 == attacker.attackableTiles.Count)
				{
					continue;
				}

				// The flag resets per attacker rather than per tile.
				isTargetInAnotherAttacker = false;
				foreach (var tile in attacker.attackableTiles)
				{															
					// On an attacker's first tile, every eligible teammate is folded in with all
					// of its tiles and then has its tiles cleared. Later tiles and later
					// iterations therefore find no joiners, and the cleared teammates are skipped
					// as main attackers.
					foreach (var otherAttacker in _combatSortList)
					{
						if (pickedCreature == otherAttacker)
						{
							continue;
						}

						if (otherAttacker == attacker)
						{
							continue;
						}

						if (false == otherAttacker.IsAttackableCreature())
						{
							continue;
						}

						if (0 == otherAttacker.attackableTiles.Count)
						{
							continue;
						}

						isTargetInAnotherAttacker = true;
						foreach (var otherAttackerTile in otherAttacker.attackableTiles)
						{
							otherTarget = otherAttackerTile._linkedCreature;
							otherAttackerAndTargetDir = TileHandler.GetAttackDirection(otherAttacker.GetCreatureGameData(), otherAttackerTile._tileId, true);
							damageCount = otherAttacker.GetAttackDirCount(otherAttackerAndTargetDir);
							bigBoss.comboPoint += damageCount;
							isMiss = bigBoss.GetCreatureAbility().CheckEvasion();
							for (int i2 = 0; i2 < damageCount; i2++)
							{
								otherAttacker.ComposeAttackDamage(otherTarget, otherAttackerAndTargetDir, isMiss);
								otherAttacker.ComposePierceDamage(otherTarget, otherAttackerAndTargetDir);
							}
						}
						_comboList.Add(otherAttacker);
						otherAttacker.attackableTiles.Clear();
					}

					attackerAndTargetDir = TileHandler.GetAttackDirection(attacker.GetCreatureGameData(), tile._tileId, true);
					damageCount = attacker.GetAttackDirCount(attackerAndTargetDir);
					target = tile._linkedCreature;
					isMiss = bigBoss.GetCreatureAbility().CheckEvasion();
					for (int i2 = 0; i2 < damageCount; i2++)
					{
						attacker.ComposeAttackDamage(target, attackerAndTargetDir, isMiss);
						attacker.ComposePierceDamage(target, attackerAndTargetDir);
					}										
				}

				// When anyone joined, the main attacker's hit counts for all of its tiles are
				// added as well. For example, tiles worth 1 and 2 plus a helper tile worth 3 give
				// the boss 6 combo points.
				if (true == isTargetInAnotherAttacker)
				{
					foreach (var bossAttackerTile in attacker.attackableTiles)
					{
						attackerAndTargetDir = TileHandler.GetAttackDirection(attacker.GetCreatureGameData(), bossAttackerTile._tileId, true);
						damageCount = attacker.GetAttackDirCount(attackerAndTargetDir);
						bigBoss.comboPoint += damageCount;
					}
				}
			}
		}

		/// <summary>
		/// Preview for moving the picked creature to moveableTile. Its targets are replaced with
		/// those reachable from that tile, arrows and target marks are shown, and the expected
		/// combo and under-attack totals are printed.
		/// </summary>
		public void ExpectCombat(CreatureActivation pickedCreature, Tile moveableTile)
		{
			int curPosId = moveableTile._tileId;
			var targetList = TileHandler.GetAttackableTargetListAtTile(curPosId, pickedCreature);
			pickedCreature.attackableTargets.Clear();
			foreach (var target in targetList)
			{
				pickedCreature.attackableTargets.Add(target);
			}
			_combatSortList.Clear();
			_combatSortList.Add(pickedCreature);
			foreach (var creature in GameHandler.gameData.GetCurrentTeamList())
			{
				if (pickedCreature == creature)
				{
					continue;
				}

				_combatSortList.Add(creature);
			}
			CreatureAttackArrow.StopArrowAnimationCurrentTeam();

			AttackDir attackerToTargetDir = AttackDir.Start;
			AttackDir otherAttackerDir = AttackDir.Start;
			bool isTargetInAnotherAttacker = false;
			foreach (var attacker in _combatSortList)
			{
				foreach (var target in attacker.attackableTargets)
				{
					// Only the picked creature's direction is computed from the prospective tile;
					// teammates use their current positions.
					if (pickedCreature == attacker)
					{
						attackerToTargetDir = TileHandler.GetAttackDirection(curPosId, attacker.GetCreatureGameData(), target, true);
					}
					else
					{
						attackerToTargetDir = TileHandler.GetAttackDirection(attacker, target, true);
					}
					// underAttackPoint counts every hit, while comboPoint keeps the main
					// attacker's hits only if a teammate joins, as shown below.
					target.underAttackPoint += attacker.GetAttackDirCount(attackerToTargetDir);
					target.comboPoint += attacker.GetAttackDirCount(attackerToTargetDir);

					isTargetInAnotherAttacker = false;
					attacker.GetAttackArrow().StartArrowAnimation(attackerToTargetDir);
					foreach (var otherAttacker in _combatSortList)
					{
						if (pickedCreature == otherAttacker)
						{
							continue;
						}

						if (otherAttacker == attacker)
						{
							continue;
						}

						if (false == otherAttacker.IsAttackableTarget(target))
						{
							continue;
						}

						if (false == otherAttacker.IsAttackableCreature())
						{
							continue;
						}

						otherAttackerDir = TileHandler.GetAttackDirection(otherAttacker, target, true);
						target.comboPoint += otherAttacker.GetAttackDirCount(otherAttackerDir);
						isTargetInAnotherAttacker = true;
						otherAttacker.GetAttackArrow().StartArrowAnimation(otherAttackerDir);
						// The shared target is removed from the joiner's list, except for
						// BigBossNPC joiners. The loop breaks right after Remove so it never
						// continues enumerating a list it has modified.
						if (CreatureType.BigBossNPC != otherAttacker.creatureType)
						{
							foreach (var otherAttackerTarget in otherAttacker.attackableTargets)
							{
								if (otherAttacker == otherAttackerTarget)
								{
									continue;
								}

								if (target == otherAttackerTarget)
								{
									otherAttacker.attackableTargets.Remove(otherAttackerTarget);
									break;
								}
							}
						}
					}

					// With no joiner the main attacker's hits come back out. For example, 2 hits
					// alone leave comboPoint unchanged and add 2 to underAttackPoint.
					if (false == isTargetInAnotherAttacker)
					{
						target.comboPoint -= attacker.GetAttackDirCount(attackerToTargetDir);
					}
				}
				foreach (var target in attacker.attackableTargets)
				{
					// The mark goes on the first tile of the target's tileIndexArray, and the
					// numbers print once for each attacker whose list still holds the target.
					GameHandler.gameData.GetTileInfo(target.tileIndexArray[0]).EnableTargetMark(true);
					GameHandler.damage.PrintExpectCombat(target.transform.position, target.comboPoint, target.underAttackPoint);
				}
			}
		}

		/// <summary>
		/// Tile-based preview against the boss. underAttackPoint collects the main attackers' hits,
		/// and comboPoint collects joiners' hits plus the main attacker's hits when anyone joins.
		/// </summary>
		public void ExpectCombatForBigBoss(CreatureActivation pickedCreature, Tile moveableTile)
		{
			int curPosId = moveableTile._tileId;
			var targetList = TileHandler.GetAttackableTileListAtTile(curPosId, pickedCreature);
			pickedCreature.attackableTiles.Clear();
			foreach (var target in targetList)
			{
				pickedCreature.attackableTiles.Add(target);
			}
			_combatSortList.Clear();
			_combatSortList.Add(pickedCreature);
			foreach (var creature in GameHandler.gameData.GetCurrentTeamList())
			{
				if (pickedCreature == creature)
				{
					continue;
				}

				_combatSortList.Add(creature);
			}

			AttackDir attackerToTileDir = AttackDir.Start;
			AttackDir otherAttackerToTileDir = AttackDir.Start;
			CreatureActivation bigBoss = GameHandler.gameData.redTeamCreatures[0];
			bool isTargetInAnotherAttacker = false;
			foreach (var attacker in _combatSortList)
			{
				if (false == attacker.IsAttackableCreature())
				{
					continue;
				}

				if (0 == attacker.attackableTiles.Count)
				{
					continue;
				}

				isTargetInAnotherAttacker = false;
				foreach (var tile in attacker.attackableTiles)
				{
					GameHandler.gameData.GetTileInfo(tile._tileId).EnableTargetMark(true);
					if (pickedCreature == attacker)
					{
						// Only the picked creature is measured from the prospective tile id; the
						// others use their current game data.
						attackerToTileDir = TileHandler.GetAttackDirection(curPosId, tile._tileId, attacker.GetCreatureGameData(), true);
					}
					else
					{
						attackerToTileDir = TileHandler.GetAttackDirection(attacker.GetCreatureGameData(), tile._tileId, true);
					}
					bigBoss.underAttackPoint += attacker.GetAttackDirCount(attackerToTileDir);

					attacker.GetAttackArrow().StartArrowAnimation(attackerToTileDir);
					foreach (var otherAttacker in _combatSortList)
					{
						if (pickedCreature == otherAttacker)
						{
							continue;
						}

						if (otherAttacker == attacker)
						{
							continue;
						}

						if (false == otherAttacker.IsAttackableCreature())
						{
							continue;
						}

						if (0 == otherAttacker.attackableTiles.Count)
						{
							continue;
						}

						isTargetInAnotherAttacker = true;
						foreach (var otherAttackerTile in otherAttacker.attackableTiles)
						{
							otherAttackerToTileDir = TileHandler.GetAttackDirection(otherAttacker.GetCreatureGameData(), otherAttackerTile._tileId, true);
							bigBoss.comboPoint += otherAttacker.GetAttackDirCount(otherAttackerToTileDir);
							GameHandler.gameData.GetTileInfo(otherAttackerTile._tileId).EnableTargetMark(true);
							otherAttacker.GetAttackArrow().StartArrowAnimation(otherAttackerToTileDir);
						}
						// Clearing a joiner's tiles means it is counted once and is skipped later
						// as a main attacker.
						otherAttacker.attackableTiles.Clear();            
					}
				}

				if (true == isTargetInAnotherAttacker)
				{
					foreach (var bossAttackerTile in attacker.attackableTiles)
					{
						if (pickedCreature == attacker)
						{
							attackerToTileDir = TileHandler.GetAttackDirection(curPosId, bossAttackerTile._tileId, attacker.GetCreatureGameData(), true);
						}
						else
						{
							attackerToTileDir = TileHandler.GetAttackDirection(attacker.GetCreatureGameData(), bossAttackerTile._tileId, true);
						}
						bigBoss.comboPoint += attacker.GetAttackDirCount(attackerToTileDir);
					}
				}

				if (0 < attacker.attackableTiles.Count)
				{
					// Prints after each attacker that still has tiles, so later prints show
					// running totals at the boss position.
					GameHandler.damage.PrintExpectCombat(bigBoss.transform.position, bigBoss.comboPoint, bigBoss.underAttackPoint);
				}
			}
		}

		private void PauseProcess()
		{
			// WaitForSeconds uses scaled time, so setting the time scale to 0 also halts every
			// timed wait in the coroutines above.
			Time.timeScale = 0.0f;
		}
	}
}
