/*
 * Wraps one field skill slot. The constructor reads its run count and fixed tile from
 * TableCreatureSkill, ShowFieldSkillRange picks and displays the tiles it will hit, and
 * RunFieldSkill fires it on those tiles. A run count of 0 aims at the single tile _tileId, while a
 * positive count fills _randomTileIndexes from the dungeon's random tile list. In that case Show,
 * or SetFieldSkillRange on reconnect, has to come before Run, because Run reuses whatever the list
 * holds. Skill id -1 marks an empty slot that shows and runs nothing.
 */
using System;
using System.Collections.Generic;
using Creatures;

namespace Creatures
{
	public class FieldSkill : IDisposable
	{
		#region PrivateValiables    
		private int _skillId = -1;
		private int _skillRunCount = -1;
		private int _tileId = -1;
		private List<int> _randomTileIndexes = new List<int>();
		#endregion

		public FieldSkill(int skillId)
		{
			_skillId = skillId;
			if (_skillId == -1)
				return;

			_skillRunCount = TableCreatureSkill.GetSkillRunCount(skillId);
			// When the active point is 16, _tileId stays -1 here and ShowFieldSkillRange draws a
			// random tile on each show; any other value is used directly as the tile.
			if (false == (TableCreatureSkill.GetSkillActivePoint(_skillId) == 16)) {
				_tileId = TableCreatureSkill.GetSkillActivePoint (_skillId);
			}
		}

		#region public Properties
		public int skillId{get{return _skillId;}}
		public List<int> randomTileIndexes{get{return _randomTileIndexes;}}
		#endregion

		public void Dispose()
		{
			_randomTileIndexes.Clear ();
			// After Dispose the list is null, so any later Show, Set or Run call on this instance
			// throws.
			_randomTileIndexes = null;
		}

		public bool ShowFieldSkillRange()
		{
			_randomTileIndexes.Clear ();

			if (_skillId == -1) 
			{
				Util.DebugInGame("ShowFieldSkillRange() : _skillId = -1");
				return false;
			}

			bool isDamageTarget = false;
			if (_skillRunCount == 0) 
			{
				Util.DebugInGame("ShowFieldSkillRange() : 0 == _skillRunCount");
				if (TableCreatureSkill.GetSkillActivePoint(_skillId) == 16) 
				{
					_tileId = Util.GetRandomInGame (0, 16);
				}
				List<int> tileIds = SkillHandler.FindSkillRangeTileIndexes (null, _tileId, _skillId);
                // The result is true when the range holds any tile, even one with no creature on
                // it; the random-tile branch below leaves it false.
                if (tileIds.Count > 0) isDamageTarget = true;
				List<CreatureActivation> targetCAs = SkillHandler.FindSkillTargets (null, tileIds, _skillId);

				GameHandler.direction.ShowFieldSkillRange (_tileId, tileIds, targetCAs);
			} 
			else 
			{
				Util.DebugInGame("ShowFieldSkillRange() : GetRandomTileList()");
				GameHandler.dungon.GetRandomTileList (_skillRunCount, _randomTileIndexes, false);
				List<CreatureActivation> targetCAs = SkillHandler.FindSkillTargets (null, _randomTileIndexes, _skillId);
				GameHandler.direction.ShowFieldSkillRange (_tileId, _randomTileIndexes, targetCAs);
			}

			return isDamageTarget;
		}

		public void SetFieldSkillRange(List<int> fieldSkillRanges)
		{
			if (_skillRunCount == 0)
				return;
			
			_randomTileIndexes.Clear();
			_randomTileIndexes.AddRange(fieldSkillRanges);
		}

		public List<int> GetFieldSkillRange()
		{
			return _randomTileIndexes;
		}

		public float RunFieldSkill(bool isChainSkill) 
		{
			if (_skillId == -1) return 0.0f;
            
			float waitTime = 0.0f;

			if (_skillRunCount == 0) 
			{
				if (isChainSkill)
					waitTime += SkillHandler.UseChainFieldSkill (null, skillId, _tileId, null, false);
				else 
				{
                    bool isDamageTarget = false;
					List<int> tileIds = SkillHandler.FindSkillRangeTileIndexes (null, _tileId, skillId);
                    List<CreatureActivation> targetCAs = SkillHandler.FindSkillTargets(null, tileIds, skillId);
                    // Unlike ShowFieldSkillRange, the damage flag here depends on finding
                    // creatures, not just tiles.
                    if (targetCAs.Count > 0) isDamageTarget = true;
                    waitTime += SkillHandler.UseFieldSkill(skillId, _tileId, null, isDamageTarget);
				}
			} 
			else 
			{
                bool isDamageTarget = false;
				if (isChainSkill)
					waitTime = SkillHandler.UseChainFieldSkill (null, skillId, -1, _randomTileIndexes, false);
				else 
				{
					List<CreatureActivation> targetCAs = SkillHandler.FindSkillTargets (null, _randomTileIndexes, skillId);
                    if (targetCAs.Count > 0) isDamageTarget = true;
                    waitTime = SkillHandler.UseFieldSkill(skillId, -1, _randomTileIndexes, isDamageTarget);
				}
			}

			return waitTime;
		}

		public bool IsUseableSkill()
		{
			return (_skillId == -1)?false:true;
		}
	}
}
