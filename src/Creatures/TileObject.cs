/*
 * Manages one object placed on a dungeon tile. SetTileObject records the tile and object ids,
 * spawns the object's prefab under a parent, assigns sorting layers to its children, and registers
 * the component in GameHandler.gameData.dungeonObjectList. If the object's table row has a skill,
 * an ObjectSkill is created, and the update methods run it per step or per turn. When a step skill
 * fires, the object may be destroyed, unlisted and reset to an empty state.
 */
namespace Creatures
{
    using System.Collections.Generic;
    using UnityEngine;

    public class TileObject : MonoBehaviour
    {
        private GameObject _dungeonObject;
        private ObjectType _objectType;
        private ObjectSkill _objectSkill;

        /// <summary>
        /// Holds the tile and object ids; ResetObjectInfo sets both to -1.
        /// </summary>
        private TileObjectData _tileObjectData = new TileObjectData();

        /// <summary>
        /// Drops the references when Unity destroys the component.
        /// </summary>
        void OnDestroy()
        {
            _dungeonObject = null;
            _objectSkill = null;

        }


        public int tileId
        {
            get { return _tileObjectData._tileId; }
        }

        public int objectId
        {
            get { return _tileObjectData._objectId; }
        }

        public GameObject dungeonObject
        {
            get { return _dungeonObject; }
        }

        public ObjectType objectType
        {
            get { return _objectType; }
        }

        public ObjectSkill objectskill
        {
            get { return _objectSkill;}

        }

        public void SetTileObject(int tileId, int objectTableId, Vector3 position, Transform parentRoot)
        {
            _tileObjectData._tileId = tileId;
            _tileObjectData._objectId = objectTableId;

            //dungeonObject
            string objectKey = TableObject.GetObjectPrefabName(objectTableId);

            _dungeonObject = ResourceLoader.CreatePrefab(Path.GetDungeonObjectFolder(objectKey), objectKey, position);
            if (null != _dungeonObject)
            {
                _dungeonObject.transform.parent = parentRoot;

                //effect sorting 
                for (int i = 0; i < _dungeonObject.transform.childCount; i++)
                {
                    string sortKey = string.Empty;
                    Transform childTrans = _dungeonObject.transform.GetChild(i);

                    // Children whose names contain "fg_" go to a row-based effect layer; all other
                    // children share the MapObject layer.
                    if (childTrans.name.Contains("fg_"))
                    {
                        sortKey = GetEffectSortingLayerByTileId(_tileObjectData._tileId);
                    }
                    else
                    {
                        sortKey = "MapObject";
                    }

                    Util.SetSortingLayer(childTrans.gameObject, sortKey);              
                }
            }

            //Type
            _objectType = TableObject.GetType(objectTableId);

            // Only when there is no saved dungeon data does the object get CreatureAlphaControl
            // and, unless it is ActiveAndDestroy, get passed to
            // GameHandler.direction.ProduceDungeonObject.
            if (!GSingleton<StorageDungeon>.instance.IsHaveSaveData())
            {
                _dungeonObject.AddComponent<CreatureAlphaControl>();

                if (ObjectType.ActiveAndDestroy != _objectType)                  
                    GameHandler.direction.ProduceDungeonObject(_dungeonObject);
            }
            
            //objectSkill
            int skillNo = TableObject.GetObjectSkillNo(objectTableId);
            // A skill number of -1 means the object has no skill, and the skill update methods
            // then return 0.
            if (-1 != skillNo)
            {
                _objectSkill = new ObjectSkill(objectTableId, _tileObjectData._tileId);
                 
            }

            GameHandler.gameData.dungeonObjectList.Add(this);
        }

        /// <summary>
        /// Runs the skill for a creature's tile and returns its result. A positive result removes
        /// the object when the call is part of a chain or when the skill has no chain skill;
        /// otherwise the object stays for its chain.
        /// </summary>
        public float UpdateObjectSkillByStep(int creatureTileIndex, bool isChainSkill)
        {
            if (null == _objectSkill)
                return 0.0f;

            float ret = _objectSkill.UpdateSkillByStep(creatureTileIndex, isChainSkill);

            if (ret > 0.0f)
            {
                if (isChainSkill)
                {
                    Destroy(_dungeonObject);
                    
                    GameHandler.gameData.dungeonObjectList.Remove(this);
                    ResetObjectInfo();
                }
                else
                {
                    bool haveChainSkill = SkillHandler.IsHaveChainSkill(_objectSkill.skillId);
                    if (false == haveChainSkill)
                    {
                        Destroy(_dungeonObject);
                        GameHandler.gameData.dungeonObjectList.Remove(this);
                        
                        ResetObjectInfo();

                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Passes the targets to the skill's turn update without removing the object.
        /// </summary>
        public float UpdateObjectSkillByTurn(List<CreatureActivation> targetActivationList, bool isChainSkill)
        {
            if (null == _objectSkill)
                return 0.0f;

            float ret = _objectSkill.UpdateSkillByTurn(targetActivationList, isChainSkill);

            return ret;
        }

        /// <summary>
        /// Afterwards IsEmptyObject is true, because the type is None.
        /// </summary>
        public void ResetObjectInfo()
        {
            _tileObjectData._tileId = -1;
            _tileObjectData._objectId = -1;

            Destroy(_dungeonObject);

            _objectType = ObjectType.None;
            _objectSkill = null;

        }

        /// <summary>
        /// Only Block objects stop movement; every other type, including None, counts as moveable.
        /// </summary>
        public bool IsMoveableObject()
        {
            bool isNotMoveableObjectType = (_objectType == ObjectType.Block);

            return !isNotMoveableObjectType;
        }

        public bool IsEmptyObject()
        {
            bool isEmptyObjectType = (_objectType == ObjectType.None);
            return isEmptyObjectType;
        }

        /// <summary>
        /// Uses the skill's object type, not this component's type, and returns false when there is
        /// no skill.
        /// </summary>
        public bool IsComsumableObject()
        {
            if (null == _objectSkill) return false;

            return _objectSkill.objectType == ObjectType.ActiveAndDestroy;
        }

        /// <summary>
        /// True for a consumable heal skill on an object that is not a Block.
        /// </summary>
        public bool IsHealObject()
        {
            if (null == _objectSkill)
                return false;

            bool IsMoveableObject = _objectSkill.objectType == ObjectType.ActiveAndDestroy;
            return IsMoveableObject && _objectSkill.IsHealSkill() && this.IsMoveableObject();
        }

        /// <summary>
        /// Maps the tile's row, tileId divided by the row width, to a layer: rows 0 to 3 give
        /// _EffectLine04 down to _EffectLine01. With tileXCount 5, tileId 12 is row 2, giving
        /// _EffectLine02. Rows of 4 or more get an empty string.
        /// </summary>
        private string GetEffectSortingLayerByTileId(int tileId)
        {
            string sortingLayer = string.Empty;

			int tmpTileId;
            if (tileId == 0)
            {
				tmpTileId = 0;
            }
			else
			{
				tmpTileId = tileId / GameHandler.gameData.tileXCount;
			}
            switch (tmpTileId)
            {
                case 0:
                    sortingLayer = "_EffectLine04";
                    break;
                case 1:
                    sortingLayer = "_EffectLine03";
                    break;
                case 2:
                    sortingLayer = "_EffectLine02";
                    break;
                case 3:
                    sortingLayer = "_EffectLine01";
                    break;
            }

            return sortingLayer;
        }
    }
}
