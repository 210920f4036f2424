/*
 * Keeps an ordered list of FieldSkill slots and a cursor, _orderIndex, that selects the slot
 * acting this turn. Every show, set, get, use and id call is forwarded to the slot at the cursor,
 * and UpdateFieldSkill advances it with wrap-around. Lists come from a single-mode random draw, a
 * PvP id list, a copy of another set, or a binary save. Slots are rebuilt from ids alone, so
 * copied or loaded slots hold no chosen tiles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Creatures;

namespace Creatures
{
	public class FieldSkillSet : IDisposable
	{
		#region PrivateVariables
		private int _orderIndex;
		private List<FieldSkill> _fieldSkillList = new List<FieldSkill>();
		#endregion
		
		public FieldSkillSet()
		{
		}

		public FieldSkillSet(List<FieldSkill> otherFieldSkillList)
		{
			for (int i = 0; i < otherFieldSkillList.Count; ++i) 
			{
				// Only the id is copied, so the new slot re-reads the tables and keeps no random
				// tiles; the cursor starts at 0.
				FieldSkill fieldSkill = new FieldSkill (otherFieldSkillList [i].skillId);
				_fieldSkillList.Add (fieldSkill);
			}
		}

		public FieldSkillSet(List<int> skillList)
		{
			InitFieldSkillForPvP(skillList);
		}

		public FieldSkillSet(int fieldSkllSetId)
		{
			InitFieldSkillForSingle (fieldSkllSetId);
		}

		#region public Properties
		public List<FieldSkill> fieldSkillList{get{return _fieldSkillList;}}
		public int orderIndex{get{return _orderIndex;}}
		#endregion

		public void SaveFieldSkill(BinaryWriter binWriter)
		{
			// Layout is count, ids, cursor as Int32 values. For example, slots 5, -1, 7 with
			// cursor 1 write 3, 5, -1, 7, 1.
			binWriter.Write(_fieldSkillList.Count);
			if (_fieldSkillList.Count == 0)
				return;

			for (int i = 0; i < _fieldSkillList.Count; ++i) 
			{
				binWriter.Write (_fieldSkillList[i].skillId);
			}
			binWriter.Write (_orderIndex);
		}


		public void LoadFieldskill(BinaryReader binReader)
		{
			_fieldSkillList.Clear ();

			int fieldSkillSize = binReader.ReadInt32 ();
			// A count of 0 returns before the cursor is read, matching SaveFieldSkill, and leaves
			// _orderIndex at its previous value.
			if (fieldSkillSize == 0)
				return;

			for (int i = 0; i < fieldSkillSize; ++i) 
			{
				int skillID = binReader.ReadInt32 ();
				FieldSkill fieldSkill = new FieldSkill (skillID);
				_fieldSkillList.Add (fieldSkill);
			}
			_orderIndex = binReader.ReadInt32 ();
		}

		private void InitFieldSkillForSingle(int fieldSkllSetId)
		{
			// targetTileId holds a skill number drawn from skillNoList; -1 leaves the slot empty.
			int targetTileId = -1;
            int noSkillID = -1;
            int skillRatio = -1;
            int applyLastSkillCount = 0;

			List<int> skillNoList = TableBattleFieldList.GetFieldSkillNoList (fieldSkllSetId);
			int fieldSkillMaxSize = TableInitData.GetFieldSkillListCount (1); // SubMode.Single

			for (int index = 0; index < fieldSkillMaxSize; ++index) 
			{
                // The drawn position links a skill number to its ratio in the same table row, so
                // both lookups use skillNoTableOrder.
                int skillNoTableOrder = Util.GetRandomValue(0, skillNoList.Count);
                targetTileId = skillNoList[skillNoTableOrder];
                skillRatio = TableBattleFieldList.GetFieldSkillRatioByOrder(fieldSkllSetId, skillNoTableOrder);

                applyLastSkillCount = 0;
                if (Util.IsProbabilityOK(skillRatio))
                {
                    // On success, the two previous slots are checked; if both already hold this
                    // skill, another is drawn, so no skill appears three times in a row. When
                    // the table holds no other skill, the slot is left empty instead.
                    int lastIndex = index - 2;
                    if (lastIndex >= 0)
                    {
                        for (int i = lastIndex; i < index; ++i)
                        {
                            if (targetTileId == _fieldSkillList[i].skillId)
                            {
                                applyLastSkillCount++;
                            }
                        }
                        if (applyLastSkillCount == 2)
                        {
                            noSkillID = targetTileId;
                            if (skillNoList.Exists(id => id != noSkillID))
                            {
                                do
                                {
                                    skillNoTableOrder = Util.GetRandomValue(0, skillNoList.Count);
                                    targetTileId = skillNoList[skillNoTableOrder];
                                } while (targetTileId == noSkillID);
                            }
                            else targetTileId = -1;
                        }
                    }
                    
                }
                else
                {
                    // A failed roll leaves the slot empty unless both previous slots are already
                    // empty; in that case the drawn skill is kept, so no three empty slots occur
                    // in a row. Example: slots 0 and 1 hold -1 and slot 2 fails its roll, so slot
                    // 2 keeps the drawn skill. The first two slots are always empty on a failed
                    // roll.
                    int lastIndex = index - 2;
                    if (lastIndex >= 0)
                    {
                        for (int i = lastIndex; i < index; ++i)
                        {
                            if (_fieldSkillList[i].skillId == -1)
                            {
                                applyLastSkillCount++;
                            }
                        }
                        if (applyLastSkillCount != 2) targetTileId = -1;
                    }
                    else targetTileId = -1;

                }
				
				FieldSkill fieldSkill = new FieldSkill(targetTileId);
				_fieldSkillList.Add (fieldSkill);
			}
		}

		private void InitFieldSkillForPvP(List<int> skillList)
		{
			foreach (int skillId in skillList) 
			{
				FieldSkill fieldSkill = new FieldSkill (skillId);
				_fieldSkillList.Add (fieldSkill);
			}
		}

		public void Dispose()
		{
			for (int i = 0; i < _fieldSkillList.Count; ++i) 
			{
				// Each slot's Dispose nulls its tile list, and the set's own list is nulled after,
				// so the set cannot be used after Dispose.
				_fieldSkillList [i].Dispose ();
			}

			_fieldSkillList.Clear ();
			_fieldSkillList = null;
		}

		public void SetFieldSkillOrderIndex(int orderIndex)
		{
			_orderIndex = orderIndex;
		}
        
		public void UpdateFieldSkill()
		{
			// Example: with 3 slots the cursor runs 0, 1, 2, 0; with an empty list it resets to 0.
			_orderIndex++;
			if (_orderIndex >= _fieldSkillList.Count)
				_orderIndex = 0;
		}

		public bool ShowFieldSkillRange()
		{
			// Every forwarding method here indexes the list at the cursor, so the list must be
			// non-empty and the cursor in range, or the indexer throws.
			return _fieldSkillList[_orderIndex].ShowFieldSkillRange();
		}

		public void SetFieldSkillRangePvPReconnect(List<int> fieldSkillRanges)
		{
			_fieldSkillList[_orderIndex].SetFieldSkillRange (fieldSkillRanges);
		}

		public List<int> GetFieldSkillRanges()
		{
			return _fieldSkillList[_orderIndex].GetFieldSkillRange ();
		}

		public float UseFieldSkillSet(bool isChainSkill)
		{
			return _fieldSkillList[_orderIndex].RunFieldSkill(isChainSkill);
		}

		public int GetCastableSkillId()
		{
			// Returns -1 when the current slot is empty.
			return _fieldSkillList[_orderIndex].skillId;
		}
	}
}
