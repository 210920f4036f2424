/*
 * Holds battle rule switches set in the Inspector, covering damage, skill charging, energy gain,
 * NPC AI and field skills. It also decides test mode: when the user has not logged in, test mode
 * turns the test menu on. In that case Awake also loads the game options and sets the next scene
 * to InGame.
 */
using UnityEngine;

namespace Creatures
{
    public class InGameRule : MonoBehaviour
    {
        private bool _isTestMode;
        public bool isTestMode { get { return _isTestMode; } }

        public bool _isEnableTestMenu;

        public bool _isMoveableSameTile;

        public bool _isEnableCriticalDamage;
        public bool _isEnableNoDamage;

        public bool _isEnableSkillChargingBlueTeam;
        public bool _isEnableSkillChargingRedTeam;

        public bool _isNpcAIMode = true;
        public int _ObjectProbability = 10000;

        public bool _isEnableFieldSkillForSingle;
        public bool _isEnableTestFieldSkill;

        public bool _isEnableSkillAIForSingle = true;

        public int _pvpSkillEnergyRate = 4;

        public bool _isEnableAttackEnergy = true;
        public bool _isEnableUnderAttackEnergy = true;
        public bool _isEnableSkillUnderAttackEnergy = true;
        public bool _isEnableTurnEnergy = true;

        public int _battleFieldListIndex = 1;

        void Awake()
        {
            _isTestMode = (GSingleton<StorageUser>.instance.isDoLogin == false) ? true : false;
            if (isTestMode == true)
            {
                _isEnableTestMenu = true;

                GSingleton<StorageGameOption>.instance.Load();

                SceneChanger.nextScene = SceneList.InGame;
            }   
        }

        public void Initialize()
        {
            // Repeats Awake's test-mode check. It does not reload the options or change the next
            // scene.
            _isTestMode = (GSingleton<StorageUser>.instance.isDoLogin == false) ? true : false;
            if (isTestMode == true)
            {
                _isEnableTestMenu = true;
            }
        }
    }
}
