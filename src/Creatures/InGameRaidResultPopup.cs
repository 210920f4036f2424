/*
 * Shows the result of a raid boss fight. On open it reads the boss's remaining HP and marks the
 * boss eliminated when it is gone, then fills the portrait and the damage labels. One second later
 * RaidResutDirection turns table values into damage thresholds based on the boss's stored total
 * HP. SetGrade then lights at most one rank and sets the gauge fill. The caller must assign
 * totalDamage before the popup opens, because both the label and the grading read it.
 */
using UnityEngine;


namespace Creatures
{
    public class InGameRaidResultPopup : PopupBase
    {
        public enum Parts
        {
            Eliminate = 1,
            BossPortrait = 2,
            Rank = 3,
            TotalDamage = 4,
            CurrentDamage = 5,
            GaugeRankC = 6,
            GaugeRankB = 7,
            GaugeRankA = 8,
            GaugeRankS = 9,
            GaugeRank = 10,
            ExitButton = 11,
        }

        /// <summary>
        /// Damage used for the total label and for grading. It must be set before OpenPopup.
        /// </summary>
        public int totalDamage
        {
            get { return _totalDamage; }
            set { _totalDamage = value; }
        }

        private UISprite    _eliminateSprite;
        private InGamePortrait  _raidBossPortrait;
        private GameObject  _rankC;
        private GameObject  _rankB;
        private GameObject  _rankA;
        private GameObject  _rankS;
        private UILabel     _totalDamageLabel;
        private UILabel     _currentDamageLabel;

        private UISprite    _checkMarkRankC;
        private UISprite    _checkMarkRankB;
        private UISprite    _checkMarkRankA;
        private UISprite    _checkMarkRankS;
        private UISprite    _gaugeRank;

        private UIButton    _exitButton;

        private int         _totalDamage;
        private int         _currentDamage;

        public override void OnInitialize()
        {
            _eliminateSprite = GetPart<UISprite>(Parts.Eliminate);
            _raidBossPortrait = GetPart<InGamePortrait>(Parts.BossPortrait);

            Transform rankParent = GetPart<Transform>(Parts.Rank);
            _rankC = rankParent.FindChild("01_C").gameObject;
            _rankB = rankParent.FindChild("02_B").gameObject;
            _rankA = rankParent.FindChild("03_A").gameObject;
            _rankS = rankParent.FindChild("04_S").gameObject;

            _rankC.gameObject.SetActive(false);
	        _rankB.gameObject.SetActive(false);
	        _rankA.gameObject.SetActive(false);
	        _rankS.gameObject.SetActive(false);
            
            _totalDamageLabel = GetPart<UILabel>(Parts.TotalDamage);
            _currentDamageLabel = GetPart<UILabel>(Parts.CurrentDamage);
            _checkMarkRankC = GetPart<UISprite>(Parts.GaugeRankC).transform.FindChild("CheckMark").GetComponent<UISprite>();
			_checkMarkRankB = GetPart<UISprite>(Parts.GaugeRankB).transform.FindChild("CheckMark").GetComponent<UISprite>();
			_checkMarkRankA = GetPart<UISprite>(Parts.GaugeRankA).transform.FindChild("CheckMark").GetComponent<UISprite>();
			_checkMarkRankS = GetPart<UISprite>(Parts.GaugeRankS).transform.FindChild("CheckMark").GetComponent<UISprite>();
            _gaugeRank = GetPart<UISprite>(Parts.GaugeRank);
            _gaugeRank.fillAmount = 0.0f;

            _exitButton = GetPart<UIButton>(Parts.ExitButton);
            EventDelegate.Add( _exitButton.onClick, NextContentsUIScene );
            // The exit button starts disabled and is enabled in OpenPopup. Update ignores Escape
            // while it is disabled.
            _exitButton.isEnabled = false;
        }

        private void Update()
        {
            // 종료 버튼이 활성화 되지 않은 상태에서는 입력을 무시하는 구조
            if ( null != _exitButton)
			{
				if (!_exitButton.isEnabled)
				{
					return;
				}
			}

            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    NextContentsUIScene();
                }
            }
        }

        public override void OpenPopup(bool isIndependent)
        {
            base.OpenPopup(isIndependent);
            GameHandler.direction.HideDungeonTextRoot();

            // The first red-team creature is taken as the boss. With no red creatures this is
            // null, and the boss is shown as eliminated, with 0 HP remaining and no portrait
            // image.
            CreatureActivation raidSkill = GameHandler.gameData.redTeamCreatures.Count > 0 ? GameHandler.gameData.redTeamCreatures[0] : null;
            if (raidSkill != null && raidSkill.hp > 0.0f)
            {
                _eliminateSprite.gameObject.SetActive(false);
            }
            else
            {
                _eliminateSprite.gameObject.SetActive(true);
            }
            _raidBossPortrait.isBoss = true;
            _raidBossPortrait.InitPortrait();
            if (raidSkill != null)
            {
                _raidBossPortrait.SetPortrait(raidSkill.GetCreatureskill());
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // The remaining HP is truncated to an int and grouped with thousands separators, so
            // 12345.7 shows as 12,345 followed by the grey localized remain label.
            sb.Append(string.Format("{0:#,###0}", raidSkill != null ? (int)raidSkill.hp : 0));
            sb.Append(Util.StringFormat(" [cccccc]", Localization.Get("Remain")));
            _raidBossPortrait.SetBossHpLabel(sb.ToString());

            _totalDamageLabel.text = string.Format("{0:#,###0}", _totalDamage);

            // Damage this fight is the stored total HP minus the remaining HP, and with no red
            // creatures the whole total counts. For example, a total of 50000 with 12000 left
            // gives 38000.
            float totalHP = GSingleton<StorageDungeon>.instance.raidBossHp;
            
            if( GameHandler.gameData.redTeamCreatures.Count == 0 )
            {
                _currentDamage = (int)totalHP;
            }
            else
            {
                _currentDamage = (int)(totalHP - raidSkill.hp);
            }

            _currentDamageLabel.text = string.Format("{0:#,###0}", _currentDamage);

            _gaugeRank.fillAmount = 0.0f;
            _exitButton.isEnabled = true;

            // Grading waits one second. Invoke finds the method by its name, so this string must
            // match it exactly.
            Invoke("RaidResutDirection", 1.0f);
        }

        private void RaidResutDirection()
        {
            // Each table value becomes a threshold of bossHp * value / 10000. For example, 2500 on
            // a 1,000,000 HP boss gives 250000. SetGrade reads index 0 as S and expects the values
            // to fall from there down to C.
            System.Collections.Generic.List<int> dealList = TableInitData.GetDealingForGradeList(1);
            System.Collections.Generic.List<int> damageGrades = new System.Collections.Generic.List<int>();
    
            float bossHp = GSingleton<StorageDungeon>.instance.raidBossHp;
    
            for (int i = 0; i < dealList.Count; i++)
            {
                float rate = (dealList[i] / 10000.0f);
                int value = (int)(bossHp * rate);
                damageGrades.Add(value);
            }
            
            SetGrade(_totalDamage, damageGrades);
        }

        private void SetGrade(int totalDamage, System.Collections.Generic.List<int> damageGrades)
        {
            for (int i = 0; i < damageGrades.Count; i++)
            {
                Util.DebugUI("damageGrades[" + i + "] = " + damageGrades[i]);
            }

            // Checks run from S down, and each lower rank covers damage from its own threshold up
            // to just below the next one. Damage below damageGrades[3] lights no rank, and at
            // least four thresholds are needed.
            if (totalDamage >= damageGrades[0]) // S
            {
                _rankS.gameObject.SetActive(true);
            }
            else if (totalDamage >= damageGrades[1] && totalDamage < damageGrades[0]) // A
            {
                _rankA.gameObject.SetActive(true);
            }
            else if (totalDamage >= damageGrades[2] && totalDamage < damageGrades[1]) // B
            {
                _rankB.gameObject.SetActive(true);
            }
            else if (totalDamage >= damageGrades[3] && totalDamage < damageGrades[2]) // C
            {
                _rankC.gameObject.SetActive(true);
            }

            // 게이지 로직
            _gaugeRank.fillAmount = (totalDamage / (float)damageGrades[0]);
        }

        /// <summary>
        /// Both the exit button and Escape lead here and hand control back to the contents scene.
        /// </summary>
        private void NextContentsUIScene()
        {
            GameHandler.gameMain.GotoContentsScene();
        }
	}
}
