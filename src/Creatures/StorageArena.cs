/*
 * Keeps the state of the current PvP duel. SetBattleFieldData copies a server DuelSnapshot into
 * one long-lived snapshot object. It then works out the local player's side by comparing user ids
 * and picks the player and enemy dueler infos. Next it points the shared dungeon state at the
 * duel's dungeon and area and builds the enemy's ladder data through SetEnemyData. Most properties
 * read straight through to the stored snapshot, so they reflect whatever the last
 * SetBattleFieldData call copied in.
 */
using UnityEngine;
using System.Collections.Generic;
using creatures;

namespace Creatures
{
    public class StorageArena : GSingleton<StorageArena>
    {
        LadderUserData _enemyLadderData;

        /// <summary>
        /// Created once and refilled in place. Each of its lists is cleared and reused, so a list
        /// reference obtained earlier, for example from fieldSkillList, shows the new contents
        /// after the next copy.
        /// </summary>
        creatures.Response.DuelSnapshot _duelSnapshot = new creatures.Response.DuelSnapshot();

        creatures.Response.DuelSnapshot.DuelerInfo _duelPlayerInfo;
        creatures.Response.DuelSnapshot.DuelerInfo _duelEnemyInfo;

        /// <summary>
        /// True when the local user is dueler[0]. It keeps its old value if a snapshot has fewer
        /// than two duelers.
        /// </summary>
        bool _isBlueTeam;
        bool _isReconnectSelectDeckView = false;
        
        public LadderUserData enemyLadderData { get { return _enemyLadderData; } }

        public creatures.Response.DuelSnapshot duelSnapshot { get { return _duelSnapshot; } }
        public creatures.Response.DuelSnapshot.State duelState { get { return _duelSnapshot.state; } }
        public List<int> fieldSkillList { get { return _duelSnapshot.skill_table; } }
        public ulong randomSeed { get { return _duelSnapshot.random_seed; } }
        
        // indicates what team player is.
        public bool isBlueTeam { get { return _isBlueTeam; } }
        public bool isReconnectSelectDeckView { get { return _isReconnectSelectDeckView; } set { _isReconnectSelectDeckView = value;} }
        public creatures.Response.DuelSnapshot.DuelerInfo duelPlayerInfo { get { return _duelPlayerInfo; } }
        public creatures.Response.DuelSnapshot.DuelerInfo duelEnemyInfo { get { return _duelEnemyInfo; } }
        /// <summary>
        /// Blue team plays dueler[0] and red plays dueler[1]. The indexer throws if the snapshot
        /// holds fewer than two duelers; enemyTroop below takes the opposite entry.
        /// </summary>
        public List<creatures.Creature> playerTroop 
        { 
            get 
            { 
                if(_isBlueTeam)
                    return _duelSnapshot.dueler[0].troop;
                else
                    return _duelSnapshot.dueler[1].troop;
            } 
        }
        public List<creatures.Creature> enemyTroop 
        { 
            get
            { 
                if(_isBlueTeam)
                    return _duelSnapshot.dueler[1].troop;
                else
                    return _duelSnapshot.dueler[0].troop;
            } 
        }
        public List<creatures.Object> fieldObjectList { get { return _duelSnapshot.objects; } }
        public int processRandomSeed { get { return _duelSnapshot.random_count; } }
        public int fieldSkillArrayIndex { get { return _duelSnapshot.skill_table_index; } }
        public List<int> fieldSkillRanges { get { return _duelSnapshot.field_skill_position; } }
        public int processTurnCount { get { return _duelSnapshot.turn_count; } }
        public int syncSerialCount { get { return _duelSnapshot.sync_serial; } }
        public List<creatures.Command> commands { get { return _duelSnapshot.commands; } }

        


        /// <summary>
        /// Copies each scalar field and each list from the input. Lists missing on the stored
        /// snapshot are created first, so later Clear and Add calls never meet null. Derived team
        /// and dungeon state is set only when two duelers are present.
        /// </summary>
        public void SetBattleFieldData(creatures.Response.DuelSnapshot in_duelSnapShot)
        {
            int i = 0;
            
            _duelSnapshot.state = in_duelSnapShot.state;
            _duelSnapshot.dungeon_data_id = in_duelSnapShot.dungeon_data_id;
            _duelSnapshot.area_data_id = in_duelSnapShot.area_data_id;
            _duelSnapshot.current_team = in_duelSnapShot.current_team;
            
            if(null == _duelSnapshot.skill_table)
                _duelSnapshot.skill_table = new List<int>();
            
            // Clearing before copying keeps entries from a previous duel out of the new table.
            _duelSnapshot.skill_table.Clear();
            for(i = 0; i < in_duelSnapShot.skill_table.Count; i++)
            {
                _duelSnapshot.skill_table.Add(in_duelSnapShot.skill_table[i]);
            }
            
            if(null == _duelSnapshot.field_skill_position)
                _duelSnapshot.field_skill_position = new List<int>();

            // Cleared before copying so a reconnect does not keep the previous duel's positions.
            _duelSnapshot.field_skill_position.Clear();
            _duelSnapshot.field_skill_position.AddRange(in_duelSnapShot.field_skill_position);
            
            _duelSnapshot.random_seed = in_duelSnapShot.random_seed;
            
            if(null == _duelSnapshot.dueler)
                _duelSnapshot.dueler = new List<Response.DuelSnapshot.DuelerInfo>();

            // Entries are added as the same elements the input list holds; they are not cloned.
            _duelSnapshot.dueler.Clear();
            for(i = 0; i < in_duelSnapShot.dueler.Count; i++)
            {
                _duelSnapshot.dueler.Add(in_duelSnapShot.dueler[i]);
            }
            
            if(null == _duelSnapshot.objects)
                _duelSnapshot.objects = new List<creatures.Object>();
            
            _duelSnapshot.objects.Clear();
            for(i = 0; i < in_duelSnapShot.objects.Count; i++)
            {
                _duelSnapshot.objects.Add(in_duelSnapShot.objects[i]);
            }
            
            _duelSnapshot.random_count = in_duelSnapShot.random_count;
            _duelSnapshot.skill_table_index = in_duelSnapShot.skill_table_index;
            _duelSnapshot.turn_count = in_duelSnapShot.turn_count;
            _duelSnapshot.sync_serial = in_duelSnapShot.sync_serial;
            
            if(null == _duelSnapshot.commands)
                _duelSnapshot.commands = new List<creatures.Command>();
            
            _duelSnapshot.commands.Clear();
            for(i = 0; i < in_duelSnapShot.commands.Count; i++)
            {
                _duelSnapshot.commands.Add(in_duelSnapShot.commands[i]);
            }

            // With fewer than two duelers the method stops after the copy. Team, player and enemy
            // info, dungeon state and enemy ladder data then keep their values from the previous
            // call.
            if(2 > _duelSnapshot.dueler.Count)    return;

            // For example, if the local user id equals dueler[0].user_id, the player is blue,
            // player info is dueler[0] and enemy info is dueler[1].
            if(GSingleton<StorageUser>.instance.userId == _duelSnapshot.dueler[0].user_id)
            {
                _isBlueTeam = true; 
            }
            else
            {
                _isBlueTeam = false;
            }

            if(true == _isBlueTeam)
            {   
                _duelPlayerInfo = _duelSnapshot.dueler[0];
                _duelEnemyInfo = _duelSnapshot.dueler[1];
                // This overwrites the current_team copied from the input with the side opposite
                // the player: a blue player sets RED and a red player sets BLUE.
                GSingleton<StorageArena>.instance.duelSnapshot.current_team = creatures.Response.DuelSnapshot.Team.RED;
            }
            else
            {
                _duelPlayerInfo = _duelSnapshot.dueler[1];
                _duelEnemyInfo = _duelSnapshot.dueler[0];
                GSingleton<StorageArena>.instance.duelSnapshot.current_team = creatures.Response.DuelSnapshot.Team.BLUE;
            }

            // The region comes from TableInitData.GetPvpDefaultRegionNo(1), not from the snapshot.
            // The area list is cleared so the duel's single area is its only entry.
            GSingleton<StorageDungeon>.instance.currentRegionNo = TableInitData.GetPvpDefaultRegionNo(1);
            GSingleton<StorageDungeon>.instance.currentDungeonNo = in_duelSnapShot.dungeon_data_id;

            GSingleton<StorageDungeon>.instance.currentAreaList.Clear();
            GSingleton<StorageDungeon>.instance.currentAreaList.Add(in_duelSnapShot.area_data_id);
            // Passes the stored copy rather than the input snapshot.
            GSingleton<StorageArena>.instance.SetEnemyData(GSingleton<StorageArena>.instance.duelSnapshot);
        }

        /// <summary>
        /// Returns null when the stored duelSnapshot property lacks two duelers. Otherwise it wraps
        /// the dueler opposite the player from the argument in LadderUserData, caches it in
        /// enemyLadderData and returns it. For a blue player that dueler is dueler[1].
        /// </summary>
        public LadderUserData SetEnemyData(creatures.Response.DuelSnapshot duelSnapShot)
        {    
            if(null == duelSnapshot)        return null;
            if(null == duelSnapshot.dueler)        return null;
            if(2 > duelSnapshot.dueler.Count)    return null;
            
            LadderUserData ladderData = null;
        
            if(true == _isBlueTeam)
            {   
                ladderData = new LadderUserData(duelSnapShot.dueler[1]); 
            }
            else
            {
                ladderData = new LadderUserData(duelSnapShot.dueler[0]);
            }
            
            _enemyLadderData = ladderData;
            
            return ladderData;
        }
    }
}
