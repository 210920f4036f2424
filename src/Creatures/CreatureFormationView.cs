/*
 * Drives a rotating four-slot formation display. Awake collects the camera, turntable, portrait
 * anchors and info labels from keyed child lists, then spawns one portrait per anchor.
 * SetCreatureFormationView loads a deck into the portraits, resets the turntable, and picks a
 * background by hour and a one-time effect by date. Update turns mouse drags into free rotation;
 * on release it starts a 0.3 s tween that either snaps 90 degrees or returns to the last angle,
 * and _isRotationAni blocks input until OnCompleteRotation runs. OnChangeLayer ranks the portraits
 * by camera distance, assigns sorting layers and fills the info panel from the nearest one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
    public class CreatureFormationView : MonoBehaviour
    {
        /* Unity Functions ---------------------------------------------------------------------------------------*/
        public void Awake()
        {
            // Guard so repeated Awake calls neither re-fetch parts nor spawn a second set of
            // portraits into _avatarList.
            if (_initialize) return;
            // Child objects are looked up by integer key; the Parts values 1 to 4 are those keys,
            // and a missing key throws.
            _dicParts = UI.GetUIChildList<GameObject>(gameObject);
            // Camera
            _mainCamera = _dicParts[(int)Parts.MainCamera].GetComponent<Camera>();
            // Avatar
            _rotateObject = _dicParts[(int)Parts.RotateObject];
            Dictionary<int, GameObject> _dicRotationParts = UI.GetUIChildList<GameObject>(_rotateObject);
            // Anchor keys run 1 to 4; a missing key is skipped, so _avatarParentList can hold
            // fewer than four entries, with later anchors shifting down.
            for (int i = 0; i < 4; ++i)
            {
                if (_dicRotationParts.ContainsKey(i + 1))
                {
                    _avatarParentList.Add(_dicRotationParts[i + 1].GetComponent<Transform>());
                }
            }

            // One portrait per found anchor, with the formation slot taken from the anchor's
            // position in the list: the first anchor gets Leader, the next gets the following
            // value, and so on.
            for (var formation = Formation.Leader; formation < (Formation)_avatarParentList.Count; ++formation)
            {
                AnimationPortrait avatar = ResourceLoader.CreatePrefab("UI/", "AnimationPortrait", _avatarParentList[(int)formation]).GetComponent<AnimationPortrait>();
                _avatarList.Add(avatar);
                avatar.portraitFormation = formation;
            }
            // Info
            _creatureInfoParent = _dicParts[(int)Parts.CreatureInfo];
            // Info labels come from the CreatureInfo child's own key map, using keys 1 to 8 as
            // listed in CreatureInfoParts.
            Dictionary<int, GameObject> _dicCreatureInfo = UI.GetUIChildList<GameObject>(_creatureInfoParent);
            _effectObject = _dicParts[(int)Parts.Effect];
            _level = _dicCreatureInfo[(int)CreatureInfoParts.Level].GetComponent<UILabel>();
            _rarity = _dicCreatureInfo[(int)CreatureInfoParts.Rarity].GetComponent<UISprite>();
            _name = _dicCreatureInfo[(int)CreatureInfoParts.Name].GetComponent<UILabel>();
            _skillLevel = _dicCreatureInfo[(int)CreatureInfoParts.SkillLevel].GetComponent<UILabel>();
            _hp = _dicCreatureInfo[(int)CreatureInfoParts.Hp].GetComponent<UILabel>();
            _attack = _dicCreatureInfo[(int)CreatureInfoParts.Attack].GetComponent<UILabel>();
            _defence = _dicCreatureInfo[(int)CreatureInfoParts.Defense].GetComponent<UILabel>();
            _levelAndName = _dicCreatureInfo[(int)CreatureInfoParts.LevelAndName].GetComponent<UILabel>();

            _initialize = true;
        }

        // Update is called once per frame
        void Update()
        {
            // Input is ignored until SetActiveFormationDeck(true) is called, and also while a
            // rotation tween runs.
            if (_isActive == false)
                return;
            if (_isRotationAni)
                return;
            if (Input.GetMouseButtonDown(0))
            {
                // A press records the start X in both fields: _prePosX stays fixed for the release
                // test, while _preDragX follows the pointer.
                _prePosX = Input.mousePosition.x;
                _preDragX = _prePosX;
            }
            else if (Input.GetMouseButton(0))
            {
                // The per-frame delta is previous X minus current X, so a rightward drag gives a
                // negative value; at 0.08 degrees per pixel, a 100 px drag turns the table 8
                // degrees. Moves under 0.01 px are ignored and leave _preDragX unchanged.
                float offset = _preDragX - Input.mousePosition.x;
                if (Mathf.Abs(offset) > 0.01f)
                {
                    _rotateObject.transform.Rotate(Vector3.up, offset * 0.08f);
                    _preDragX = Input.mousePosition.x;
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Total drag is the last tracked X minus the press X, which is positive for a
                // rightward drag. Beyond 45 px it commits a quarter turn: a rightward drag gives
                // -90 and a leftward drag gives +90.
                float offset = _preDragX - _prePosX;
                if (Mathf.Abs(offset) > 45.0f)
                {
                    float addAngle = 90.0f;
                    _isRotationAni = true;
                    if (offset > 0.0f)
                    {
                        addAngle = -90.0f;
                    }                    
                    // Keeps the target within 0 to 360: from 0, a -90 step gives -90, which wraps
                    // to 270; 270 plus 90 gives 360, which is kept because only values above 360
                    // wrap.
                    _currentAngle += addAngle;
                    if (_currentAngle > 360.0f)
                    {
                        _currentAngle = _currentAngle - 360.0f;
                    }
                    if (_currentAngle < 0.0f)
                    {
                        _currentAngle = _currentAngle + 360.0f;
                    }
                    // Tweens to the absolute target angle, so the free-drag offset is discarded;
                    // when the tween ends, OnCompleteRotation is called on this object.
                    iTween.RotateTo(_rotateObject, iTween.Hash("rotation", Vector3.up * _currentAngle, "time", 0.3f, "oncomplete", "OnCompleteRotation", "oncompletetarget", gameObject));
                    // Re-sorts the layers 0.1 s into the 0.3 s tween, while the portraits are
                    // partway toward their new depth order.
                    Invoke("OnChangeLayer", 0.1f);
                }
                else
                {
                    // Short drags tween back to the last committed angle, which undoes the free
                    // rotation.
                    iTween.RotateTo(_rotateObject, iTween.Hash("rotation", Vector3.up * _currentAngle, "time", 0.3f, "oncomplete", "OnCompleteRotation", "oncompletetarget", gameObject));                    
                }
                // Set on every release, including a snap-back, so Update ignores input until the
                // tween calls OnCompleteRotation.
                _isRotationAni = true;                
            }
        }

        /// <summary>
        /// A null deck leaves everything unchanged. Otherwise the turntable returns to angle 0, and
        /// all four slots are filled from the deck by formation with their arrows hidden.
        /// </summary>
        public void SetCreatureFormationView(FormationDeck deck)
        {
            if (deck == null)
            {
                return;
            }

            _currentAngle = 0.0f;
            _rotateObject.transform.eulerAngles = Vector3.zero;
            _formationDeck = deck;
            // Expects four portraits, since slots 0 to 3 index _avatarList directly.
            for (var formation = Formation.Leader; (int)formation < 4; ++formation)
            {
                CreatureData creatureData = deck.GetCreatureData(formation);
                _avatarList[(int)formation].SetPortrait(creatureData);
                _avatarList[(int)formation].ActivateArrow(false);
            }

            // 배경 세팅
            string bgName = "ui_main_bg_";
            // The hour bands come from the constants: hours 8 to 15 give type 0, hours 16 to 18
            // give type 1, and hours 19 to 7 give type 2; 17:00, for example, falls in type 1.
            int hour = System.DateTime.Now.Hour;
            int currentTimeType = -1;
            if (DAY_START_TIME <= hour && NOON_START_TIME > hour)
            {
                currentTimeType = 0;
                bgName = Util.StringFormat(bgName, "001_", "01");
            }
            else if (NOON_START_TIME <= hour && NIGHT_START_TIME > hour)
            {
                currentTimeType = 1;
                bgName = Util.StringFormat(bgName, "001_", "02");
            }
            else
            {
                currentTimeType = 2;
                bgName = Util.StringFormat(bgName, "001_", "03");
            }
            // The background is rebuilt only when the band changes; _timeType starts at -1, so the
            // first call always builds one. The old background is destroyed before the new one is
            // parented under the camera at z 1000.
            if (currentTimeType != _timeType)
            {
                _timeType = currentTimeType;

                if (null != _mainBackGround)
                {
                    Destroy(_mainBackGround);
                }
                _mainBackGround = ResourceLoader.CreatePrefab("MainBg/", bgName, _mainCamera.transform);
                _mainBackGround.transform.localPosition = new Vector3(0, 0, 1000);
            }
            // 추가요소 세팅            
            if (null == _mainEffect)
            {
                // The effect is created once per object lifetime, using the band chosen above. Its
                // variant comes from the date: the day's tens and ones digits are looked up in
                // _effectCode and summed, the sum is reduced to one digit, the month is added and
                // the result reduced again, and then it is looked up once more.
                string effectName = "main_bg_";
                int day = System.DateTime.Now.Day;
                int firstGenericNumber = -1;
                int effectNumber = -1;
                firstGenericNumber= (10 <= day) ? day % 10 : -1;
                day = (10 <= day) ? day / 10 : day;
                // Worked example with day value 23 and month value 5: digits 2 and 3 give codes 3
                // and 5, summing to 8; adding 5 gives 13, which reduces to 3; _effectCode[3] is 5,
                // so variant 01 is chosen. Each reduction keeps the index within 0 to 9.
                effectNumber = _effectCode[day];
                if (firstGenericNumber != -1)
                {
                    effectNumber += _effectCode[firstGenericNumber];
                }
                effectNumber = (10 <= effectNumber) ? (effectNumber % 10) : effectNumber;
                effectNumber += System.DateTime.Now.Month;
                effectNumber = (10 <= effectNumber) ? effectNumber % 10 : effectNumber;
                effectNumber = _effectCode[effectNumber];

                if (_timeType == DAY_TIME)
                {
                    effectName = Util.StringFormat(effectName, "001_", "01_eff_");
                }
                else if (_timeType == NOON_TIME)
                {
                    effectName = Util.StringFormat(effectName, "001_", "02_eff_");
                }
                else if (_timeType == NIGHT_TIME)
                {
                    effectName = Util.StringFormat(effectName, "001_", "03_eff_");
                }

                // A final code of 5 to 9 picks variant 01, and a code of 0 to 4 picks variant 02.
                if (5 <= effectNumber)
                {
                    effectName = Util.StringFormat(effectName, "01");
                }
                else
                {
                    effectName = Util.StringFormat(effectName, "02");
                }                
                _mainEffect = ResourceLoader.CreatePrefab("MainBg/", effectName, _effectObject.transform);
            }

            
            // Applies the depth order and the info panel for the new portraits immediately.
            OnChangeLayer();
        }

        /// <summary>
        /// Also gates Update, so drag input only works while the view is active.
        /// </summary>
        public void SetActiveFormationDeck(bool isActive)
        {
            _isActive = isActive;
            _rotateObject.SetActive(_isActive);
            _creatureInfoParent.SetActive(_isActive);
            _effectObject.SetActive(_isActive);
        }

        /// <summary>
        /// Called by iTween through the oncomplete message; it re-enables drag input.
        /// </summary>
        public void OnCompleteRotation()
        {
            _isRotationAni = false;
        }

        /// <summary>
        /// Bubble-sorts a copy of the four portraits by distance to the camera, nearest first, so
        /// _avatarList itself stays in slot order.
        /// </summary>
        public void OnChangeLayer()
        {
            AnimationPortrait[] copy = _avatarList.ToArray();
            AnimationPortrait tempAvatar = null;
            Vector3 cameraPos = _mainCamera.transform.position;
            // 뎁스 정렬            
            for (int i = 0; i < 4; ++i)
            {
                for (int j = 0; j < (4 - 1); ++j)
                {
                    float dist1 = Vector3.Distance(cameraPos, copy[j].transform.position);
                    float dist2 = Vector3.Distance(cameraPos, copy[j + 1].transform.position);
                    if (dist1 > dist2)
                    {
                        tempAvatar = copy[j + 1];
                        copy[j + 1] = copy[j];
                        copy[j] = tempAvatar;
                    }
                }
            }

            // The nearest portrait gets _AvatarLine01 and the farthest gets _AvatarLine04.
            for (int i = 0; i < 4; ++i)
            {
                // AvatarLine01,02,03.. 만들어서 레이어 강제로 배치
                string layerName = "_AvatarLine0" + (i + 1).ToString();
                Util.SetSortingLayer(copy[i].gameObject, layerName);
            }

            // The info panel shows the nearest portrait's creature; if the nearest slot is empty,
            // the panel is hidden.
            if (copy[0].creatureData != null)
            {
                _creatureInfoParent.SetActive(true);
                int tableIndex = copy[0].creatureData.tableIndex;
                _level.text = copy[0].creatureData.level.ToString();
                int rarity = TableCreature.GetRarity(tableIndex);
                // A rarity of 3 gives the sprite name icon_star_3.
                _rarity.spriteName = string.Format("icon_star_{0:D}", rarity);
                _name.text = TableCreature.GetName(tableIndex);
                _skillLevel.text = copy[0].creatureData.skillLevel.ToString();

                int attack = (int)TableCreature.GetCreatureAttack(tableIndex, copy[0].creatureData.level, copy[0].creatureData.reinforceLevel);
                int def = (int)TableCreature.GetCreatureDef(tableIndex, copy[0].creatureData.level, copy[0].creatureData.reinforceLevel);
                int hp = TableCreature.GetCreatureHP(tableIndex, copy[0].creatureData.level, copy[0].creatureData.reinforceLevel);
                _hp.text = hp.ToString();
                _attack.text = attack.ToString();
                _defence.text = def.ToString();
                // Builds a colour-coded level-and-name line, where each bracketed hex tag sets the
                // text colour for the segment after it.
                _levelAndName.text = Util.StringFormat("[EDD3B1]Lv.[FBF961]", copy[0].creatureData.level.ToString(), " [FFFFFF]", TableCreature.GetName(tableIndex));
            }
            else
            {
                _creatureInfoParent.SetActive(false);
            }
        }

        /// <summary>
        /// Points each anchor's CreatureBillBoard at the main camera; each of the four anchors must
        /// carry that component.
        /// </summary>
        public void ActiveMainCamera()
        {
            for (int i = 0; i < 4; ++i )
            {                
                _avatarParentList[i].GetComponent<CreatureBillBoard>()._creatureCameraTrs = _mainCamera.transform;
            }
        }

        /* Unity Functions End -----------------------------------------------------------------------------------*/
        private enum CreatureInfoParts
        {
            Level = 1,
            Rarity = 2,
            Name = 3,
            SkillLevel = 4,
            Hp = 5,
            Attack = 6,
            Defense = 7,
            LevelAndName = 8,
        }
        private enum Parts
        {
            MainCamera = 1,
            RotateObject = 2,
            CreatureInfo = 3,
            Effect = 4,
        }
        /// <summary>
        /// Hour thresholds for the background bands: an hour at or after one start and before the
        /// next start belongs to that band.
        /// </summary>
        private const int DAY_START_TIME = 8;
        private const int NOON_START_TIME = 16;
        private const int NIGHT_START_TIME = 19;
        /// <summary>
        /// Band codes that are compared against _timeType when choosing the effect name; they match
        /// the values 0 to 2 set for currentTimeType.
        /// </summary>
        private const int DAY_TIME = 0;
        private const int NOON_TIME = 1;
        private const int NIGHT_TIME = 2;
        /* private variables  ------------------------------------------------------------------------------------*/
        private int _timeType = -1;
        private bool _initialize = false;
        private bool _isActive = false;
        private Dictionary<int, GameObject> _dicParts;
        private FormationDeck _formationDeck;
        private bool _isRotationAni = false;
        private Camera _mainCamera;
        private GameObject _rotateObject;
        /// <summary>
        /// Anchor transforms in key order; their indexes match the Formation values given to the
        /// portraits.
        /// </summary>
        private List<Transform> _avatarParentList = new List<Transform>();
        private List<AnimationPortrait> _avatarList = new List<AnimationPortrait>();
        private GameObject _creatureInfoParent;
        private GameObject _effectObject;
        /// <summary>
        /// _preDragX follows the pointer during a drag, while _prePosX keeps the press position.
        /// </summary>
        private float _preDragX = 0.0f;
        private float _prePosX = 0.0f;
        /// <summary>
        /// The committed turntable angle in degrees, kept from 0 to 360; free dragging does not
        /// change it.
        /// </summary>
        private float _currentAngle = 0.0f;
        private UILabel _level;
        private UISprite _rarity;
        private UILabel _name;
        private UILabel _skillLevel;
        private UILabel _hp;
        private UILabel _attack;
        private UILabel _defence;
        private UILabel _levelAndName;
        /// <summary>
        /// A permutation of 0 to 9, so every lookup yields a value that is itself a valid index.
        /// </summary>
        private int[] _effectCode = { 9, 6, 3, 5, 7, 0, 1, 8, 4, 2 };

        private GameObject _mainBackGround;
        private GameObject _mainEffect;
    }
}
