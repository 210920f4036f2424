/*
 * Runs a tutorial dungeon on top of InGameProcessor. Awake marks the game data as a tutorial.
 * Loading hands TutorialHandler delegates into this processor so the tutorial script can change
 * combat state, revive the player team, reset picking and check for dead enemies. It then starts
 * the dungeon's tutorial file and moves to StartGame, while ReStartTutorial tears down the board
 * and reruns the same script.
 */
using UnityEngine;
using System.Collections;

namespace Creatures
{
    public class InGameProcessorTutorial : InGameProcessor
    {
        void Awake()
        {
            // Base setup runs first; the processor type set after it marks this game as a
            // tutorial.
            base.Awake();
            GameHandler.gameData.processorType = ProcessorType.InGameTutorial;

            // In test mode, the scene is recorded as Tutorial.
            if (GameHandler.gameRule.isTestMode == true)
            {
                SceneChanger.curScene = SceneList.Tutorial;
            }

            GameHandler.tutorial.Initialize(true);
        }

        protected override IEnumerator LoadingGameCoroutine()
        {
            MonoSingleton<TutorialHandler>.instance._changeCombatStateFunc = this.ChangeCombatState;
            MonoSingleton<TutorialHandler>.instance._ReviveAllPlayerCreatureFunc = GameHandler.direction.AliveAllPlayerCreature;
            MonoSingleton<TutorialHandler>.instance._resetPickingDataFunc = ResetPickingData;
            MonoSingleton<TutorialHandler>.instance._checkDeadEnemyFreeCombatFunc = CheckDeadEnemyForFreeCombat;
            // The tutorial number and the tutorial file both come from the current dungeon number.
            GameHandler.tutorial.currentTutorialNo = TableDungeon.GetGameTutorialNo(GameHandler.gameData._currentDungeonNo);

            if (GameHandler.tutorial.currentTutorialNo == TutorialNo.CombatBigboss)
            {
                // Sends an event string for the big-boss combat tutorial only.
                MonoSingleton<ServiceModuleForDranoNex>.instance.SendTutorialEvent("b");
            }

            GameHandler.tutorial.RunTutorial(TableDungeon.GetGameTutorialFile(GameHandler.gameData._currentDungeonNo), false);

            ChangeCombatState(CombatState.StartGame);
            yield return null;
        }

        protected override IEnumerator StartGameCoroutine()
        {
            // Waits the direction handler's start delay before flagging the game ready.
            yield return new WaitForSeconds(GameHandler.direction.statGameDelay);
            GameHandler.gameData.isReadyToStartGame = true;
        }

        #region Public Function


        void CheckDeadEnemyForFreeCombat()
        {
            StartCoroutine(CheckDeadEnemyCoroutineFreeCombat());
        }

        /// <summary>
        /// When CheckDeadEnemyCreatures reports true, the fight ends: a BattleField region goes to
        /// Result with resultState untouched, otherwise resultState is Victory in the last area and
        /// GoNextArea elsewhere. If not, picking is reset and the player-turn text shown, then
        /// SelectTile follows unless the state became MoveMouse during the wait.
        /// </summary>
        IEnumerator CheckDeadEnemyCoroutineFreeCombat()
        {
            if (GameHandler.creature.CheckDeadEnemyCreatures() == true)
            {
                if (GameHandler.gameData.regionType == RegionType.BattleField)
                {
                    ChangeCombatState(CombatState.Result);
                    yield break;
                }

                if (GameHandler.gameData.isLastArea == true)
                {
                    GameHandler.gameData.resultState = ResultState.Victory;
                    ChangeCombatState(CombatState.Result);
                }
                else
                {
                    GameHandler.gameData.resultState = ResultState.GoNextArea;
                    ChangeCombatState(CombatState.Result);
                }
                yield break;
            }
          
            ResetPickingData();

            GameHandler.direction.ShowAnimationText(AnimTextType.PlayerTurn);
            yield return new WaitForSeconds(GameHandler.direction.setTeamturnTextTime);

            if (GameHandler.gameData.combatState != CombatState.MoveMouse)
            {
                ChangeCombatState(CombatState.SelectTile);
            }
        }

        public void ReStartTutorial()
        {
            ResetPickingData();

            CreatureActivation.ClearAllCreatureCombatData();

            // Creature objects are destroyed through the team lists before those lists are
            // cleared.
            for (int i = 0; i < GameHandler.gameData.blueTeamCreatures.Count; i++)
            {
                Destroy(GameHandler.gameData.blueTeamCreatures[i].gameObject);
            }
            for (int i = 0; i < GameHandler.gameData.redTeamCreatures.Count; i++)
            {
                Destroy(GameHandler.gameData.redTeamCreatures[i].gameObject);
            }

            GameHandler.gameData.blueTeamCreatures.Clear();
            GameHandler.gameData.redTeamCreatures.Clear();
            // The tiles let go of the destroyed creatures, so the new board can be walked again.
            GameHandler.gameData.ReleaseAllTileInfo();

            // Removes effects, damage numbers, dungeon objects and drops left from the previous
            // run.
            GameHandler.direction.DestroyEffectByCreatureTurn();
            GameHandler.direction.DestroyAllEffect();
            GameHandler.damage.DestroyAllDamageFont();
            GameHandler.dungon.DestroyDungeonObjects();
            GameHandler.direction.DestroyDropObjects();

            // Resets the boss-appearance flag for the rerun.
            GameHandler.direction.isCompleteBossApeear = false;

            // The lost fight's result is cleared too: while the state stays Result, every state
            // change the rerun script asks for is ignored.
            GameHandler.gameData.combatState = CombatState.None;
            GameHandler.gameData.resultState = ResultState.None;

            // TutorialHandler state is reset before the script is started again from its file.
            MonoSingleton<TutorialHandler>.instance.ReseTutorialState();

            GameHandler.tutorial.RunTutorial(TableDungeon.GetGameTutorialFile(GameHandler.gameData._currentDungeonNo), false);
        }
        #endregion
    }
}
