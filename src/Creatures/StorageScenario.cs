/*
 * Tracks tutorial and scenario progress for the current account and keeps part of it in
 * per-account files under the persistent data path, named from the account email. The constructor
 * sizes the tutorial flags to 27 entries and then loads the tutorial flag file and the scenario
 * dialog file. Completing a tutorial either sets its flag locally and writes the flag file, or
 * sends a server request whose callback sets the flag, records tutorials that carry a reward and
 * applies the returned rewards. CompleteTutorial and that callback share the pending tutorial
 * number, so it is set before the send and reset to None afterwards. Dialog names are saved as a
 * count followed by that many strings, the same layout the loader reads back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;
using creatures;

namespace Creatures
{
	public class StorageScenario : GSingleton<StorageScenario> {

		/// <summary>
		/// Indexed by the integer value of TutorialNo, so every tutorial number used here must be
		/// below the 27 slots the constructor allocates.
		/// </summary>
		private bool[] _completedTutorial = null;
		public bool[] completedTutorial
		{
			get
			{
				return _completedTutorial;
			}
			set
			{
				_completedTutorial = value;
			}
		}
		
		/// <summary>
		/// Held in memory only; the save and load methods write dialog names, not these scenario
		/// numbers.
		/// </summary>
		private List<ScenarioNo> _completedScenario = new List<ScenarioNo>();
		private List<string> _completeScenarioDialogs = new List<string>();
		
		/// <summary>
		/// Holds one value, so the callback credits whichever tutorial was last passed to
		/// CompleteTutorial.
		/// </summary>
		private TutorialNo _completeTutorialNo = TutorialNo.None;
		
		public StorageScenario()
		{
			_completedTutorial = new bool[27];
			for (int i = 0; i < _completedTutorial.Length; ++i)
			{
				_completedTutorial[i] = false;
			}
			
			// Both loaders build their path from the account email as it stands now; with no email
			// set, LoadTutorialInfo returns false and every flag stays false.
			LoadTutorialInfo();
			LoadScenarioProcess();
		}
		
		#region public
		public bool IsCompletedTutorial(TutorialNo tutorNo)
		{
			if ( _completedTutorial[(int)tutorNo] )
				return true;
			return false;
		}
		
		public bool IsCompletedScenario(ScenarioNo no)
		{
			return _completedScenario.Contains(no);
		}
		
		public void SetTutorialCompleteState(TutorialNo tutorNo, bool isComplete)
		{
			_completedTutorial[(int)tutorNo] = isComplete;
		}
		
		public void CompleteTutorial(TutorialNo tutorNo)
		{
			_completeTutorialNo = tutorNo;
			
			// These event calls run on every completion, before the branch below decides whether
			// anything is stored.
			MonoSingleton<ServiceModuleForDranoNex>.instance.SendTutorialEvent(tutorNo);
			IGAWorks.AdBrix_FTUE(tutorNo.ToString());
			ServiceModule.FBCompleteTutorial(tutorNo);
			
			// CombatBigboss never goes to the server: its flag is set at once and persisted
			// through WriteTutorialInfo.
			if (tutorNo == TutorialNo.CombatBigboss)
			{
				_completedTutorial[(int)tutorNo] = true;
				WriteTutorialInfo();
			}
			else if (false == GSingleton<StorageScenario>.instance.IsCompletedTutorial(tutorNo))
			{
				// Reached only for tutorials not yet completed; the flag is set in the response,
				// not here.
				Request req = new Request();
				req.serial = 1;
				req.tutorial_index = (int)tutorNo;
				NetSingleton<GameNetHandler_Clone>.instance.Send(C2S_Command.CLEAR_TUTORIAL, req, ResponseCompleteTutorial);
			}
		}

		private void ResponseCompleteTutorial(Response msg)
		{
			_completedTutorial[(int)_completeTutorialNo] = true;
			
			//보상이 있는 튜토리얼을 클리어하면 스토리지에 저장한다. 새로고침 후 보상을 획득하지 않고 다시 튜토리얼 클리어를 할 수 없기 때문
			if (TableTutorialReward.GetRewardTypeByOrder((int)_completeTutorialNo) != (int)ItemType.None)
				GSingleton<DirectionFlags>.instance.AddTutorial((int)_completeTutorialNo);
			
			// Gold and gem rewards add their value to the user's totals; creature rewards first
			// log two retention events, one for rarity and one for creature data id.
			for (int i = 0; i < msg.rewards.Count; ++i)
			{
				if (msg.rewards[i].type == (int)ItemType.Gold)
				{
					GSingleton<StorageUser>.instance.gold += msg.rewards[i].value;
				}
				else if (msg.rewards[i].type == (int)ItemType.Gem)
				{
					GSingleton<StorageUser>.instance.gem += msg.rewards[i].value;
				}
				else if (msg.rewards[i].type == (int)ItemType.Creature)
				{
					StringBuilder cr = new StringBuilder("Grade_Del_");
					int gradeNo = TableCreature.GetRarity(msg.rewards[i].creature.creature_data_id);
					IGAWorks.AdBrix_RetentionCombine("Grade_Del_", gradeNo.ToString());
					IGAWorks.AdBrix_RetentionCombine("Creature_Del_", msg.rewards[i].creature.creature_data_id.ToString());
					// Only this one creature data id is added to the inventory and sort list;
					// other creature rewards get only the two events.
					if (msg.rewards[i].creature.creature_data_id == 110014030)
					{
						CreatureData creature = new CreatureData(msg.rewards[i].creature.creature_id,
																 msg.rewards[i].creature.creature_data_id,
																 msg.rewards[i].creature.level,
																 msg.rewards[i].creature.skill_level,
																 msg.rewards[i].creature.exp,
																 0,
																 0);
						GSingleton<StorageUser>.instance.invenCreatures.Add(creature.creatureId, creature);
	                    GSingleton<StorageUser>.instance.creatureSort.Add(creature);		
					}
					
				}
			}
			
			// Reset so a later response cannot credit the same tutorial again.
			_completeTutorialNo = TutorialNo.None;
		}
		
		public void CompleteScenario(ScenarioNo no)
		{
			if (_completedScenario.Contains(no) == false)
			{
				_completedScenario.Add(no);
			}
		}
		
		/// <summary>
		/// Returns false when the email is null or empty, or the file is empty. OpenOrCreate makes
		/// a missing file empty, so it ends at the length check. Only slot 1 is read back, matching
		/// what WriteTutorialInfo writes.
		/// </summary>
		public bool LoadTutorialInfo()
		{
			if (GSingleton<AccountInfo>.instance.email == null || GSingleton<AccountInfo>.instance.email.Equals(string.Empty))
				return false;
			
			
			if (GSingleton<AccountInfo>.instance.email.Equals(string.Empty))
                return false;
			
			StringBuilder path = new StringBuilder();
			path.Append(Application.persistentDataPath);
			path.Append("/");
			path.Append(GSingleton<AccountInfo>.instance.email);
			path.Append("_tutorFlag.save");
            FileStream file = new FileStream(path.ToString(), FileMode.OpenOrCreate, FileAccess.Read);
			
			if (file == null)
				return false;
			
			if (0 >= file.Length)
			{
				file.Close();
				return false;
			}
				
			
			BinaryReader reader = new BinaryReader(file);
			_completedTutorial[1] = reader.ReadBoolean();
			reader.Close();
			file.Close();

			return true;
		}
		
		public bool WriteTutorialInfo()
		{
			if (string.IsNullOrEmpty(GSingleton<AccountInfo>.instance.email))
				return false;
			string path = Application.persistentDataPath + "/" + GSingleton<AccountInfo>.instance.email + "_tutorFlag.save";
			// FileMode.Create truncates, so the file holds exactly the single boolean from slot 1.
			FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write);
			
			if (file == null)
			{
				file.Close();
				return false;
			}
			
			BinaryWriter writer = new BinaryWriter (file);
			writer.Write(_completedTutorial[1]);
			writer.Close();
			file.Close();
			
			return true;
		}
	#endregion

		#region Initialize, Delete TutorialInfo

		/// <summary>
		/// Resets the flags and the scenario numbers but leaves the dialog name list untouched.
		/// </summary>
		public void ClearCompleteList()
		{
			if (_completedTutorial == null)
				return;
			
			for (int i = 0; i < _completedTutorial.Length; ++i)
			{
				_completedTutorial[i] = false;
			}
			
			_completedScenario.Clear();
		}
		
		/// <summary>
		/// Clears the singleton's in-memory state, then deletes only the flag file for the current
		/// email; the scenario file stays.
		/// </summary>
		public static void DeleteTutorialInfo()
		{
			GSingleton<StorageScenario>.instance.ClearCompleteList();
			string path = Application.persistentDataPath + "/" + GSingleton<AccountInfo>.instance.email + "_tutorFlag.save";
			if (File.Exists(path))
			{
				File.Delete(path);
			}
		}

		#endregion

		/// <summary>
		/// Checks the saved dialog name list, not the ScenarioNo list used by IsCompletedScenario.
		/// </summary>
		public bool IsCompleteScenario(string dialogName)
		{
			if(_completeScenarioDialogs.Contains(dialogName)) return true;
			
			return false;
		}
		
		/// <summary>
		/// Returns true only when the name is new; nothing is written until SaveScenarioProcess
		/// runs.
		/// </summary>
		public bool AddScenarioProcess(string dialogName)
		{
			if(_completeScenarioDialogs.Contains(dialogName) == false)
			{
				_completeScenarioDialogs.Add(dialogName);
				return true;
			}
			
			return false;
		}
		
		public void SaveScenarioProcess()
		{
			StringBuilder path = new StringBuilder();
			path.Append(Application.persistentDataPath);
			path.Append("/");
			path.Append(GSingleton<AccountInfo>.instance.email);
			path.Append("_scenario.save");
			Util.DebugUI(path.ToString());
            FileStream file = new FileStream(path.ToString(), FileMode.OpenOrCreate, FileAccess.Write);
			
			BinaryWriter writer = new BinaryWriter (file);
			
			// Layout is an Int32 count, then each name as a length-prefixed string; two names give
			// a count of 2 followed by two strings.
			writer.Write(_completeScenarioDialogs.Count);
			Util.DebugUI("_completeScenarioDialogs.Count = " + _completeScenarioDialogs.Count);
			for(int i=0; i < _completeScenarioDialogs.Count; ++i)
			{
				Util.DebugUI("_completeScenarioDialogs[i] = " + _completeScenarioDialogs[i]);
				writer.Write(_completeScenarioDialogs[i]);
			} 
			file.Close();
			file = null;
		}
		
		public void LoadScenarioProcess()
		{
			StringBuilder path = new StringBuilder();
			path.Append(Application.persistentDataPath);
			path.Append("/");
			path.Append(GSingleton<AccountInfo>.instance.email);
			path.Append("_scenario.save");
			
			// A missing file leaves the list as it is.
			if(File.Exists(path.ToString()) == false) return;
			Util.DebugUI(path.ToString());
            FileStream file = new FileStream(path.ToString(), FileMode.Open, FileAccess.Read);
			if (file == null)
			{
				return;
			}
				
			
			BinaryReader reader = new BinaryReader(file);
		
			var scenarioCompleteCount = reader.ReadInt32();
			Util.DebugUI("scenarioCompleteCount = " + scenarioCompleteCount);
			if(scenarioCompleteCount == 0)
			{
				file.Close();
				file = null;
				return;
			}
			
			// Names are appended without a repeat check, so loading onto a non-empty list can
			// repeat entries.
			for( var i = 0; i < scenarioCompleteCount; i++)
			{
				String dialogName = reader.ReadString();
	Util.DebugUI("dialogName = " + dialogName);			
				_completeScenarioDialogs.Add(dialogName);
			}
				
			file.Close();
			file = null;
		}
	}
	
}
