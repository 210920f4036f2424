/*
 * Binds a board object on a tile to the skill, type and active range listed for it in TableObject,
 * and works out the range tiles once at construction. ActiveAndDestroy objects fire through
 * UpdateSkillByStep when a creature steps onto a range tile. All other types fire through
 * UpdateSkillByTurn, once per target standing in range.
 */
using System.Collections.Generic;
using Creatures;

namespace Creatures
{	
	public class ObjectSkill
	{
		#region PrivateFields
		private ObjectType _objectType;
		private int _baseTileId = -1; 
		private int _objectId = -1;
		private int _activeRangeIndex = -1;
		private int _skillId = -1;		
		private List<int> _rangeTileIds = null;
		#endregion

		public ObjectSkill(int objectIndex, int tileId)
		{
			_baseTileId = tileId;
			_objectId = objectIndex;
			_objectType = TableObject.GetType(_objectId);
			_activeRangeIndex = TableObject.GetActiveRange(_objectId);
			_skillId = TableObject.GetObjectSkillNo(_objectId);

			// Nothing below recomputes this list, so the range stays tied to the construction
			// tile.
			_rangeTileIds = SkillHandler.FindActiveRangeTileIndexes(_baseTileId, _activeRangeIndex);
		}

		#region public Property
		public int baseTileId{get{return _baseTileId;}}
		public int objectId{get{return _objectId;}}
		public ObjectType objectType{
			get{return _objectType;}
			// Changing the type switches which of the two update methods acts.
			set { _objectType = value; }
		}
		public int activeRangeIndex{get {return _activeRangeIndex;}}
		public int skillId{get {return _skillId;}}
		public List<int> rangeTileIds{get {return _rangeTileIds;}}
		#endregion

		public string skillName()
		{
			if (_skillId == -1)
				return string.Empty;
            return TableCreatureSkill.GetName(_skillId);
		}

		public void Destroy()
		{
			// After Destroy the list is empty, so IsInSkillRange is false for every tile and
			// neither update fires.
			_rangeTileIds.Clear();
		}

		public float UpdateSkillByStep(int creatureTileIndex, bool isChainSkill)
		{
			if (_objectType != ObjectType.ActiveAndDestroy)
				return 0.0f;
			if (!IsInSkillRange(creatureTileIndex)) 
				return 0.0f;

			float waitTime = 0.0f;

			if (isChainSkill)
                waitTime = SkillHandler.UseChainSkill(null, _skillId, _baseTileId, null, false);
			else
                waitTime = SkillHandler.UseSkill(null, _skillId, _baseTileId, null, false);

			return waitTime;
		}

		public float UpdateSkillByTurn(List<CreatureActivation> targets, bool isChainSkill)
		{
			if (_objectType == ObjectType.ActiveAndDestroy)
				return 0.0f;
			
			float time = 0.0f;

			for (int i = 0; i < targets.Count; i++) 
			{	
				// Only a creature's first tile in tileIndexArray is tested against the range.
				if (!IsInSkillRange (targets [i].tileIndexArray [0]))
					continue;

				if (isChainSkill)
					SkillHandler.UseChainSkill (null, _skillId, _baseTileId, null, false);
				else
					SkillHandler.UseSkill (null, _skillId, _baseTileId, null, false);

				// The time is overwritten after each use, not summed, so two targets in range give
				// one skill run time, not two; the wait values UseSkill returns here are
				// discarded.
				time = GameHandler.direction.GetSkillRunTime (_skillId, isChainSkill);
			}

			return time;
		}

		public bool IsHealSkill()
		{
			var type = TableCreatureSkill.GetSecondaryType(_skillId);
			if (type == SkillSecondaryType.HotRatio ||
				type == SkillSecondaryType.HotValue ||
				type == SkillSecondaryType.HealRatio ||
				type == SkillSecondaryType.HealValue)
				return true;

			return false;
		}
		
		private bool IsInSkillRange(int creatureTileIndex)
		{
			return _rangeTileIds.Exists (x => x == creatureTileIndex);
		}
	}
}
