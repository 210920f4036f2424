/*
 * Shows the outcome of a PvP match. On open it picks the victory, defeat or draw title and
 * background, fills the reward labels and loads the league marks from before and after the match.
 * It then starts a coroutine that plays the result sequence. The coroutine reveals the league
 * bonus, shows the full reward totals, uncovers the new league mark and plays an up, down or idle
 * animation. The exit button is activated only at the end, and until then Update ignores the
 * Escape key. Exit leaves for the contents scene, disconnecting from the arena server in live PvP.
 */
using System.Collections;
using UnityEngine;


namespace Creatures
{
    public class InGamePvPResultPopup : PopupBase
    {
        /// <summary>
        /// Each value is the key GetPart uses to fetch one widget of this result popup.
        /// </summary>
        public enum Parts
        {
            ResultSprite = 1,
            LeagueMark = 2,
            GainLadder = 3,
            GainGold = 4,
            GainCP = 5,
            BonusGold = 6,
            BonusCP = 7,
            ExitButton = 8,
        }

        private Transform _leagueMark;
		private Animator _leagueMarkAnimator;

		private UISprite _resultImage;

        // position mark
        private UISprite _leagueIcon_prev;
        private UISprite _leagueIconTier_prev;
        private UISprite _leagueName_prev;

        private UISprite _leagueIcon_cur;
        private UISprite _leagueIconTier_cur;
        private UISprite _leagueName_cur;

        // benefit
        private UILabel		_gainLadderLabel;
        private UILabel		_gainGoldLabel;
        private UILabel		_gainCpLabel;

        // bonus benefit
        private UILabel		_bonusGoldLabel;
        private UILabel		_bonusCpLabel;

        private UIButton	_exitButton;

		//배경
		private UISprite	_winBg;
		private UISprite	_defeatBg;
		private UISprite	_backGlowBg;

        // starting values
        private int			_currentLadder;
        private long		_currentGold;
        private int			_currentCP;

        // numberic values
        private int			_gainLadder;
        private int			_gainGold;
        private int			_gainCP;

        // League Value
        private int         _prevLeagueId;
        private int         _curLeagueId;

        public override void OnInitialize()
        {
            _resultImage = GetPart<UISprite>(Parts.ResultSprite);
            _leagueMark = GetPart<Transform>(Parts.LeagueMark);
            
			// The animator stays off until the coroutine has revealed the new league mark, so no
			// league animation plays on the half-filled mark.
			_leagueMarkAnimator = _leagueMark.GetComponent<Animator>();
			_leagueMarkAnimator.enabled = false;
            
			// The _01 children show the league before the match and the _02 children the league
			// after it. The _02 set is hidden just below and revealed by the coroutine.
			_leagueIcon_prev = _leagueMark.FindChild("LeagueIcon_01").GetComponent<UISprite>();
            _leagueIconTier_prev = _leagueIcon_prev.transform.FindChild("TierImage_01").GetComponent<UISprite>();
            _leagueName_prev = _leagueMark.FindChild("LeagueName_01").GetComponent<UISprite>();

            _leagueIcon_cur = _leagueMark.FindChild("LeagueIcon_02").GetComponent<UISprite>();
            _leagueIconTier_cur = _leagueIcon_cur.transform.FindChild("TierImage_02").GetComponent<UISprite>();
            _leagueName_cur = _leagueMark.FindChild("LeagueName_02").GetComponent<UISprite>();

            _leagueIcon_cur.enabled = false;
            _leagueIconTier_cur.enabled = false;
            _leagueName_cur.enabled = false;

            _gainLadderLabel = GetPart<UILabel>(Parts.GainLadder);
            _gainGoldLabel = GetPart<UILabel>(Parts.GainGold);
			_gainCpLabel = GetPart<UILabel>(Parts.GainCP);

			_bonusGoldLabel = GetPart<UILabel>(Parts.BonusGold);
            _bonusCpLabel = GetPart<UILabel>(Parts.BonusCP);

            _exitButton = GetPart<UIButton>(Parts.ExitButton);

            // The exit button is inactive until the result sequence ends. Its click target depends
            // on mode: live PvP goes to NextSceneContentsUI, and every other processor type goes
            // to ReturnBattleRecordListView.
            _exitButton.gameObject.SetActive(false);
            if (GameHandler.gameData.processorType == ProcessorType.InGamePvP)
            {
                EventDelegate.Add(_exitButton.onClick, NextSceneContentsUI);
            }
            else
            {
                EventDelegate.Add(_exitButton.onClick, ReturnBattleRecordListView);
            }
            
            // All three backgrounds start hidden, and OpenPopup turns on the ones that match the
            // result.
            Transform backgroundParent = transform.FindChild("Background");
            _winBg          = backgroundParent.FindChild("WinBg").GetComponent<UISprite>();
            _winBg.gameObject.SetActive(false);
            _defeatBg       = backgroundParent.FindChild("DefeatBg").GetComponent<UISprite>();
            _defeatBg.gameObject.SetActive(false);
            _backGlowBg     = backgroundParent.FindChild("backGlowBg").GetComponent<UISprite>();
            _backGlowBg.gameObject.SetActive(false);
        }

        private void Update()
        {
            // 종료 버튼이 활성화 되지 않은 상태에서는 입력을 무시하는 구조
            if(null != _exitButton)
			{
				// While the exit button is inactive, Update returns early. If the button was never
				// found, this check is skipped and Escape is handled at once.
				if(!_exitButton.gameObject.activeSelf)
				{
					return;
				}
			}

            // Escape is only checked in the Windows editor and on Android. It always takes the
            // NextSceneContentsUI path, whatever the processor type.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    NextSceneContentsUI();
                }
            }
        }

        private void NextSceneContentsUI()
        {
            // The arena connection is closed before the scene change starts.
            NetSingleton<ArenaNetHandler_Clone>.instance.DisconnectServer();
            SceneChanger.ChangeScene(SceneList.Contents);
        }

        private void ReturnBattleRecordListView()
        {
            GameHandler.gameMain.GotoContentsScene();
        }

        public override void OpenPopup(bool isIndependent)
        {
            base.OpenPopup(isIndependent);

            // Victory shows the win background with the glow, defeat shows the defeat background
            // without it, and any other result shows the win background without the glow next to
            // the draw title.
            if (GameHandler.gameData.resultState == ResultState.Victory)
            {
				_winBg.gameObject.SetActive(true);
				_backGlowBg.gameObject.SetActive(true);
                Util.ChangeImageTextPvPAtlas(_resultImage, "Laubched_ImageText_PVP", "img_title_pvp_victory");
                
            }
            else if (GameHandler.gameData.resultState == ResultState.Defeat)
            {
				_defeatBg.gameObject.SetActive(true);
				_backGlowBg.gameObject.SetActive(false);
                Util.ChangeImageTextPvPAtlas(_resultImage, "Laubched_ImageText_PVP", "img_title_pvp_defeat");
            }
            else
            {
				_winBg.gameObject.SetActive(true);
				_backGlowBg.gameObject.SetActive(false);
				Util.ChangeImageTextPvPAtlas(_resultImage, "Laubched_ImageText_PVP", "img_title_pvp_draw");
            }

            // On victory, the gold and CP shown first leave out the league bonus. For example,
            // acquireGold 1200 with a league bonus of 200 shows 1000 here; the coroutine later
            // shows +200 and then 1200.
            int currentLeagueId = GameHandler.gameData.currentLeagueId;
            
            int gainGold = GameHandler.gameData.acquireGold;
            int gainCp = GameHandler.gameData.acquireCp;
            
            if (GameHandler.gameData.resultState == ResultState.Victory)
            {
                gainGold -= TableLeague.GetBonusRewardGold(currentLeagueId);
                gainCp -= TableLeague.GetBonusRewardCp(currentLeagueId);
            }
            
			_gainLadderLabel.text = GameHandler.gameData.ladderScore.ToString();
			_gainGoldLabel.text = gainGold.ToString();
			_gainCpLabel.text = gainCp.ToString();
            
		    // The previous and current league ids are kept in fields so the coroutine can compare
		    // them to choose an animation.
		    _prevLeagueId = GSingleton<DirectionFlags>.instance.previousLeague;
            _curLeagueId = GSingleton<DirectionFlags>.instance.currentLeague;

            _leagueIcon_prev.spriteName = TableLeague.GetIconName(_prevLeagueId);
            _leagueIconTier_prev.spriteName = TableLeague.GetIconTierName(_prevLeagueId);
            Util.ChangeImageTextPvPAtlas(_leagueName_prev, "Laubched_ImageText_PVP", TableLeague.GetImgLeagueText(_prevLeagueId));

            _leagueIcon_cur.spriteName = TableLeague.GetIconName(_curLeagueId);
            _leagueIconTier_cur.spriteName = TableLeague.GetIconTierName(_curLeagueId);
            Util.ChangeImageTextPvPAtlas(_leagueName_cur, "Laubched_ImageText_PVP", TableLeague.GetImgLeagueText(_curLeagueId));

            StartCoroutine(LeagueDiretionCoroutine());
        }

        
        private IEnumerator LeagueDiretionCoroutine()
        {
			// A half-second pause lets the base amounts show before the bonus step begins.
			yield return new WaitForSeconds(0.5f);

            // These are the full amounts, bonus included, that replace the reduced values set in
            // OpenPopup.
            int gainGold = GameHandler.gameData.acquireGold;
            int gainCp = GameHandler.gameData.acquireCp;

            if (GameHandler.gameData.resultState == ResultState.Victory)
            {
                int currentLeagueId = GameHandler.gameData.currentLeagueId;

                // The bonus is only revealed when gold, CP and ladder score add up to more than
                // zero. Otherwise the bonus labels stay as they are and the one-second pause is
                // skipped.
                int sumBonusValue = (GameHandler.gameData.acquireGold + GameHandler.gameData.acquireCp + GameHandler.gameData.ladderScore);
                if( sumBonusValue > 0)
                {
                    _bonusGoldLabel.text = string.Format("+{0}"
                                                        , TableLeague.GetBonusRewardGold(currentLeagueId).ToString());
                    _bonusCpLabel.text = string.Format("+{0}"
                                                        , TableLeague.GetBonusRewardCp(currentLeagueId).ToString());
                    _bonusGoldLabel.gameObject.SetActive(true);
                    _bonusCpLabel.gameObject.SetActive(true);
                    yield return new WaitForSeconds(1.0f);
                }
            }

            // The gain labels now show the full totals, so on victory they grow by the bonus that
            // was just revealed.
            _gainGoldLabel.text = gainGold.ToString();
            _gainCpLabel.text = gainCp.ToString();


            _leagueIcon_cur.enabled = true;
            _leagueIconTier_cur.enabled = true;
            _leagueName_cur.enabled = true;

			_leagueMarkAnimator.enabled = true;

        	// Comparing the ids picks the animation: equal ids play idle, a larger current id
        	// plays up and a smaller one plays down.
        	if ( _curLeagueId == _prevLeagueId )
        	{
        		_leagueMarkAnimator.Play( "ani_leagueidle" );
        	}
        	else if ( _curLeagueId > _prevLeagueId )
			{
				_leagueMarkAnimator.Play( "ani_leagueup" );
        	}
        	else if ( _curLeagueId < _prevLeagueId )
        	{
        		_leagueMarkAnimator.Play( "ani_leaguedown" );
        	}

			// The exit button appears 1.5 seconds after the league animation starts. That also
			// lifts Update's block on Escape.
			yield return new WaitForSeconds(1.5f);

        	_exitButton.gameObject.SetActive(true);

            IGAWorks.AdBrix_Retention("endPvP_");
        }
	}
}
