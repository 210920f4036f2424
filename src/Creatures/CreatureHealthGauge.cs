/*
 * Spawns and drives the creature's on-screen HP bar as a CreatureBase subclass. Start creates a
 * team-specific prefab under the UI Root's HealthGauge node for every type except a big boss, and
 * Update keeps it at the creature's jump position each frame. Callers push HP, max HP and
 * visibility changes, and the UI gauge's die callback is routed to CreatureActivation.Die. Because
 * the bar is parented outside the creature, OnDestroy destroys it explicitly before clearing the
 * base-class caches.
 */
using UnityEngine;
using creatures;

namespace Creatures
{
    // Creature*.CS에 이렇게 명칭을 달아도 되는가? 고민스러운 지점, UIHealthGauge와 명명이 겹치지 않게 할 수도 있을 듯
    public class CreatureHealthGauge : CreatureBase
    {
        #region Constant fileds
        /// <summary>
        /// Prefab names under the EffectUI resource folder, chosen by team side.
        /// </summary>
        private readonly string _redTeamHealthGaugeName  = "ngui_creatureStateViewer_enemy";
        private readonly string _blueTeamHealthGaugeName = "ngui_creatureStateViewer_player";
        #endregion

        #region Attributes
        /// <summary>
        /// A non-null value marks the bar as created; CreateHealthGauge refuses to build a second
        /// one.
        /// </summary>
        private GameObject _healthGaugeObject = null;
        private GameObject _jumpObject = null;
        private UIHealthGauge _uiHealthGauge = null;
        private InGameCreatureStateViewer _creatureStateViewer = null;
        private Vector3 _healthGaugePos = new Vector3(0f, 0f, 0f);
        #endregion

        #region Properties
        public GameObject healthGaugeObject
        {
            get { return _healthGaugeObject; }
        }
        
        /// <summary>
        /// Resolved lazily through the state viewer, so it is null until CreateHealthGauge has run.
        /// </summary>
        public UIHealthGauge uiHealthGauge
        {
            get { return GetUIHealthGauge(); }
        }

        public InGameCreatureStateViewer creatureStateViewer
        {
            get { return _creatureStateViewer; }
        }
        #endregion
        
        #region Monobehaviour
        /// <summary>
        /// The bar lives under the UI Root, not under this creature, so it would outlive the
        /// creature unless destroyed here. base.OnDestroy then clears the inherited caches.
        /// </summary>
        private void OnDestroy()
        {
            Destroy(_healthGaugeObject);
            _healthGaugeObject = null;
            _jumpObject = null;
            _uiHealthGauge = null;
            _creatureStateViewer = null;
            
            base.OnDestroy();
        }

        void Awake()
        {
            // Fills the base-class cache with this instance, so GetCreatureHealthGauge returns it
            // without a component lookup.
            _creatureHealthGaugeScript = this;
        }

        // Use this for initialization
        void Start()
        {
            // A big boss gets no per-creature bar; UpdateHPGauge refreshes the boss portrait
            // instead.
            if (creatureType != CreatureType.BigBossNPC)
            {
                CreateHealthGauge(hp, maxHP);
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Copies the jump object's world position into the bar's local position every frame
            // once both objects exist.
            if (null != _healthGaugeObject && null != _jumpObject)
            {
                _healthGaugePos = _jumpObject.transform.position;
                _healthGaugeObject.transform.localPosition = _healthGaugePos;
            }
        }
        #endregion // Monobehaviour

        public GameObject CreateHealthGauge(float hp, float maxHP)
        {
            // A repeat call returns null, not the existing bar.
            if (null != _healthGaugeObject) { return null; }

            // A team other than blue or red leaves the name empty, so the load path becomes just
            // the folder name.
            string healthGaugeRes = string.Empty;
            if (teamSide == TeamEnum.BlueTeam)
            {
                healthGaugeRes = _blueTeamHealthGaugeName;
            }
            else if (teamSide == TeamEnum.RedTeam)
            {
                healthGaugeRes = _redTeamHealthGaugeName;
            }

            _healthGaugeObject = ResourceLoader.CreatePrefab("EffectUI/" + healthGaugeRes);
            // The state viewer is added at runtime, and its healthGague supplies the UIHealthGauge
            // used below.
            _creatureStateViewer = _healthGaugeObject.AddComponent<InGameCreatureStateViewer>();
            UIHealthGauge uiHealthGauge = _creatureStateViewer.healthGague;
            // When the UI gauge invokes this callback, it reaches CreatureActivation.Die through
            // CallDieFunc.
            uiHealthGauge.SetDieFunc(CallDieFunc);
            
            _healthGaugeObject.name = gameObject.name + "_HealthGauge";
            // The scene must contain a UI Root object with a HealthGauge child, or this line
            // throws.
            _healthGaugeObject.transform.parent = UnityEngine.GameObject.Find("UI Root").transform.FindChild("HealthGauge").transform;
            _healthGaugeObject.transform.localScale = new Vector3(1f, 1f, 1f);

            Transform jumpTransform = gameObject.transform.FindChild("creature_jump_position");
            _jumpObject = jumpTransform.gameObject;
            _healthGaugePos = _jumpObject.transform.position;
            _healthGaugeObject.transform.localPosition = _healthGaugePos;

            // Doubles the viewer's width and height for a big boss; Start never creates a bar for
            // that type, so this applies only when another caller does.
            if (creatureType == CreatureType.BigBossNPC)
            {
                Vector3 localScale = _creatureStateViewer.transform.localScale;
                localScale.x *= 2;
                localScale.y *= 2;

                _creatureStateViewer.transform.localScale = localScale;
            }
            
            // Set HP gauge and element type image, creature image
            uiHealthGauge.SetCharacterHealthBar(hp, maxHP, elemental, creatureType);

            {
                // 기존 버프 로직은 정상적으로 동작하지 않음, 버프 스킬을 가지고 있어도 해당 버프가 활성화 되지 않았다면 UI Renew가 불가해 여기에서 강제 호출
                CreatureSkill creatureSkill = gameObject.GetComponent<CreatureSkill>();
                // Forces a buff-icon refresh once the bar exists.
                creatureSkill.RenewBuffUI();
            }

            return _healthGaugeObject;
        }

        void CallDieFunc()
        {
            GetCreatureActivation().Die();
        }

        /// <summary>
        /// Pushes the current hp to the bar when one exists. For a big boss, it also refreshes the
        /// boss portrait and returns early when the game main or its portrait is missing.
        /// </summary>
        public void UpdateHPGauge()
        {
            if (null != GetUIHealthGauge())
            {
                GetUIHealthGauge().SetGauge(hp);
            }

            if (creatureType == CreatureType.BigBossNPC)
            {
                if (GameHandler.gameMain == null) return;

                if (GameHandler.gameMain.bossPortrait == null) return;
                GameHandler.gameMain.bossPortrait.UpdateInfomation();
            }
        }

        /// <summary>
        /// Hides the bar; does nothing if it was never created.
        /// </summary>
        public void SetHealthGaugeForDead()
        {
            if (null == _healthGaugeObject) return;
            _healthGaugeObject.SetActive(false);
        }

        public void SetActiveHealthGauge(bool isActive)
        {
            if (null == _healthGaugeObject) return;
            _healthGaugeObject.SetActive(isActive);
            // Each visibility change also clears the gauge's isCallDieFunc flag.
            GetUIHealthGauge().isCallDieFunc = false;
        }

        /// <summary>
        /// Changes only the displayed maximum; the stored maxHP is left as is.
        /// </summary>
        public void UpdateMaxHpGauge(float maxHp)
        {
            if(null != GetUIHealthGauge()) { GetUIHealthGauge().UpdateCharacterHealthBarMax(maxHp); }
        }

        private UIHealthGauge GetUIHealthGauge()
        {
            // Caches the gauge once the state viewer exists; before that, it returns null.
            if(null == _uiHealthGauge && null != _creatureStateViewer)
            {
                _uiHealthGauge = _creatureStateViewer.healthGague;
            }
            return _uiHealthGauge;
        }
    }
}
