/*
 * Keeps one creature's skill state: its unit skill energy and stack count, its leader skill, its
 * timed buffs and debuffs, and the effect objects that show them. Initialize reads skill ids and
 * limits from the skill tables. The energy-charging methods then all end in UpdateSkillEnergy,
 * which clamps energy, works out the stack count and refreshes the portrait. UseSkill spends one
 * stack and either fires the skill through SkillHandler or, for charge-type skills, marks the
 * creature charged so that UseChargedSkill fires it later. Static helpers walk the blue or red
 * team list in GameHandler.gameData to apply leader skills, tick buffs and charge energy for the
 * team whose turn it is.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// Reads tableIndex, formation, teamSide, hp, creatureType and tileIndexArray from
	/// CreatureBase, and stores itself in the inherited _creatureSkill field in Awake.
	/// </summary>
	public class CreatureSkill : CreatureBase
	{
        /// <summary>
        /// -1 means the creature has no leader skill. Initialize fills it from TableCreature, and
        /// UseLeaderSkill returns early on -1.
        /// </summary>
        int _skillIdLeader = -1;
        RaceType _targetRace;
        ElementalType _targetElemental;

		/// <summary>
		/// Read from the leader skill's table row, and only when a leader skill exists; otherwise
		/// it keeps its default of 0.
		/// </summary>
		int _activeCombo;

		/// <summary>
		/// -1 means no unit skill. UpdateSkillEnergy, ShowSkillRange, UseSkill, the IsEnable checks
		/// and the effect getters all stop or return a default on -1.
		/// </summary>
		int _skillId = -1;
		ActiveType _skillActiveType;
		/// <summary>
		/// Energy is stored in raw units, and the stack count is derived from it. For example, with
		/// a max energy of 100 and 3 max stacks, energy 250 gives 2 stacks, and energy 400 is
		/// clamped to 300, giving 3 stacks.
		/// </summary>
		float _skillEnergy;
		float _skillMaxEnergy;
		int _skillStackCount;
        int _skillMaxStackCount;

        /// <summary>
        /// True from the moment UseSkill starts a Charge-type skill until UseChargedSkill fires it.
        /// While it is set, ShowSkillRange, UseSkill and IsEnableUseSkill refuse to act.
        /// </summary>
        bool _isCharged;
		GameObject _chargingEffect;

        /// <summary>
        /// There is one effect object per kind (buff, generic debuff, move restriction, stun,
        /// bind), shared by every active buff of that kind. AddBuffSkill creates each one on
        /// demand. UpdateBuffDuration destroys a kind's object once that kind's total duration is
        /// zero; _moveRestrictionEffect is removed only by ReleaseAllBuffSkills and OnDestroy.
        /// </summary>
        GameObject _buffEffectObject;
        GameObject _debuffEffectObject;
        GameObject _moveRestrictionEffect;
        GameObject _stunEffectObject;
        GameObject _bindEffectObject;

        /// <summary>
        /// True while the updater holds a leader skill id other than -1, that is, while some leader
        /// skill is applied to this creature.
        /// </summary>
        public bool isApplyLeaderSkill { get { return _leaderSkillUpdater.skillId == -1 ? false : true; } }
        public bool isCharged { get { return _isCharged; } }
        public int skillIdLeader { get { return _skillIdLeader; } set { _skillIdLeader = value; } }
        public RaceType targetRace { get { return _targetRace; } set { _targetRace = value; } }
        public ElementalType targetElemental { get { return _targetElemental; } set { _targetElemental = value; } }
        public int skillId { get { return _skillId; } set { _skillId = value; } }
        public float skillEnergy { get { return _skillEnergy; } set { _skillEnergy = value; } }
        public float skillMaxEnergy { get { return _skillMaxEnergy; } set { _skillMaxEnergy = value; } }
        public int skillStackCount { get { return _skillStackCount; } set { _skillStackCount = value; } }
        public int skillMaxStackCount { get { return _skillMaxStackCount; } set { _skillMaxStackCount = value; } }
        public int activeCombo { get { return _activeCombo; } set { _activeCombo = value; } }
        public ActiveType skillActiveType { get { return _skillActiveType; } }
		
        /// <summary>
        /// Holds the leader skill currently applied to this creature, whichever team leader cast
        /// it. ApplyLeaderSkill fills it, and CancelLeaderSkill releases it on every member of the
        /// team.
        /// </summary>
        LeaderSkillUpdater _leaderSkillUpdater = new LeaderSkillUpdater();

        public LeaderSkillUpdater leaderSkillUpdater { get { return _leaderSkillUpdater; } }

        

        /// <summary>
        /// Active buffs and debuffs, with at most one entry per skill id, because AddBuffSkill
        /// replaces a duplicate. The list is capped at TableInitData.GetMaxBuffCount(1) when a
        /// state viewer exists. A buff's position in the list is its icon slot in RenewBuffUI.
        /// </summary>
        List<BuffSkill> _buffSkills = new List<BuffSkill>();
        public List<BuffSkill> buffSkills { get { return _buffSkills; } }

        /// <summary>
        /// Scratch list reused by UpdateBuffDuration. Expired buffs are collected here first and
        /// removed afterwards, so _buffSkills is not changed while it is being indexed.
        /// </summary>
        List<BuffSkill> _completeBuffSkills = new List<BuffSkill>();
        /// <summary>
        /// Filled lazily by GetCreatureStateViewer from the health gauge.
        /// </summary>
        InGameCreatureStateViewer _creatureStateViewer;

        /// <summary>
        /// Which portrait is used depends on the creature type, and NormalNPC and TestEnemy get
        /// none. For that reason every portrait call in this class is guarded by a null check.
        /// </summary>
        InGamePortrait _portrait;
        public InGamePortrait portrait { get { return _portrait; } }

        /// <summary>
        /// Range marks for a charged skill. HideChargingSkillRange fades each mark out and then
        /// empties the list.
        /// </summary>
        List<SkillRangeMark> _chargingSkillRangeList = new List<SkillRangeMark>();
        public List<SkillRangeMark> chargingSkillRangeList { get { return _chargingSkillRangeList; } }
        int _chargingSkillTileId = -1;
        public int chargingSkillTileId { get { return _chargingSkillTileId; } set { _chargingSkillTileId = value; } }

		/// <summary>
		/// Disposes each active buff before clearing the list. Entries in _completeBuffSkills are
		/// only dropped, not disposed. The five effect objects are destroyed explicitly, and
		/// base.OnDestroy runs last, after this class's own teardown.
		/// </summary>
		void OnDestroy()
		{
			_chargingEffect = null;

			_leaderSkillUpdater = null;

			int count = 0;
			for(count = 0; count < _buffSkills.Count; ++count)
			{
			    _buffSkills[count].Dispose();
			    _buffSkills[count] = null;
			}
			for(count = 0; count < _completeBuffSkills.Count; ++count)
			{
				_completeBuffSkills[count] = null;
			}
			_buffSkills.Clear();
			_completeBuffSkills.Clear();

			for(count = 0; count < _chargingSkillRangeList.Count; ++count)
			{
				_chargingSkillRangeList[count] = null;
			}
			_chargingSkillRangeList.Clear();
			_chargingSkillRangeList = null;

			_creatureStateViewer = null;
			_portrait = null;


			if (_buffEffectObject != null)
			{
			    GameObject.Destroy(_buffEffectObject); 
			    _buffEffectObject = null;
			}
		    if (_debuffEffectObject != null)
		    { 
			    GameObject.Destroy(_debuffEffectObject); 
			    _debuffEffectObject = null;
		    }
		    if (_moveRestrictionEffect != null)
		    { 
			    GameObject.Destroy(_moveRestrictionEffect); 
			    _moveRestrictionEffect = null;
		    }
		    if (_stunEffectObject != null)
		    { 
			    GameObject.Destroy(_stunEffectObject); 
			    _stunEffectObject = null;
		    }
		    if (_bindEffectObject != null)
		    { 
			    GameObject.Destroy(_bindEffectObject); 
			    _bindEffectObject = null;
		    }

			base.OnDestroy();
		}

		/// <summary>
		/// Runs when Unity creates the component and registers this instance in the inherited
		/// _creatureSkill field.
		/// </summary>
		void Awake()
		{
			this._creatureSkill = this;
		}

        #region Initialize
        /// <summary>
        /// Big bosses take a separate path: raid hp setup, then the boss portrait, which is opened
        /// and then deactivated. They return before any skill table is read, so a boss keeps
        /// _skillId and _skillIdLeader at -1 unless the properties set them. Every other creature
        /// loads its leader and unit skill data and picks a portrait by formation. The final
        /// UpdateSkillEnergy then derives the starting stack count and draws the portrait's energy
        /// UI.
        /// </summary>
        public void Initialize()
        {
            if (this.creatureType == CreatureType.BigBossNPC)
            {
                if (GameHandler.gameData.GetAreaType() == AreaType.RaidBoss)
                {
                    SetRaidBigBossHp();
                }
                // The boss portrait is passed to OpenBossPortrait with this creature and then
                // hidden, and the method ends without calling UpdateSkillEnergy.
                _portrait = GameHandler.gameMain.bossPortrait;
                GameHandler.gameMain.OpenBossPortrait(this);
                _portrait.gameObject.SetActive(false);
                return;
            }

            _skillIdLeader = TableCreature.GetLeaderSkill(tableIndex);
            if (_skillIdLeader != -1)
            {
                _targetRace = TableCreatureSkill.GetTargetRace(_skillIdLeader);
                _targetElemental = TableCreatureSkill.GetTargetElemental(_skillIdLeader);
                _activeCombo = TableCreatureSkill.GetActiveCombo(_skillIdLeader);
            }

            _skillId = TableCreature.GetUnitSkill(tableIndex);
            if (_skillId != -1)
            {
                _skillActiveType = TableCreatureSkill.GetActivePoint(_skillId);
                _skillMaxEnergy = TableCreatureSkill.GetMaxEnergy(_skillId);
				_skillMaxStackCount = TableCreatureSkill.GetMaxEnergyStackCount(_skillId);
                // When the game rule enables skill charging for the creature's team, it starts at
                // full energy. For example, a max energy of 100 with 2 stacks gives 200, which
                // UpdateSkillEnergy turns into 2 stacks. Only one of the two checks can match,
                // because teamSide holds a single value.
                if (GameHandler.gameRule._isEnableSkillChargingBlueTeam && this.teamSide == TeamEnum.BlueTeam)
                {
                    _skillEnergy = _skillMaxEnergy * _skillMaxStackCount;
                }
                if (GameHandler.gameRule._isEnableSkillChargingRedTeam && this.teamSide == TeamEnum.RedTeam)
                {
                    _skillEnergy = _skillMaxEnergy * _skillMaxStackCount;
                }
            }

            // The formation enum value is used as an index into the portrait arrays, so its
            // integer values must line up with the portrait slots.
            if (this.creatureType == CreatureType.Enemy)
            {
                _portrait = GameHandler.gameMain.enemyPortraits[(int)formation];
            }
            else if (this.creatureType == CreatureType.NormalNPC || this.creatureType == CreatureType.TestEnemy)
            {
                //do nothing
            }
            else
            {
                _portrait = GameHandler.gameMain.userPortraits[(int)formation];
            }

            // Only creatures that got a portrait above show it and hook up its click handler.
            if (null != _portrait)
            {
                _portrait.gameObject.SetActive(true);
                _portrait.SetPortrait(this);
                GameHandler.gameMain.SetClickUserPortratFunc(_portrait);
            }
            UpdateSkillEnergy();
        }
        #endregion Initialize

        /// <summary>
        /// Walks both teams. Only creatures in the Leader formation cast their leader skill, and
        /// each such cast is followed by a UI refresh of that leader's whole team. UseLeaderSkill
        /// checks the formation again and also skips leaders with no leader skill and Friend
        /// creatures.
        /// </summary>
        public static void ApplyLeaderSkillAllCreature()
        {
            for (int index = 0; index < GameHandler.gameData.blueTeamCreatures.Count; ++index)
            {
                CreatureActivation back = GameHandler.gameData.blueTeamCreatures[index];
                if (back.formation != Formation.Leader)
                {
                    continue;
                }
                back.GetCreatureskill().UseLeaderSkill();
                SetLeaderSkillUIForTeam(back.teamSide);
            }
            for (int index = 0; index < GameHandler.gameData.redTeamCreatures.Count; ++index)
            {
                CreatureActivation back = GameHandler.gameData.redTeamCreatures[index];
                if (back.formation != Formation.Leader)
                {
                    continue;
                }
                back.GetCreatureskill().UseLeaderSkill();
                SetLeaderSkillUIForTeam(back.teamSide);
            }
        }

        /// <summary>
        /// Any value other than BlueTeam refreshes the red team list.
        /// </summary>
        public static void SetLeaderSkillUIForTeam(TeamEnum teamSide)
        {
            if (teamSide == TeamEnum.BlueTeam)
            {
                foreach (CreatureActivation back in GameHandler.gameData.blueTeamCreatures)
                {
                    back.GetCreatureskill().SetLeaderSkillUI();
                }
            }
            else
            {
                foreach (CreatureActivation back in GameHandler.gameData.redTeamCreatures)
                {
                    back.GetCreatureskill().SetLeaderSkillUI();
                }
            }
        }

        /// <summary>
        /// Ticks the leader skill updaters of the current team only. The loop does not stop at the
        /// first true, so every creature is updated, and the method returns true if any updater
        /// reported true. If the current team is neither blue nor red, it returns false without
        /// updating anything.
        /// </summary>
        public static bool UpdateAllLeaderSkill()
        {
            bool result = false;
            if (GameHandler.gameData.currentTeam == TeamEnum.BlueTeam)
            {
                for (int index = 0; index < GameHandler.gameData.blueTeamCreatures.Count; ++index)
                {
                    if (GameHandler.gameData.blueTeamCreatures[index].GetCreatureskill().UpdateLeaderSkill())
                    {
                        result = true;
                    }
                }
            }
            else if (GameHandler.gameData.currentTeam == TeamEnum.RedTeam)
            {
                for (int index = 0; index < GameHandler.gameData.redTeamCreatures.Count; ++index)
                {
                    if (GameHandler.gameData.redTeamCreatures[index].GetCreatureskill().UpdateLeaderSkill())
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

		/// <summary>
		/// Casts from the first tile in tileIndexArray. Non-leaders, creatures without a leader
		/// skill and Friend creatures do nothing.
		/// </summary>
		public void UseLeaderSkill()
		{
			if(this.formation != Formation.Leader)
				return;

			if(_skillIdLeader == -1)
				return;

			if(this.creatureType == CreatureType.Friend)
				return;
			
            SkillHandler.UseLeaderSkill(GetCreatureActivation(), this.tileIndexArray[0], _skillIdLeader);
		}

		public bool UpdateLeaderSkill()
		{
			return _leaderSkillUpdater.UpdateLeaderSkill();
		}

		/// <summary>
		/// Stores the given leader skill and level on this creature's updater, with this creature's
		/// activation as the one it applies to.
		/// </summary>
		public void ApplyLeaderSkill(int skillId, int skillLevel)
		{
            _leaderSkillUpdater.ApplyLeaderSkill(GetCreatureActivation(), skillId, skillLevel);
		}
		/// <summary>
		/// Only a leader can cancel. It releases the leader skill updater and resets leaderBuffData
		/// on every member of its own team, itself included, and then refreshes the team's leader
		/// skill UI.
		/// </summary>
		public void CancelLeaderSkill()
		{
			if(this.formation != Formation.Leader)
				return;

			List<CreatureActivation> teamList = GameHandler.gameData.GetTeamList(this.teamSide);
			foreach(CreatureActivation creatureInTeam in teamList)
			{
				creatureInTeam.GetCreatureskill()._leaderSkillUpdater.Release();
				creatureInTeam.leaderBuffData.ResetData();
			}
			SetLeaderSkillUIForTeam(this.teamSide);
		}

		public void SetLeaderSkillUI()
		{
			if(null != _portrait)
				_portrait.SetLeaderSkillStateUI();
		}

		/// <summary>
		/// Shows nothing when there is no skill, when it is not this team's turn, when hp is 0, or
		/// while a charged skill is waiting. Charge-type skills show their range from the first
		/// tile. With isAIState true the range is still shown, but gameData.isCastingSkill is left
		/// as it was.
		/// </summary>
		public void ShowSkillRange(bool isAIState = false)
		{
			if(this.skillId == -1)
				return;

            if (GameHandler.gameData.currentTeam != this.teamSide)
				return;

            if (this.hp == 0)
				return;

			if (_isCharged)
				return;

			if (_skillActiveType == ActiveType.Charge)
			{
				GameHandler.direction.ShowAttackerSkillRangeDirectionCharged(GetCreatureActivation(), this.tileIndexArray[0]);
			}
			else
			{
				GameHandler.direction.ShowAttackerSkillRangeDirection(GetCreatureActivation());
			}
			if (!isAIState)
				GameHandler.gameData.isCastingSkill = true;
		}

		/// <summary>
		/// Charge-type skills fade their own range marks; other skills clear every skill range
		/// mark. In both cases the current-tile mark at the first tile is turned off.
		/// </summary>
		public void HideSkillRange()
		{
			if (_skillActiveType == ActiveType.Charge)
			{
				HideChargingSkillRange();
			}
			else
			{
				GameHandler.direction.HideAllSkillRangeMark(true);
			}

            GameHandler.direction.ShowCurrentTileMark(this.tileIndexArray[0], false);
		}

        /// <summary>
        /// Switches to the given skill and fires it through UseSkill, using the current
        /// _skillMaxEnergy. One max energy is added first so that UpdateSkillEnergy counts at least
        /// one stack and preloads the skill's effects. Energy is then reset to prev plus max, which
        /// undoes any clamp, so UseSkill's subtraction brings it back to prev. For example, with
        /// prev 50, max 100 and 1 max stack: 150 is clamped to 100 (1 stack), reset to 150, and
        /// UseSkill takes it to 50, leaving 0 stacks.
        /// </summary>
        public float UseSkillBySkillId(int skillId, SkillUserType userType)
        {
            this._skillId = skillId;
            float prevEnergy = this._skillEnergy;
            this._skillEnergy += _skillMaxEnergy;
            this._skillActiveType = TableCreatureSkill.GetActivePoint(_skillId);
            UpdateSkillEnergy(); 
            this._skillEnergy = prevEnergy + _skillMaxEnergy;

            return UseSkill(userType);
        }
        
        /// <summary>
        /// Returns the direction time of the skill, or 0 when a guard refuses. BigBossNPC skips the
        /// stack check, so a boss can cast with no stored energy. One max energy is spent; if the
        /// charging rule covers the team, energy is refilled to full right away. Charge-type skills
        /// only set _isCharged and return the charging run time. In PvP the command is sent to the
        /// server when this is the player's turn or enemy AI mode is on.
        /// </summary>
        public float UseSkill(SkillUserType userType)
		{
            if (GameHandler.gameData.currentTeam != this.teamSide)
                return 0;

			if (this.skillId == -1)
				return 0;

            if (this.hp == 0)
				return 0;

			if (GetCreatureActivation().situation == Situation.Disarmament)
				return 0;

			if (_isCharged)
				return 0;
			
			if (this.creatureType != CreatureType.BigBossNPC && _skillStackCount == 0)
				return 0;
			
            // The range preview is hidden before energy and state change, so it never stays on
            // screen after the cast.
            HideSkillRange();
			
            float directionTime = 0;

			// For example, energy 250 with a max of 100 drops to 150, which UpdateSkillEnergy then
			// reads as 1 stack.
			_skillEnergy -= _skillMaxEnergy;

            if (GameHandler.gameRule._isEnableSkillChargingBlueTeam && this.teamSide == TeamEnum.BlueTeam)
            {
                _skillEnergy = _skillMaxEnergy * _skillMaxStackCount;
            }
            if (GameHandler.gameRule._isEnableSkillChargingRedTeam && this.teamSide == TeamEnum.RedTeam)
            {
                _skillEnergy = _skillMaxEnergy * _skillMaxStackCount;
            }
            UpdateSkillEnergy();
			if (_skillActiveType == ActiveType.Charge)
			{
				_isCharged = true;
				// The charging effect is parented to the jump transform, so it follows the
				// creature. UseChargedSkill destroys it.
				_chargingEffect = GameHandler.direction.ShowCreatureEffect("eff_creature_charging_01", GetCreatureActivation(), EffectType.Normal, 0f);
                _chargingEffect.transform.parent = GetJumpTransform();
				directionTime = GameHandler.direction.chargingSkillRunTime;
			}
			else
			{
                directionTime = SkillHandler.UseSkill(GetCreatureActivation(), _skillId, this.tileIndexArray[0], null, true);
			}

			if (GameHandler.gameData.processorType == ProcessorType.InGamePvP)
			{
			    if (GameHandler.gameData.currentTeam == GameHandler.gameData.playerTeam)
			    {
				    SendUseSkillPacket();
			    }
			    else if (GameHandler.gameData.isEnemyAIMode == true)
			    {
				    SendUseSkillPacket();
			    }
			}
            else if (GameHandler.gameData.processorType == ProcessorType.InGameTutorial)
            {
                if (GameHandler.tutorial.tutorialState == TutorialState.PreprareUseSkill)
                {
                    GameHandler.tutorial.AfterTutorialUseSkill(directionTime);
                }
            }

            // Saves the current combat state into combatStatePrev so that PlayerUseSkillCoroutine
            // can restore it once the skill has resolved.
            if (userType != SkillUserType.EnemyAI && _skillActiveType != ActiveType.Charge)
            {   // 스킬자가발동에서는 guiskill처리하면 안됨.
                GameHandler.gameData.combatStatePrev = GameHandler.gameData.combatState;
                GameHandler.gameData.combatState = CombatState.UseSkill;

                StartCoroutine(PlayerUseSkillCoroutine(directionTime));
            }            

            return directionTime;
		}

		/// <summary>
		/// Waits for the skill's direction time. If CheckCreatureHp reports more than 0, it then
		/// polls gameData.dyingCreatures until every entry is in the Die or Revive state. After
		/// that it ends the combat with a result, or restores the combat state saved before the
		/// skill.
		/// </summary>
		IEnumerator PlayerUseSkillCoroutine(float directionTime)
		{
			yield return new WaitForSeconds(directionTime);
            
            if (GameHandler.creature.CheckCreatureHp() > 0)
            { // If some creature die, wait destroy game object.
                int dieStateCount = 0;
                float waitTime = 0;
                while (true)
                {

                    dieStateCount = 0;
                    for (int index = 0; index < GameHandler.gameData.dyingCreatures.Count; ++index)
                    {
                        if (GameHandler.gameData.dyingCreatures[index].dieState == DieState.Die)
                            dieStateCount++;

                        if (GameHandler.gameData.dyingCreatures[index].dieState == DieState.Revive)
                            dieStateCount++;
                    }

                    // An empty dyingCreatures list satisfies this on the first pass (0 == 0), so
                    // the loop ends at once.
                    if (dieStateCount == GameHandler.gameData.dyingCreatures.Count)
                        break;

                    // waitTime grows by Time.deltaTime on each pass. Once it reaches 10 seconds
                    // the list is cleared and waiting stops, so the coroutine cannot hang on a
                    // creature stuck between states.
                    if (waitTime >= 10f)
                    {
                        GameHandler.gameData.dyingCreatures.Clear();
                        break;
                    }                      

                    yield return new WaitForSeconds(Time.smoothDeltaTime);
                    waitTime += Time.deltaTime;
                }

            }


            // The player-defeat check runs before the enemy check, so if both sides report dead,
            // the result is Defeat.
            if (GameHandler.creature.CheckDeadPlayerCreatures() == true)
			{
				GameHandler.gameData.resultState = ResultState.Defeat;
				GameHandler.combat._changeCombatStateFunc(CombatState.Result);
				yield break;
			}

			if (GameHandler.creature.CheckDeadEnemyCreatures() == true)
			{
                // In the BattleField region the result screen opens without resultState being set
                // here.
                if(GameHandler.gameData.regionType == RegionType.BattleField)
                {   // Be not enough UX for pvp and raid.
                    GameHandler.combat._changeCombatStateFunc(CombatState.Result);
                    yield break;
                }                    

				if (GameHandler.gameData.isLastArea == true)
				{
					GameHandler.gameData.resultState = ResultState.Victory;
					GameHandler.combat._changeCombatStateFunc(CombatState.Result);
				}
				else
				{
					GameHandler.gameData.resultState = ResultState.GoNextArea;
					GameHandler.combat._changeCombatStateFunc(CombatState.Result);
				}

				yield break;
			}

            // Reached only when neither side has been wiped out; the combat state goes back to
            // what UseSkill or UseChainSkill saved.
            GameHandler.gameData.combatState = GameHandler.gameData.combatStatePrev;        

        }

        /// <summary>
        /// Fires the current skill as a chain skill without any guard and without spending energy.
        /// For a caller that is not EnemyAI, it saves the combat state and starts the same
        /// follow-up coroutine as UseSkill.
        /// </summary>
        public float UseChainSkill(SkillUserType userType)
        {
            float directionTime = SkillHandler.UseChainSkill(GetCreatureActivation(), _skillId, this.tileIndexArray[0], null, false); 

            if (userType != SkillUserType.EnemyAI)
            {   // 스킬자가발동에서는 guiskill처리하면 안됨.
                GameHandler.gameData.combatStatePrev = GameHandler.gameData.combatState;
                GameHandler.gameData.combatState = CombatState.UseSkill;

                StartCoroutine(PlayerUseSkillCoroutine(directionTime));
            }

            return directionTime;

        }


        /// <summary>
        /// Builds a SKILL duel command that targets this creature's formation index and sends it
        /// with encryption mode kNone. The same command is appended to the arena storage's duel
        /// snapshot command list.
        /// </summary>
        void SendUseSkillPacket()
        {
            creatures.Request reqPacket = new creatures.Request();
            reqPacket.command = new creatures.Command();
            reqPacket.command.type = creatures.Command.CommandType.SKILL;
            reqPacket.command.target_creature = (int)formation;
            NetSingleton<ArenaNetHandler_Clone>.instance.Send(creatures.C2S_Command.DUEL_COMMAND, reqPacket, new ResponseDelegate(ResponseUseSkill), true, NorreNor.EncryptionMode.kNone);
            GSingleton<StorageArena>.instance.duelSnapshot.commands.Add(reqPacket.command);
        }
        /// <summary>
        /// The server reply to the skill command is accepted and ignored.
        /// </summary>
        void ResponseUseSkill(creatures.Response msg)
        {
        }

		/// <summary>
		/// Fires a skill that UseSkill charged earlier; it returns 0 if nothing is charged. The
		/// flag is cleared before the skill runs, and the charging effect and range marks are
		/// removed. No energy is spent here, because UseSkill already spent it.
		/// </summary>
		public float UseChargedSkill()
		{
			if (_isCharged == false)
				return 0f;
			
			_isCharged = false;
			
			if (_chargingEffect != null)
			{
				GameObject.Destroy(_chargingEffect);
				_chargingEffect = null;
			}
			
			HideChargingSkillRange();
            return SkillHandler.UseSkill(GetCreatureActivation(), _skillId, this.tileIndexArray[0], null, true); 
		}
		
		/// <summary>
		/// Checks only turn, combat state SelectTile, skill presence and hp, and accepts a creature
		/// with no stacks or a pending charge.
		/// </summary>
		public bool IsEnableCastSkill()
		{
            if (GameHandler.gameData.currentTeam != this.teamSide)
				return false;

            if (GameHandler.gameData.combatState != CombatState.SelectTile)
				return false;

			if (this.skillId == -1)
				return false;

            if (this.hp == 0)
				return false;

			return true;
		}

		/// <summary>
		/// Same checks as IsEnableCastSkill, plus at least one stack and no pending charged skill.
		/// UseSkill additionally rejects a creature in the Disarmament situation.
		/// </summary>
		public bool IsEnableUseSkill()
		{
            if (GameHandler.gameData.currentTeam != this.teamSide)
				return false;

            if (GameHandler.gameData.combatState != CombatState.SelectTile)
				return false;

			if (this.skillId == -1)
				return false;

            if (this.hp == 0)
				return false;

			if (this._skillStackCount == 0)
				return false;

			if (_isCharged)
				return false;

			return true;
		}

		/// <summary>
		/// Adds one turn's worth of energy when the rule allows it. For example, if the default
		/// amount is 10 and the PvP multiplier is 2, a Battle area adds 20 and any other area adds
		/// 10.
		/// </summary>
		public void ChargingEnergyByTurn()
		{
            if (!GameHandler.gameRule._isEnableTurnEnergy)
                return;

            if (GameHandler.gameData.GetAreaType() == AreaType.Battle)
            { 
                // PVE에서 일정 횟수에 도달하여 생기는 기믹의 경우, 총 충전하는 수치를 PVP와 같게 해주어야 턴 횟수를 동기화할 수 있다.
                _skillEnergy += (TableInitData.GetPVPEnergyChargeMulti(1) * TableInitData.GetDefaultEnergyChargeAmount(1));
            }
            else
            {
                _skillEnergy += TableInitData.GetDefaultEnergyChargeAmount(1);
            }

            UpdateSkillEnergy();
        }

		/// <summary>
		/// Adds attackCount times the default amount, plus the table's combo bonus when comboCount
		/// is above 1. On a critical, the whole stored energy, not only this gain, is multiplied by
		/// the critical rate and truncated to an int. For example, if energy is 45 and the rate is
		/// 1.5, energy becomes 67.
		/// </summary>
		public void ChargingEnergyByAttack(int attackCount, int comboCount, bool isCritical = false)
		{
            if (!GameHandler.gameRule._isEnableAttackEnergy)
                return;

            if (this.hp == 0)
                return;

            _skillEnergy += attackCount * TableInitData.GetDefaultEnergyChargeAmount(1);

            if (comboCount > 1)
                _skillEnergy += TableBattleAssist.GetComboEnergyCharge(comboCount);

            if (isCritical)
                _skillEnergy = (int)(_skillEnergy * TableInitData.GetDefaultCriticalRate(1));

			UpdateSkillEnergy();
		}

		/// <summary>
		/// Adds attackCount times the default amount while alive; dead creatures gain nothing.
		/// </summary>
		public void ChargingEnergyByUnderAttack(int attackCount)
		{
            if (!GameHandler.gameRule._isEnableUnderAttackEnergy)
                return;

            if (this.hp == 0)
                return;

            _skillEnergy += attackCount * TableInitData.GetDefaultEnergyChargeAmount(1);
			UpdateSkillEnergy();
		}

		/// <summary>
		/// Adds a fixed two times the default amount while alive.
		/// </summary>
		public void ChargingEnergyBySkillUnderAttack()
		{
            if (!GameHandler.gameRule._isEnableSkillUnderAttackEnergy)
                return;

            if (this.hp == 0)
                return;

            _skillEnergy += (2 * TableInitData.GetDefaultEnergyChargeAmount(1));
			UpdateSkillEnergy();
		}

		/// <summary>
		/// Sets energy straight to full (max energy times max stacks) or to zero, then recomputes
		/// the stacks.
		/// </summary>
		public void DirectChargeSkillEnergy(bool isEnableCharging)
		{
			if(isEnableCharging)
				_skillEnergy = _skillMaxEnergy * _skillMaxStackCount;
			else
				_skillEnergy = 0;
			UpdateSkillEnergy();
		}
		
		/// <summary>
		/// Clamps energy to max energy times max stacks and sets the stack count to energy divided
		/// by max energy, truncated. For example, 170 with a max of 100 gives 1 stack. Whenever at
		/// least one stack is available, the skill's active, after and duration effects are loaded.
		/// A rise in the stack count opens the charging talk box, and the portrait's energy UI is
		/// refreshed last.
		/// </summary>
		public void UpdateSkillEnergy()
		{
            if (this._skillId == -1)
                return;

            int prevStackCount = _skillStackCount;

            if (_skillEnergy > _skillMaxEnergy * _skillMaxStackCount)
                _skillEnergy = _skillMaxEnergy * _skillMaxStackCount;

            // Zero energy is mapped to zero stacks directly rather than through the division.
            if (_skillEnergy == 0)
                _skillStackCount = 0;
            else
                _skillStackCount = (int)(_skillEnergy / _skillMaxEnergy);

            if(_skillStackCount > 0)
            {
                string effectName = TableCreatureSkill.GetActiveEffect(_skillId);
                ResourceLoader.LoadResource("EffectCombat/", effectName);

                effectName = TableCreatureSkill.GetAfterEffect(_skillId);
                ResourceLoader.LoadResource("EffectCombat/", effectName);
                
                effectName = TableCreatureSkill.GetDurationEffect(_skillId);
                ResourceLoader.LoadResource("EffectCombat/", effectName);
	        }

			if(prevStackCount < _skillStackCount)
			{
				GetCreatureActivation().ChargingTalkBox();
			}

			if(null != _portrait)
				_portrait.UpdateSkillEnergyUI();

        }


		/// <summary>
		/// Refuses skills with no duration and skill ids already active. The buff cap applies only
		/// when a state viewer exists, so a creature without one has no cap. Unlike AddBuffSkill, a
		/// duplicate id is refused here instead of being replaced.
		/// </summary>
		public bool IsApplyableBuffSkill(int skillId)
		{
			if(TableCreatureSkill.GetDuration(skillId)<=0)
				return false;

			for(int count = 0; count < _buffSkills.Count; ++count)
			{
				if(skillId == _buffSkills[count].skillId)
					return false;
			}

			if(null == GetCreatureStateViewer())
				return true;

			if(TableInitData.GetMaxBuffCount(1) == _buffSkills.Count)
				return false;

			return true;
		}

        /// <summary>
        /// Returns the new BuffSkill, or null when the skill has no duration or the cap is reached.
        /// A buff with the same id is removed before the cap check, so re-applying a buff at the
        /// cap still succeeds: with a cap of 4 and 4 buffs including the same id, the count drops
        /// to 3 and returns to 4. Then the effect object for its kind is created if it is missing,
        /// the buff is appended, and the icons are refreshed.
        /// </summary>
        public BuffSkill AddBuffSkill(int skillId, int skillLevel)
		{
			if(TableCreatureSkill.GetDuration(skillId)<=0)
				return null;
			
			for(int count = 0; count < _buffSkills.Count; ++count)
			{
				if(skillId == _buffSkills[count].skillId)
				{
					_buffSkills.Remove(_buffSkills[count]);
					break;
				}
			}

			if(null != GetCreatureStateViewer())
                if (TableInitData.GetMaxBuffCount(1) == _buffSkills.Count)
					return null;

            // Big bosses get the direction's bigBossScale on every effect object; other creatures
            // use unit scale.
            Vector3 bigBossScale = new Vector3(1f, 1f, 1f);
            if (creatureType == CreatureType.BigBossNPC)
            {
                bigBossScale = GameHandler.direction.bigBossScale;
            }

            SkillPrimaryType primaryType = TableCreatureSkill.GetPrimaryType(skillId);
            if(primaryType == SkillPrimaryType.Buff)
            {
                if(null == _buffEffectObject)
                {
                    string effectName = TableCreatureSkill.GetDurationEffect(skillId);
                    _buffEffectObject = ResourceLoader.CreatePrefab("EffectCombat/", effectName);
                    if (null != _buffEffectObject)
                    {
                        _buffEffectObject.transform.localScale = bigBossScale;
                        _buffEffectObject.transform.parent = GetEffectRootBuff();
						_buffEffectObject.transform.localPosition = Vector3.zero;
                        Util.SetSortingLayer(_buffEffectObject, "EffectUpper");
                    }
                }
            }
            else if (primaryType == SkillPrimaryType.Debuff)
            {
                SkillSecondaryType secondaryType = TableCreatureSkill.GetSecondaryType(skillId);
                if(secondaryType == SkillSecondaryType.Stun)
                {
                    if (null == _stunEffectObject)
                    {
                        string effectName = TableCreatureSkill.GetDurationEffect(skillId);
                        _stunEffectObject = ResourceLoader.CreatePrefab("EffectCombat/", effectName);
                        if (null != _stunEffectObject)
                        {
                            _stunEffectObject.transform.localScale = bigBossScale;
                            _stunEffectObject.transform.parent = GetEffectRootBuff();
                            _stunEffectObject.transform.localPosition = Vector3.zero;
                            Util.SetSortingLayer(_stunEffectObject, "EffectUpper");
                        }
                    }
                }
                else if(secondaryType == SkillSecondaryType.Bind)
                {
                    if (null == _bindEffectObject)
                    {
                        string effectName = TableCreatureSkill.GetDurationEffect(skillId);
                        _bindEffectObject = ResourceLoader.CreatePrefab("EffectCombat/", effectName);
                        if (null != _bindEffectObject)
                        {
                            _bindEffectObject.transform.localScale = bigBossScale;
                            _bindEffectObject.transform.parent = GetEffectRootBuff();
                            _bindEffectObject.transform.localPosition = Vector3.zero;
                            Util.SetSortingLayer(_bindEffectObject, "EffectUpper");
                        }
                    }
                }
                else if(secondaryType == SkillSecondaryType.MoveRestricrion)
                {
                    if(null == _moveRestrictionEffect)
                    {
                        string effectName = TableCreatureSkill.GetDurationEffect(skillId);
                        _moveRestrictionEffect = ResourceLoader.CreatePrefab("EffectCombat/", effectName);
                        if (null != _moveRestrictionEffect)
                        {
                            _moveRestrictionEffect.transform.localScale = bigBossScale;
                            _moveRestrictionEffect.transform.parent = GetEffectRootBuff();
                            _moveRestrictionEffect.transform.localPosition = Vector3.zero;
                            Util.SetSortingLayer(_moveRestrictionEffect, "EffectUpper");
                        }
                    }   
                    
					// Move restriction marks a non-boss creature's game data with
					// isOppositeElemental. Bosses and non-bosses alike get talkbox07 each time it
					// is applied.
					if(this.creatureType != CreatureType.BigBossNPC)
					{
                    	GetCreatureGameData().isOppositeElemental = true;
					}
					GetCreatureActivation().OpenTalkBox("talkbox07");

                }
                else
                {
                    if (null == _debuffEffectObject)
                    {
                        string effectName = TableCreatureSkill.GetDurationEffect(skillId);
                        _debuffEffectObject = ResourceLoader.CreatePrefab("EffectCombat/", effectName);
                        if (null != _debuffEffectObject)
                        {
                            _debuffEffectObject.transform.localScale = bigBossScale;
                            _debuffEffectObject.transform.parent = GetEffectRootBuff();
							_debuffEffectObject.transform.localPosition = Vector3.zero;
                            Util.SetSortingLayer(_debuffEffectObject, "EffectUpper");
                        }
                    }
                }

            }
			// The new buff goes to the end of the list, so its icon takes the last used slot.
			BuffSkill buffSkill = new BuffSkill(skillId, skillLevel, GetCreatureActivation());
			_buffSkills.Add(buffSkill);

			RenewBuffUI();

			return buffSkill;
		}
		
		/// <summary>
		/// Sums the remaining duration of Buff-type entries. UpdateBuffDuration uses the total to
		/// decide whether to remove _buffEffectObject.
		/// </summary>
		int GetBuffDurationCount()
		{
			int durationCount = 0;
			for(int index = 0; index < _buffSkills.Count; ++index)
			{
				SkillPrimaryType primaryType = TableCreatureSkill.GetPrimaryType(_buffSkills[index].skillId);
				if(primaryType == SkillPrimaryType.Buff)
					durationCount += _buffSkills[index].durationCount;
			}
			return durationCount;
		}

		/// <summary>
		/// Debuffs other than bind and stun, which have their own effect objects and counters. Move
		/// restriction debuffs are counted here.
		/// </summary>
		int GetDeBuffDurationCount()
		{
			int durationCount = 0;
			for(int index = 0; index < _buffSkills.Count; ++index)
			{
				SkillPrimaryType primaryType = TableCreatureSkill.GetPrimaryType(_buffSkills[index].skillId);
				SkillSecondaryType secondaryType = TableCreatureSkill.GetSecondaryType(_buffSkills[index].skillId);

				if(secondaryType == SkillSecondaryType.Bind || secondaryType == SkillSecondaryType.Stun)
					continue;

				if(primaryType == SkillPrimaryType.Debuff)
					durationCount += _buffSkills[index].durationCount;
			}
			return durationCount;
        }

        int GetBindDebuffDurationCount()
        {
            int durationCount = 0;
            for (int index = 0; index < _buffSkills.Count; ++index)
            {
                SkillSecondaryType secondaryType = TableCreatureSkill.GetSecondaryType(_buffSkills[index].skillId);
                if (secondaryType == SkillSecondaryType.Bind)
                    durationCount += _buffSkills[index].durationCount;
            }
            return durationCount;
        }
        
        int GetStunDebuffDurationCount()
        {
            int durationCount = 0;
            for (int index = 0; index < _buffSkills.Count; ++index)
            {
                SkillSecondaryType secondaryType = TableCreatureSkill.GetSecondaryType(_buffSkills[index].skillId);
                if (secondaryType == SkillSecondaryType.Stun)
                    durationCount += _buffSkills[index].durationCount;
            }
            return durationCount;
        }

        /// <summary>
        /// Ticks every buff, collects the ones that report completion and removes them after the
        /// loop. Next it redraws the icons and destroys each effect object whose kind has a
        /// remaining total duration of zero.
        /// </summary>
        public void UpdateBuffDuration()
		{
			_completeBuffSkills.Clear();
			for(int count = 0; count < _buffSkills.Count; ++count)
			{
				if(_buffSkills[count].UpdateBuffDuration())
				{
					_completeBuffSkills.Add(_buffSkills[count]);
				}
			}

			foreach(BuffSkill completeBuffSkill in _completeBuffSkills)
			{
				_buffSkills.Remove(completeBuffSkill);
			}

			RenewBuffUI();

            if (GetBuffDurationCount() == 0 && null != _buffEffectObject)
            {
                GameObject.Destroy(_buffEffectObject); _buffEffectObject = null;
            }

            if (GetDeBuffDurationCount() == 0 && null != _debuffEffectObject)
            {
                GameObject.Destroy(_debuffEffectObject); _debuffEffectObject = null;
            }
            
            if (GetStunDebuffDurationCount() == 0 && null != _stunEffectObject)
            {
                GameObject.Destroy(_stunEffectObject); _stunEffectObject = null;
            }

            if (GetBindDebuffDurationCount() == 0 && null != _bindEffectObject)
            {
                GameObject.Destroy(_bindEffectObject); _bindEffectObject = null;
            }

        }
		
		/// <summary>
		/// Updates every buff, without stopping at the first true, and returns true if any buff
		/// reported a change. UpdateAllBuffValue treats that result as an hp change.
		/// </summary>
		public bool UpdateBuffValue()
		{
			bool result = false;
			for(int count = 0; count < _buffSkills.Count; ++count)
			{
				if(_buffSkills[count].UpdateBuffValue())
				{
					result = true;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Slot i shows buff i. Slots from the buff count up to the cap are released. For example,
		/// with a cap of 4 and 2 buffs, slots 0 and 1 are set and slots 2 and 3 are cleared.
		/// Nothing happens without a state viewer.
		/// </summary>
		public void RenewBuffUI()
		{
			if(null == GetCreatureStateViewer())
			    return;
			
			if(_buffSkills.Count == 0)
			{
				for(int count = 0; count < TableInitData.GetMaxBuffCount(1); ++count)
					GetCreatureStateViewer().ReleaseBuffIcon(count);
				return;
			}
			
			for(int count = 0; count < _buffSkills.Count; ++count)
			{
				GetCreatureStateViewer().SetBuffIcon(count, _buffSkills[count].durationCount, _buffSkills[count].skillId);
			}
			for(int count = _buffSkills.Count; count < TableInitData.GetMaxBuffCount(1); ++count)
			{
				GetCreatureStateViewer().ReleaseBuffIcon(count);
			}
		}

		/// <summary>
		/// Ignored when there is no state viewer or no active buff.
		/// </summary>
		public void ShowBuffIcon(bool isShow)
		{
			if(null == GetCreatureStateViewer())
			    return;

			if(_buffSkills.Count == 0)
			    return;

			GetCreatureStateViewer().ShowBuffIcon(isShow);
		}

		/// <summary>
		/// Calls ReleaseBuffSkill on each buff, where OnDestroy calls Dispose, then empties the
		/// list, clears the icons and destroys all five effect objects, including move restriction.
		/// </summary>
		public void ReleaseAllBuffSkills()
		{
			foreach(BuffSkill buffSkill in _buffSkills)
				buffSkill.ReleaseBuffSkill();
			_buffSkills.Clear();
			
			RenewBuffUI();

            if (null != _buffEffectObject)
            {
                GameObject.Destroy(_buffEffectObject); _buffEffectObject = null;
            }

            if (null != _debuffEffectObject)
            {
                GameObject.Destroy(_debuffEffectObject); _debuffEffectObject = null;
            }

            if (null != _stunEffectObject)
            {
                GameObject.Destroy(_stunEffectObject); _stunEffectObject = null;
            }

            if (null != _bindEffectObject)
            {
                GameObject.Destroy(_bindEffectObject); _bindEffectObject = null;
            }

            if (null != _moveRestrictionEffect)
            {
                GameObject.Destroy(_moveRestrictionEffect); _moveRestrictionEffect = null;
            }
        }

		/// <summary>
		/// Fades each charging range mark out and then empties the list.
		/// </summary>
		public void HideChargingSkillRange()
		{
			foreach(SkillRangeMark chargingRangeMark in _chargingSkillRangeList)
			{
				chargingRangeMark.FadeOut(true);
			}
			_chargingSkillRangeList.Clear();
		}


		public string GetSkillName(int skillId)
		{
			if(skillId == -1)
				return string.Empty;
			return TableCreatureSkill.GetName(skillId);
		}

		/// <summary>
		/// Caches the health gauge's viewer on first use. While that viewer is null, the lookup is
		/// repeated on each call.
		/// </summary>
		InGameCreatureStateViewer GetCreatureStateViewer()
		{
			if( null == _creatureStateViewer )
			{
				_creatureStateViewer = GetCreatureHealthGauge().creatureStateViewer;
			}
			return _creatureStateViewer;
		}

		public void RunPortraitAnimation()
		{
			if(null != _portrait)
				_portrait.RunPortraitScale();
		}

		public void StopPortraitAnimation()
		{
			if(null != _portrait)
				_portrait.StopPortraitScale();
		}

		/// <summary>
		/// The portrait's LifeState receives the inverted flag, true meaning alive.
		/// </summary>
		public void SetPortraitState(bool isDie)
		{
            if (null == _portrait)
                return;

            _portrait.LifeState(!isDie);
        }

		/// <summary>
		/// Gives every living member of the current team one turn's worth of energy.
		/// </summary>
		public static void ChargingSkillEnergyCurrentTeam()
		{
			List<CreatureActivation> teamList = GameHandler.gameData.GetCurrentTeamList();
			for(int index = 0; index < teamList.Count; ++index)
			{
                if (teamList[index].isDie) 
                    continue;

                teamList[index].GetCreatureskill().ChargingEnergyByTurn();
            }

        }

		/// <summary>
		/// Ticks buffs only for living members of the team whose turn it is, so a dead creature's
		/// buffs stay frozen.
		/// </summary>
		public static void UpdateAllBuffDuration()
		{
			if(GameHandler.gameData.currentTeam == TeamEnum.BlueTeam)
			{
				foreach(CreatureActivation blueTeamCreature in GameHandler.gameData.blueTeamCreatures)
				{
					if(blueTeamCreature.isDie)
				        continue;
					
					blueTeamCreature.GetCreatureskill().UpdateBuffDuration();
				}
			}
			else if(GameHandler.gameData.currentTeam == TeamEnum.RedTeam)
			{
				foreach(CreatureActivation redTeamCreature in GameHandler.gameData.redTeamCreatures)
				{
					if(redTeamCreature.isDie)
				        continue;

					redTeamCreature.GetCreatureskill().UpdateBuffDuration();
				}
			}
		}

		/// <summary>
		/// Runs buff value updates for living members of the current team and reports whether any
		/// of them changed.
		/// </summary>
		public static bool UpdateAllBuffValue()
		{
			bool hpChanged = false;
			List<CreatureActivation> teamList = GameHandler.gameData.GetCurrentTeamList();
			for(int index = 0; index < teamList.Count; ++index)
			{
                if (teamList[index].isDie) 
                    continue;

                if (teamList[index].GetCreatureskill().UpdateBuffValue())
				{
					hpChanged = true;
				}
			}
			return hpChanged;
		}


		/// <summary>
		/// Each effect getter below returns an empty string or None when there is no unit skill.
		/// </summary>
		public string GetActiveEffectName()
		{
			if(_skillId == -1)
				return string.Empty;
			return TableCreatureSkill.GetActiveEffect(_skillId);
		}

		public EffectTargetType GetActiveEffectTargetType()
		{
			if(_skillId == -1)
				return EffectTargetType.None;
			return TableCreatureSkill.GetActiveEffectTarget(_skillId);
		}
		public EffectActionType GetActiveEffectActionType()
		{
			if(_skillId == -1)
				return EffectActionType.None;
			return TableCreatureSkill.GetActiveEffectAction(_skillId);
		}
		public EffectSprayType GetActiveEffectSprayType()
		{
			if(_skillId == -1)
				return EffectSprayType.None;
			return TableCreatureSkill.GetActiveEffectSpray(_skillId);
		}

		public string GetAfterEffectName()
		{
			if(_skillId == -1)
				return string.Empty;
			return TableCreatureSkill.GetAfterEffect(_skillId);
        }

        public EffectTargetType GetAfterEffectTargetType()
        {
            if (_skillId == -1)
                return EffectTargetType.None;
            return TableCreatureSkill.GetAfterEffectTarget(_skillId);
        }

        /// <summary>
        /// Looks up the primary type of any given skill id directly, without a -1 guard.
        /// </summary>
        public SkillPrimaryType GetSkillPrimaryType(int skillId)
        {
            return TableCreatureSkill.GetPrimaryType(skillId);
        }
		
	}
}
