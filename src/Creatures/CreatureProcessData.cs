/*
 * Snapshots every blue- and red-team creature in the current battle into CreatureSaveData records,
 * writes them and an optional friend creature to a per-account binary file under
 * Application.persistentDataPath, and reads that file back. InitializeCreatureSaveData or
 * UpdateCreatureSaveData fills the two lists from GameHandler.gameData, Save serialises those
 * lists, and Load appends decoded records to them and restores the friend creature into
 * StorageDungeon. Save and Load share one field layout, so any field that is added, removed or
 * reordered must change in both, in the same order. IsHaveFile and DeleteSaveFile build the same
 * path on each call instead of using the cached _saveFileName.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Creatures
{
	/// <summary>
	/// One creature's battle state as plain values. Because it is a struct, assignment copies it,
	/// but the two lists are references, so every copy shares them, and Dispose on any copy clears
	/// the lists that all copies see.
	/// </summary>
	public struct CreatureSaveData : System.IDisposable
	{
		public int						_creatureId;
		public int						_tableIndex;
		public int						_tileIndex;
		public int						_level;
		public int						_skillLevel;
		public float					_hp;
		public int						_skillEnergy;
		public int						_skillStackCount;
		public TeamEnum					_team;
		public CreatureType				_creatureType;
		public Formation				_formation;
		
		public List<AbilityState>		_abilityStateList;
		public List<BuffSkillSaveData>	_buffSkillSaveDataList;

		
		/// <summary>
		/// A struct constructor must assign every field. Tile -1 and level 1 are defaults until the
		/// caller overwrites them, and both lists are created here so the fill loops and Load can
		/// add to them at once.
		/// </summary>
		public CreatureSaveData(int creatureId, int tableIndex)
		{
			_creatureId = creatureId;
			_tableIndex = tableIndex;
			_tileIndex = -1;
			_level = 1;
			_skillLevel = 1;
			_hp = 0f;
			_skillEnergy = 0;
			_skillStackCount = 0;
			_team = TeamEnum.None;
			_creatureType = CreatureType.None;
			_formation = Formation.None;
			_abilityStateList = new List<AbilityState>();
			_buffSkillSaveDataList = new List<BuffSkillSaveData>();
		}

		/// <summary>
		/// After this call the list fields are null on this copy only; other copies still point at
		/// the now-empty lists.
		/// </summary>
		public void Dispose()
		{
			_abilityStateList.Clear();
			_abilityStateList = null;
			_buffSkillSaveDataList.Clear();
			_buffSkillSaveDataList = null;
		}
	}
	
	public class CreatureProcessData
	{
		public CreatureSaveData			_creatureSaveData;
		/// <summary>
		/// Blue-team records in gameData order. Save writes them first, and Load reads them back
		/// into this list.
		/// </summary>
		public List<CreatureSaveData>	_savePlayerDataList = new List<CreatureSaveData>();
		/// <summary>
		/// Red-team records, written after the player section and read back in the same place.
		/// </summary>
		public List<CreatureSaveData>	_saveEnemyDataList = new List<CreatureSaveData>();
		/// <summary>
		/// Stays empty until the first Save or Load builds the path. After that the cached path is
		/// reused, so the email read at that first call decides the file for the life of this
		/// instance.
		/// </summary>
		private string					_saveFileName = string.Empty;


		/// <summary>
		/// True if a save file exists for the current account. Load opens with FileMode.Open, which
		/// throws when the file is missing, so this is the check to make before loading.
		/// </summary>
		public static bool IsHaveFile()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(Application.persistentDataPath);
			sb.Append("/");
			sb.Append(GSingleton<AccountInfo>.instance.email);
			sb.Append("_creature.single");
			
			return File.Exists(sb.ToString());
		}
		
		/// <summary>
		/// Removes the current account's save file, and does nothing if none exists.
		/// </summary>
		public static void DeleteSaveFile()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(Application.persistentDataPath);
			sb.Append("/");
			sb.Append(GSingleton<AccountInfo>.instance.email);
			sb.Append("_creature.single");
			
			if (File.Exists(sb.ToString()))
				File.Delete(sb.ToString());
		}

		/// <summary>
		/// Empties both lists without disposing the records. Load appends rather than replaces, so
		/// calling this before Load keeps old records and loaded records from mixing.
		/// </summary>
		public void Destroy()
		{
			_savePlayerDataList.Clear();
			_saveEnemyDataList.Clear();
		}
		
		/// <summary>
		/// Rebuilds both lists from the live battle. Blue-team creatures become player records and
		/// red-team creatures become enemy records, each kept in list order. Earlier records are
		/// dropped first.
		/// </summary>
		public void InitializeCreatureSaveData()
		{
			CreatureActivation creature = null;
			CreatureSkill creatureSkill = null;
			CreatureAbility creatureAbility = null;
			
			_savePlayerDataList.Clear();
			_saveEnemyDataList.Clear();
			
			for (int i = 0; i < GameHandler.gameData.blueTeamCreatures.Count; i++)
			{
				creature = GameHandler.gameData.blueTeamCreatures[i];
				creatureSkill = creature.GetCreatureskill();
				CreatureSaveData saveData = new CreatureSaveData(creature.creatureId, creature.tableIndex);
				// Only the first tile index is kept, and Load restores one tile per creature.
				saveData._tileIndex = creature.tileIndexArray[0];
				saveData._level = creature.level;
				saveData._skillLevel = creature.skillLevel;
				saveData._hp = creature.hp;
				saveData._team = creature.teamSide;
				saveData._creatureType = creature.creatureType;
				saveData._formation = creature.formation;
				// Skill energy is truncated to an int, so 37.9 becomes 37.
				saveData._skillEnergy = (int)creatureSkill.skillEnergy;
				saveData._skillStackCount = creatureSkill.skillStackCount;
				
				creatureAbility = creature.GetCreatureAbility();
				saveData._abilityStateList.Clear();
				// Ability states are stored in abilityDataList order, one enum value per entry.
				for (int j = 0; j < creatureAbility.abilityDataList.Count; j++)
				{
					saveData._abilityStateList.Add(creatureAbility.abilityDataList[j]._abilityState);
				}
				
				saveData._buffSkillSaveDataList.Clear();
				// Only the skill id, skill level and remaining duration of each active buff are
				// kept.
				for (int j = 0; j < creatureSkill.buffSkills.Count; j++)
				{
					BuffSkillSaveData buffSkillSaveData = new BuffSkillSaveData();
					buffSkillSaveData._durationCount = creatureSkill.buffSkills[j].durationCount;
					buffSkillSaveData._skillId = creatureSkill.buffSkills[j].skillId;
					buffSkillSaveData._skillLevel = creatureSkill.buffSkills[j].skillLevel;
					
					saveData._buffSkillSaveDataList.Add(buffSkillSaveData);
				}
			
				_savePlayerDataList.Add(saveData);
			}
			
			// Same copy as the blue-team loop, but into the enemy list.
			for (int i = 0; i < GameHandler.gameData.redTeamCreatures.Count; i++)
			{
				creature = GameHandler.gameData.redTeamCreatures[i];
				creatureSkill = creature.GetCreatureskill();
				CreatureSaveData saveData = new CreatureSaveData(creature.creatureId, creature.tableIndex);
				saveData._tileIndex = creature.tileIndexArray[0];
				saveData._level = creature.level;
				saveData._skillLevel = creature.skillLevel;
				saveData._hp = creature.hp;
				saveData._team = creature.teamSide;
				saveData._creatureType = creature.creatureType;
				saveData._formation = creature.formation;
				saveData._skillEnergy = (int)creatureSkill.skillEnergy;
				saveData._skillStackCount = creatureSkill.skillStackCount;
				
				creatureAbility = creature.GetCreatureAbility();
				saveData._abilityStateList.Clear();
				for (int j = 0; j < creatureAbility.abilityDataList.Count; j++)
				{
					saveData._abilityStateList.Add(creatureAbility.abilityDataList[j]._abilityState);
				}
				
				saveData._buffSkillSaveDataList.Clear();
				for (int j = 0; j < creatureSkill.buffSkills.Count; j++)
				{
					BuffSkillSaveData buffSkillSaveData = new BuffSkillSaveData();
					buffSkillSaveData._durationCount = creatureSkill.buffSkills[j].durationCount;
					buffSkillSaveData._skillId = creatureSkill.buffSkills[j].skillId;
					buffSkillSaveData._skillLevel = creatureSkill.buffSkills[j].skillLevel;
					
					saveData._buffSkillSaveDataList.Add(buffSkillSaveData);
				}
				
				_saveEnemyDataList.Add(saveData);
			}
		}

		/// <summary>
		/// Does the same full rebuild as InitializeCreatureSaveData. It discards the previous lists
		/// rather than patching the existing records.
		/// </summary>
		public void UpdateCreatureSaveData()
		{
			CreatureActivation creature = null;
			CreatureSkill creatureSkill = null;
			CreatureAbility creatureAbility = null;
			
			_savePlayerDataList.Clear();
			_saveEnemyDataList.Clear();
			
			for (int i = 0; i < GameHandler.gameData.blueTeamCreatures.Count; i++)
			{
				creature = GameHandler.gameData.blueTeamCreatures[i];
				creatureSkill = creature.GetCreatureskill();
				CreatureSaveData saveData = new CreatureSaveData(creature.creatureId, creature.tableIndex);
				saveData._tileIndex = creature.tileIndexArray[0];
				saveData._level = creature.level;
				saveData._skillLevel = creature.skillLevel;
				saveData._hp = creature.hp;
				saveData._team = creature.teamSide;
				saveData._creatureType = creature.creatureType;
				saveData._formation = creature.formation;
				saveData._skillEnergy = (int)creatureSkill.skillEnergy;
				saveData._skillStackCount = creatureSkill.skillStackCount;
				
				creatureAbility = creature.GetCreatureAbility();
				saveData._abilityStateList.Clear();
				for (int j = 0; j < creatureAbility.abilityDataList.Count; j++)
				{
					saveData._abilityStateList.Add(creatureAbility.abilityDataList[j]._abilityState);
				}
				
				saveData._buffSkillSaveDataList.Clear();
				for (int j = 0; j < creatureSkill.buffSkills.Count; j++)
				{
					BuffSkillSaveData buffSkillSaveData = new BuffSkillSaveData();
					buffSkillSaveData._durationCount = creatureSkill.buffSkills[j].durationCount;
					buffSkillSaveData._skillId = creatureSkill.buffSkills[j].skillId;
					buffSkillSaveData._skillLevel = creatureSkill.buffSkills[j].skillLevel;
					
					saveData._buffSkillSaveDataList.Add(buffSkillSaveData);
				}
			
				_savePlayerDataList.Add(saveData);
			}
			
			for (int i = 0; i < GameHandler.gameData.redTeamCreatures.Count; i++)
			{
				creature = GameHandler.gameData.redTeamCreatures[i];
				creatureSkill = creature.GetCreatureskill();
				CreatureSaveData saveData = new CreatureSaveData(creature.creatureId, creature.tableIndex);
				saveData._tileIndex = creature.tileIndexArray[0];
				saveData._level = creature.level;
				saveData._skillLevel = creature.skillLevel;
				saveData._hp = creature.hp;
				saveData._team = creature.teamSide;
				saveData._creatureType = creature.creatureType;
				saveData._formation = creature.formation;
				saveData._skillEnergy = (int)creatureSkill.skillEnergy;
				saveData._skillStackCount = creatureSkill.skillStackCount;
				
				creatureAbility = creature.GetCreatureAbility();
				saveData._abilityStateList.Clear();
				for (int j = 0; j < creatureAbility.abilityDataList.Count; j++)
				{
					saveData._abilityStateList.Add(creatureAbility.abilityDataList[j]._abilityState);
				}
				
				saveData._buffSkillSaveDataList.Clear();
				for (int j = 0; j < creatureSkill.buffSkills.Count; j++)
				{
					BuffSkillSaveData buffSkillSaveData = new BuffSkillSaveData();
					buffSkillSaveData._durationCount = creatureSkill.buffSkills[j].durationCount;
					buffSkillSaveData._skillId = creatureSkill.buffSkills[j].skillId;
					buffSkillSaveData._skillLevel = creatureSkill.buffSkills[j].skillLevel;
					
					saveData._buffSkillSaveDataList.Add(buffSkillSaveData);
				}
				
				_saveEnemyDataList.Add(saveData);
			}
		}

		/// <summary>
		/// Writes with BinaryWriter, which stores each Int32 as four little-endian bytes. The order
		/// is the player count and records, then the enemy count and records, then the friend
		/// block. FileMode.Create replaces any existing file.
		/// </summary>
		public void Save()
		{
			if (_saveFileName.Equals(string.Empty))
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(Application.persistentDataPath);
				sb.Append("/");
				sb.Append(GSingleton<AccountInfo>.instance.email);
				sb.Append("_creature.single");
				_saveFileName = sb.ToString();
			}

			FileStream fs = new FileStream(_saveFileName, FileMode.Create, FileAccess.Write);
			
			BinaryWriter bw = new BinaryWriter(fs);
			
			// Each creature takes eleven Int32 values (id, table index, level, skill level, tile,
			// hp, team, type, formation, energy, stack count), then a buff count with three Int32
			// per buff, then an ability count with one Int32 per state. A creature with 2 buffs
			// and 3 abilities takes 11 + 1 + 6 + 1 + 3 = 22 ints, or 88 bytes.
			bw.Write(_savePlayerDataList.Count);
			
			for (int i = 0; i < _savePlayerDataList.Count; i++)
			{
				CreatureSaveData saveData = _savePlayerDataList[i];
				
				bw.Write(saveData._creatureId);
				bw.Write(saveData._tableIndex);
				bw.Write(saveData._level);
				bw.Write(saveData._skillLevel);
				bw.Write(saveData._tileIndex);
				// HP is stored as an int, so a fractional value is truncated on write.
				bw.Write((int)saveData._hp);
				bw.Write((int)saveData._team);
				bw.Write((int)saveData._creatureType);
				bw.Write((int)saveData._formation);
				
				bw.Write(saveData._skillEnergy);
				bw.Write(saveData._skillStackCount);
				
				bw.Write(saveData._buffSkillSaveDataList.Count);
				for (int j = 0; j < saveData._buffSkillSaveDataList.Count; j++)
				{
					bw.Write(saveData._buffSkillSaveDataList[j]._skillId);
					bw.Write(saveData._buffSkillSaveDataList[j]._skillLevel);
					bw.Write(saveData._buffSkillSaveDataList[j]._durationCount);
				}
				
				bw.Write(saveData._abilityStateList.Count);
				for (int j = 0; j < saveData._abilityStateList.Count; j++)
				{
					int abilityState = (int)saveData._abilityStateList[j];
					bw.Write(abilityState);
				}
			}
			
			// Enemy records follow in exactly the same layout as the player records.
			bw.Write(_saveEnemyDataList.Count);
			for (int i = 0; i < _saveEnemyDataList.Count; i++)
			{
				CreatureSaveData enemySaveData = _saveEnemyDataList[i];
				
				bw.Write(enemySaveData._creatureId);
				bw.Write(enemySaveData._tableIndex);
				bw.Write(enemySaveData._level);
				bw.Write(enemySaveData._skillLevel);
				bw.Write(enemySaveData._tileIndex);
				bw.Write((int)enemySaveData._hp);
				bw.Write((int)enemySaveData._team);
				bw.Write((int)enemySaveData._creatureType);
				bw.Write((int)enemySaveData._formation);
				
				bw.Write(enemySaveData._skillEnergy);
				bw.Write(enemySaveData._skillStackCount);
				bw.Write(enemySaveData._buffSkillSaveDataList.Count);
				for (int j = 0; j < enemySaveData._buffSkillSaveDataList.Count; j++)
				{
					bw.Write(enemySaveData._buffSkillSaveDataList[j]._skillId);
					bw.Write(enemySaveData._buffSkillSaveDataList[j]._skillLevel);
					bw.Write(enemySaveData._buffSkillSaveDataList[j]._durationCount);
				}
				
				bw.Write(enemySaveData._abilityStateList.Count);
				for (int j = 0; j < enemySaveData._abilityStateList.Count; j++)
				{
					int abilityState = (int)enemySaveData._abilityStateList[j];
					bw.Write(abilityState);
				}
			}

			// The flag is 0 when the friend has already joined combat or no friend creature
			// exists. Otherwise it is 1, followed by the id, table index, level and skill level as
			// Int32 and the experience as Int64, which makes 28 bytes including the flag.
			if (GameHandler.gameData.isFriendJoinCombat || null == GSingleton<StorageDungeon>.instance.friendCreature)
			{
				bw.Write(0);
			}
			else
			{
				bw.Write(1);
				
				int creatureIndex = GSingleton<StorageDungeon>.instance.friendCreature.creatureId;
				bw.Write(creatureIndex);
				
				int tableIndex = GSingleton<StorageDungeon>.instance.friendCreature.tableIndex;
				bw.Write(tableIndex);
				
				int level = GSingleton<StorageDungeon>.instance.friendCreature.level;
				bw.Write(level);

				int skilllevel = GSingleton<StorageDungeon>.instance.friendCreature.skillLevel;
				bw.Write(skilllevel);
				
				long curLevelExp = GSingleton<StorageDungeon>.instance.friendCreature.curLevelExp;
				bw.Write(curLevelExp);
			}
			
			// Closing the stream commits the written bytes to the file.
			fs.Close();
			fs = null;
		}

		/// <summary>
		/// Reads the layout written by Save in the same order and appends the records to the two
		/// lists without clearing them. A shorter file makes the reads throw EndOfStreamException,
		/// and a file with a different layout shifts every later field.
		/// </summary>
		public void Load()
		{
			if (_saveFileName.Equals(string.Empty))
			{
                StringBuilder sb = new StringBuilder();
                sb.Append(Application.persistentDataPath);
                sb.Append("/");
                sb.Append(GSingleton<AccountInfo>.instance.email);
                sb.Append("_creature.single");
                _saveFileName = sb.ToString();
			}

			FileStream fs = new FileStream(_saveFileName, FileMode.Open, FileAccess.Read);
			
			BinaryReader br = new BinaryReader(fs);
			
			// For each record, the id and table index are read first because the constructor needs
			// them, and the remaining fields follow in write order.
			int saveCount = br.ReadInt32();
			
			for (int j = 0; j < saveCount; j++)
			{
				int creatureId = br.ReadInt32();
				int tableIndex = br.ReadInt32();
				
				CreatureSaveData saveData = new CreatureSaveData(creatureId, tableIndex);
				
				saveData._level = br.ReadInt32();
				saveData._skillLevel = br.ReadInt32();
				saveData._tileIndex = br.ReadInt32();
				// HP comes back as a whole number and is widened to float.
				saveData._hp = br.ReadInt32();
				
				// Casting an Int32 to an enum keeps whatever number was stored, even one that has
				// no named member.
				saveData._team = (TeamEnum)br.ReadInt32();
				saveData._creatureType = (CreatureType)br.ReadInt32();
				saveData._formation = (Formation)br.ReadInt32();
				
				saveData._skillEnergy = br.ReadInt32();
				saveData._skillStackCount = br.ReadInt32();
				int buffSkillCount = br.ReadInt32();
				for (int i = 0; i < buffSkillCount; i++)
				{
					BuffSkillSaveData buffSkillSaveData = new BuffSkillSaveData();
					buffSkillSaveData._skillId = br.ReadInt32();
					buffSkillSaveData._skillLevel = br.ReadInt32();
					buffSkillSaveData._durationCount = br.ReadInt32();
					saveData._buffSkillSaveDataList.Add(buffSkillSaveData);
				}
				
				int abilityStateCount = br.ReadInt32();
				for (int i = 0; i < abilityStateCount; i++)
				{
					int abilityState = br.ReadInt32();
					saveData._abilityStateList.Add((AbilityState)abilityState);
				}
				
				_savePlayerDataList.Add(saveData);
			}
			

			// The enemy section is decoded with the same steps as the player section.
			int saveEnemyCount = br.ReadInt32();
			for (int j = 0; j < saveEnemyCount; j++)
			{
				int creatureId = br.ReadInt32();
				int tableIndex = br.ReadInt32();
				
				CreatureSaveData saveData = new CreatureSaveData(creatureId, tableIndex);
				
				saveData._level = br.ReadInt32();
				saveData._skillLevel = br.ReadInt32();
				saveData._tileIndex = br.ReadInt32();
				saveData._hp = br.ReadInt32();
				
				saveData._team = (TeamEnum)br.ReadInt32();
				saveData._creatureType = (CreatureType)br.ReadInt32();
				saveData._formation = (Formation)br.ReadInt32();
				
				saveData._skillEnergy = br.ReadInt32();
				saveData._skillStackCount = br.ReadInt32();
				int buffSkillCount = br.ReadInt32();
				for (int i = 0; i < buffSkillCount; i++)
				{
					BuffSkillSaveData buffSkillSaveData = new BuffSkillSaveData();
					buffSkillSaveData._skillId = br.ReadInt32();
					buffSkillSaveData._skillLevel = br.ReadInt32();
					buffSkillSaveData._durationCount = br.ReadInt32();
					saveData._buffSkillSaveDataList.Add(buffSkillSaveData);
				}
				
				int abilityStateCount = br.ReadInt32();
				for (int i = 0; i < abilityStateCount; i++)
				{
					AbilityState ab = (AbilityState)br.ReadInt32();
					saveData._abilityStateList.Add(ab);
				}
				
				_saveEnemyDataList.Add(saveData);
			}
			
			// This is the friend flag written by Save. Only a value of 1 means a friend block
			// follows; any other value leaves friendCreature as it is.
			int isFirstSkill = br.ReadInt32();
			
			if (1 == isFirstSkill)
			{
				// If no friend creature exists, one is created so the stored fields have somewhere
				// to go; an existing one is overwritten in place.
				if (null == GSingleton<StorageDungeon>.instance.friendCreature)
					GSingleton<StorageDungeon>.instance.friendCreature = new CreatureData();
				
				int creatureIndex = br.ReadInt32();
				GSingleton<StorageDungeon>.instance.friendCreature.creatureId = creatureIndex;
				
				int tableIndex = br.ReadInt32();
				GSingleton<StorageDungeon>.instance.friendCreature.tableIndex = tableIndex;
				
				int level = br.ReadInt32();
				GSingleton<StorageDungeon>.instance.friendCreature.level = level;
				
				int skilllevel = br.ReadInt32();
				GSingleton<StorageDungeon>.instance.friendCreature.skillLevel = skilllevel;

				// Experience was written as a long, so it is read with ReadInt64 to keep the
				// position aligned with Save.
				long curLevelExp = br.ReadInt64();
				GSingleton<StorageDungeon>.instance.friendCreature.curLevelExp = curLevelExp;
			}
			
			// Closing the reader also closes the underlying stream, and a second Close on a
			// FileStream has no further effect.
			br.Close();
			fs.Close();
		}
	}
}
