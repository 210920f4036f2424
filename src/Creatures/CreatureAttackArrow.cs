/*
 * Builds and drives a creature's attack-direction arrow and gives cached access to its child
 * transforms. CreateAttackArrow runs once, from Start or from an earlier caller. It loads the
 * arrow prefab under the creature_jump_position child, shows as many arrows per direction as the
 * attack data asks for, and tints them by creature type. It then has the CreatureAlphaControl on
 * that child collect the arrow and shadow sprites. Static helpers start or stop the scale pulse on
 * every creature in the current team, and RunArrowAlpha fades the shown arrows through iTween.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Creatures {
    public class CreatureAttackArrow : MonoBehaviour {
        private Transform _jumpTransform;
        private Transform _shadowTransform;
        private GameObject _attakArrowObject = null;
        private Transform _globalCtrl;
        private CreatureAlphaControl _creatureAlphaControl;
        private CreatureGameData _creatureGameData;
        private Puppet2D_GlobalControl _pupet2DControl;
        private bool _isCreated;

        /// <summary>
        /// Holds only directions that have at least one shown arrow, each mapped to the pulse
        /// component on that direction's child.
        /// </summary>
        private Dictionary<AttackDir, CreatureArrowAnimation> _arrowObjectList = new Dictionary<AttackDir, CreatureArrowAnimation>();
        /// <summary>
        /// Not cleared when counts are rebuilt, so it also keeps sprites turned on by earlier
        /// calls; RunArrowAlpha fades all of them.
        /// </summary>
        private List<SpriteRenderer> _arrowSpriteRenderer = new List<SpriteRenderer>();

        public GameObject attakArrowObject { get { return _attakArrowObject; } }
        public GameObject jumpObject { get { return GetJumpTransform().gameObject; } }
        public Transform jumpTransform { get { return GetJumpTransform(); } }

        void OnDestroy()
        {
            _jumpTransform = null;
            _shadowTransform = null;

            // Only the arrow object is destroyed; the other references are merely cleared.
            Object.Destroy(_attakArrowObject);
            _attakArrowObject = null;

            _globalCtrl = null;
            _arrowObjectList.Clear();

            _creatureAlphaControl = null;
            _creatureGameData = null;
            _pupet2DControl = null;

            for (int iIndex = 0; iIndex < _arrowSpriteRenderer.Count; iIndex++) { _arrowSpriteRenderer[iIndex] = null; }
        }

        void Start()
        {
            CreateAttackArrow();
        }

        public void CreateAttackArrow()
        {
            // The flag turns every call after the first, including the one from Start, into a
            // no-op.
            if (_isCreated) { return; }
            _attakArrowObject = ResourceLoader.CreatePrefab("EffectUI/", "object_arrow");
            _attakArrowObject.transform.parent = GetJumpTransform();
            _attakArrowObject.transform.localPosition = Vector3.zero;
            Util.SetSortingLayer(_attakArrowObject, "Arrow");
            UpdateAttackArrowCount();
            // This assigns the whole colour, alpha included, so it replaces the zero alpha that
            // UpdateAttackArrowCount has just set.
            UpdateAttackArrowColor();

			if(GSingleton<StorageDungeon>.instance.IsHaveSaveData())
			{
	            // Only a big boss NPC, with saved dungeon data and a loaded area, gets its arrow
	            // doubled in x and y; a scale of (1,1,1) becomes (2,2,1).
	            if (GetCreatureGameData().creatureType == CreatureType.BigBossNPC)
	            {
	                if (GameHandler.gameData.isLoadedArea == true)
	                {
	                    Vector3 arrowScale = _attakArrowObject.transform.localScale;
	                    arrowScale.x *= 2;
	                    arrowScale.y *= 2;
	                    _attakArrowObject.transform.localScale = arrowScale;
	                }
	            }
			}

            // Must come after the arrow is parented under creature_jump_position, because the
            // alpha control searches there for it.
            GetCreatureAlphaControl().GetArrowSpriteRenderer();
            GetCreatureAlphaControl().GetShadowSpriteRenderer();
            _isCreated = true;
        }

        public void SetActiveAttackArrow(bool isActive)
        {
            if (null == _attakArrowObject)
            {
                return;
            }
            _attakArrowObject.SetActive(isActive);
        }

        public Transform GetJumpTransform() {
            // Found by name among direct children and cached; a failed lookup is retried on the
            // next call.
            if (null == _jumpTransform) { _jumpTransform = gameObject.transform.FindChild("creature_jump_position"); }
            return _jumpTransform;
        }
        public Transform GetShadowTransform()
        {
            if (null == _shadowTransform) { _shadowTransform = gameObject.transform.FindChild("creature_shadow"); }
            return _shadowTransform;
        }
        private CreatureAlphaControl GetCreatureAlphaControl() { 
            // The alpha control sits on the creature_jump_position child, not on this object.
            if(null == _creatureAlphaControl) { _creatureAlphaControl = transform.FindChild("creature_jump_position").GetComponent<CreatureAlphaControl>(); }
            return _creatureAlphaControl;
        }
        private CreatureGameData GetCreatureGameData() { 
            if(null == _creatureGameData) { _creatureGameData = gameObject.GetComponent<CreatureGameData>(); }
            return _creatureGameData;
        }

        /// <summary>
        /// False does nothing; true toggles the puppet's flip and turns the shadow 170 degrees
        /// about this object's up axis, through its position.
        /// </summary>
        public void Flip(bool isFlip)
        {
            if (isFlip)
            {
                if (GetPuppet2DControl().flip) { GetPuppet2DControl().flip = false; }
                else { GetPuppet2DControl().flip = true; }

                Transform shadowTrans = GetShadowTransform();
                shadowTrans.RotateAround(transform.position, transform.up, 170);
            }
        }

        public void UpdateAttackArrowColor()
        {
            if (null == _attakArrowObject)
            {
                return;
            }
            SpriteRenderer[] spriteRenderers = _attakArrowObject.GetComponentsInChildren<SpriteRenderer>(true);
            foreach (SpriteRenderer sprite in spriteRenderers)
            {
                sprite.color = UIColor.GetAttackArrowColor(GetCreatureGameData().creatureType);
            }
        }

        public void UpdateAttackArrowCount()
        {
            _arrowObjectList.Clear();
            // The index is cast to AttackDir, so attackDirArray must follow the enum's order.
            for (int iIndex = 0; iIndex < GetCreatureGameData().attackDirArray.Length; iIndex++)
                UpdateArrowImageCount((AttackDir)iIndex, GetCreatureGameData().attackDirArray[iIndex]);
        }

        private void UpdateArrowImageCount(AttackDir attackDir, int count)
        {
            // Each direction's enum name must match a child of the arrow object; a missing child
            // throws here.
            GameObject attackArrow = _attakArrowObject.transform.FindChild(attackDir.ToString()).gameObject;
	
            bool isActivate = false;
            SpriteRenderer arrowSpriteRenderer = null;
            for (int iIndex = 0; iIndex < attackArrow.transform.childCount; iIndex++)
            {
                // The first count children are shown and the rest hidden: count 2 with four
                // children shows 0 and 1 and hides 2 and 3. A count of 0 hides all of them and
                // leaves the direction out of _arrowObjectList.
                if (iIndex < count)
                {
                    attackArrow.transform.GetChild(iIndex).gameObject.SetActive(true);
                    isActivate = true;

                    arrowSpriteRenderer = attackArrow.transform.GetChild(iIndex).GetComponent<SpriteRenderer>();
                    Color tempColor = arrowSpriteRenderer.color;
                    // Shown arrows start fully transparent.
                    tempColor.a = 0f;
                    arrowSpriteRenderer.color = tempColor;
                    _arrowSpriteRenderer.Add(arrowSpriteRenderer);
                }
                else
                {
                    attackArrow.transform.GetChild(iIndex).gameObject.SetActive(false);
                }
            }
            // The dictionary is cleared before each rebuild, so Add sees each direction only once.
            if (isActivate) { _arrowObjectList.Add(attackDir, attackArrow.GetComponent<CreatureArrowAnimation>()); }
        }

        /// <summary>
        /// Starts the per-turn pulse for the whole current team, using the turn scale and speed.
        /// </summary>
        public static void StartTurnArrowAnimationCurrnetTeam()
        {
            foreach (CreatureActivation creature in GameHandler.gameData.GetCurrentTeamList())
            {
                creature.GetAttackArrow().StartTurnArrowAnimation();
            }
        }

        private void StartTurnArrowAnimation()
        {
            foreach (KeyValuePair<AttackDir, CreatureArrowAnimation> pair in _arrowObjectList)
            {
                pair.Value.Play(GameHandler.direction.arrowAniScaleByTurn, GameHandler.direction.arrowAniSpeedByTurn);
            }
        }

        /// <summary>
        /// A direction with no shown arrows is ignored.
        /// </summary>
        public void StartArrowAnimation(AttackDir attackDir)
        {
            CreatureArrowAnimation aniArrow = null;
            _arrowObjectList.TryGetValue(attackDir, out aniArrow);
            if (null == aniArrow)
            {
                return;
            }
            aniArrow.Play(GameHandler.direction.arrowAniScale, GameHandler.direction.arrowAniSpeed);
        }

        /// <summary>
        /// Stopping also resets each direction's scale to 1.
        /// </summary>
        private void StopArrowAnimation()
        {
            foreach (KeyValuePair<AttackDir, CreatureArrowAnimation> pair in _arrowObjectList)
            {
                pair.Value.Stop();
            }
        }

        public static void StopArrowAnimationCurrentTeam()
        {
            CreatureAttackArrow attackArrow;
            foreach (CreatureActivation creature in GameHandler.gameData.GetCurrentTeamList())
            {
                attackArrow = creature.GetAttackArrow();
                if (null != attackArrow)
                {
                    attackArrow.StopArrowAnimation();
                }
            }
        }

        public Puppet2D_GlobalControl GetPuppet2DControl()
        {
            // Takes the first child of creature_jump_position whose name contains Global_CTRL and
            // caches its puppet control; GetGlobalCtrl runs the same search to cache the
            // transform.
            if (null == _pupet2DControl)
            {
                for (int iIndex = 0; iIndex < GetJumpTransform().childCount; iIndex++)
                {
                    Transform childTran = GetJumpTransform().GetChild(iIndex);
                    if (childTran.name.Contains("Global_CTRL"))
                    {
                        _pupet2DControl = childTran.GetComponent<Puppet2D_GlobalControl>();
                        break;
                    }
                }
            }
            return _pupet2DControl;
        }
        public Transform GetGlobalCtrl()
        {
            if (null == _globalCtrl)
            {
                for (int iIndex = 0; iIndex < GetJumpTransform().childCount; iIndex++)
                {
                    Transform childTran = GetJumpTransform().GetChild(iIndex);
                    if (childTran.name.Contains("Global_CTRL"))
                    {
                        _globalCtrl = childTran;
                        break;
                    }
                }
            }
            return _globalCtrl;
        }
        
        public ChildSortingLayer GetChildSortingLayer()
        {
            // Unlike the getters above, this searches again on every call and returns null when
            // either child is missing.
            Transform jumpTransform = gameObject.transform.FindChild("creature_jump_position");
            if (null == jumpTransform)
            {
                return null;
            }
            
            for (int iIndex = 0; iIndex < jumpTransform.childCount; iIndex++)
	        {
                Transform childTran = jumpTransform.GetChild(iIndex);
                if (childTran.name.Contains("Global_CTRL"))
                {
                    return childTran.gameObject.GetComponent<ChildSortingLayer>();
                }
	        }
            return null;
        }

        public bool IsFlip()
        {
            return GetPuppet2DControl().flip;
        }

        public void RunArrowAlpha(float startAlpha, float endAlpha, float time)
        {
            // iTween tweens one float from start to end over time with ease-out-quad, calling the
            // two handlers below by method name on this object, so renaming them breaks the fade.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", startAlpha, "to", endAlpha, "time", time, "easeType", "easeOutQuad" , "onupdatetarget", this.gameObject, "onupdate", "OnUpdateArrowSpriteAlpha", "oncompletetarget", this.gameObject, "oncomplete", "OnCompleteArrowSpriteAlpha"));
        }
        
        private void OnUpdateArrowSpriteAlpha(float alpha)
        {
            // Writes only the alpha, keeping each arrow's tint.
            for(int iIndex = 0; iIndex < _arrowSpriteRenderer.Count; iIndex++)
            {
                Color fixcolor = _arrowSpriteRenderer[iIndex].color;
                fixcolor.a = alpha;
                _arrowSpriteRenderer[iIndex].color = fixcolor;
            }
        }

        /// <summary>
        /// Named as the completion handler in RunArrowAlpha; it does nothing.
        /// </summary>
        private void OnCompleteArrowSpriteAlpha() {}
    }
}
