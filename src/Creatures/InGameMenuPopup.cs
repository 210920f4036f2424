/*
 * Runs the in-battle pause menu. On initialize it wires the give-up, return and sound controls,
 * and sets the sound toggles from the saved option store. Opening the menu moves combat from tile
 * selection into a popup state and hides any tutorial hints. Closing it saves the options,
 * restores tile selection and shows the hints again. Give-up goes through the shared confirmation
 * popup, whose confirm action runs the callback handed in through giveFunc and then clears the
 * AI-play flag. After their first call, the sound handlers flip the stored ON/OFF value on every
 * notification.
 */
using UnityEngine;
using Creatures;

namespace Creatures
{
    public class InGameMenuPopup : PopupBase
    {
        #region [[ - public - ]]

        /// <summary>
        /// Each value is the key GetPart uses to fetch one widget of this popup.
        /// </summary>
        public enum Parts
        {
            EffectSoundLevel_ON = 1,
            EffectSoundLevel_OFF = 2,
            BackgroundSoundLevel_ON = 3,
            BackgroundSoundLevel_OFF = 4,
            GiveUpButton = 5,
            ReturnGameButton = 6,
        }

        /// <summary>
        /// Action run when the player confirms giving up. It may stay null, in which case GiveUp
        /// only clears the AI-play flag.
        /// </summary>
        public EventDelegate.Callback	giveFunc
        {
            get { return _giveFunc; }
            set { _giveFunc = value; }
        }

        #endregion

        #region [[ - 유니크한 함수 - ]]

        public override void OnInitialize()
        {
            UIButton giveUpButton = GetPart<UIButton>(Parts.GiveUpButton);
            // In the in-game tutorial the give-up button is switched off and drawn as disabled,
            // and no click handler is attached, so this menu offers no way to give up there.
            if( GameHandler.gameData.processorType == ProcessorType.InGameTutorial)
            {
                giveUpButton.enabled = false;
                giveUpButton.state = UIButtonColor.State.Disabled;
            }
            else
            {
                // Clicking give-up does not quit directly. It opens the confirmation popup, and
                // only that popup's confirm button reaches GiveUp.
                EventDelegate.Add(giveUpButton.onClick, new EventDelegate.Callback(OnQuestionPopup));            	
            }

            // The return button only closes the menu, and ClosePopup also saves the options and
            // puts combat back into tile selection.
            EventDelegate.Add(GetPart<UIButton>(Parts.ReturnGameButton).onClick, ClosePopup);

            _sfxSoundToggle_ON = GetPart<UIToggle>(Parts.EffectSoundLevel_ON);
            EventDelegate.Add(_sfxSoundToggle_ON.onChange, new EventDelegate.Callback(OnSfxSoundToggle));

            _sfxSoundToggle_OFF = GetPart<UIToggle>(Parts.EffectSoundLevel_OFF);
            EventDelegate.Add(_sfxSoundToggle_ON.onChange, new EventDelegate.Callback(OnSfxSoundToggle));

            _bgmSoundToggle_ON = GetPart<UIToggle>(Parts.BackgroundSoundLevel_ON);
            EventDelegate.Add(_bgmSoundToggle_ON.onChange, new EventDelegate.Callback(OnBgmSoundToggle));

            _bgmSoundToggle_OFF = GetPart<UIToggle>(Parts.BackgroundSoundLevel_OFF);
            EventDelegate.Add(_bgmSoundToggle_ON.onChange, new EventDelegate.Callback(OnBgmSoundToggle));

            // startsActive only decides the initial check state. The stored option picks which of
            // the ON/OFF pair starts checked, so each pair first shows the saved value.
            if (GSingleton<StorageGameOption>.instance.stateSfx == GameOptionState.ON)
            {
                _sfxSoundToggle_ON.startsActive = true;
                _sfxSoundToggle_OFF.startsActive = false; 
            }
            else
            {
                _sfxSoundToggle_ON.startsActive = false;
                _sfxSoundToggle_OFF.startsActive = true; 
            }

            if (GSingleton<StorageGameOption>.instance.stateBgm == GameOptionState.ON)
            {
                _bgmSoundToggle_ON.startsActive = true;
                _bgmSoundToggle_OFF.startsActive = false; 
            }
            else
            {
                _bgmSoundToggle_ON.startsActive = false;
                _bgmSoundToggle_OFF.startsActive = true; 
            }
        
        }

        public void OnQuestionPopup()
        {
            // The shared popup is opened before its text and confirm action are set. The title and
            // body are localization keys chosen by region: the battlefield gets the battle wording
            // and every other region gets the dungeon wording, but both confirm into the same
            // GiveUp.
            GlobalSystemPopup.OpenPopup();
            if (GameHandler.gameData.regionType == RegionType.BattleField)
            {        
                GlobalSystemPopup.SetPopup("Title_GiveupBattle", "Cont_GiveupBattle", true);
                GlobalSystemPopup.SetConfirmationFunc(GiveUp);
            }
            else
            {
                GlobalSystemPopup.SetPopup("Title_GiveupDungeon", "Cont_GiveupDungeon", true);
                GlobalSystemPopup.SetConfirmationFunc(GiveUp);        	
            }
        }
        
		#endregion
		
		#region [[ - override - ]]

		public override void OpenPopup(bool isIndependent)
		{
            // During a replay the menu never opens. The base open is skipped, so combat state and
            // tutorial hints stay untouched.
            if(GameHandler.gameData.processorType == ProcessorType.InGameReplay)
            {
                return;
            }

			base.OpenPopup(isIndependent);

            // Only SelectTile is swapped for OpenPopup; any other combat state is left as it is,
            // and ClosePopup undoes just this one swap.
            if (GameHandler.gameData.combatState == CombatState.SelectTile)
            {
                GameHandler.gameData.combatState = CombatState.OpenPopup;
            }

            if (GameHandler.gameData.processorType == ProcessorType.InGameTutorial)
            {
                // The tutorial arrow and finger are hidden temporarily only while they are
                // showing, and ClosePopup shows them again under the same checks.
                if (MonoSingleton<TutorialHandler>.instance.IsOpenTutorialArrow())
                {
                    MonoSingleton<TutorialHandler>.instance.tutorialArrowAlpha.ShowArrowTemp( false );
                }

                if (MonoSingleton<TutorialHandler>.instance.tutorialFingerAnimation.isPlaying)
                {
                    MonoSingleton<TutorialHandler>.instance.tutorialFingerAnimation.ShowFingerTemp( false );
                }
            }
		}

		public override void ClosePopup()
		{
            // Options are saved before the base close runs, so sound changes made in the menu are
            // stored as soon as it closes.
            GSingleton<StorageGameOption>.instance.Save();
			base.ClosePopup();
            // Combat returns to SelectTile only if it is still in OpenPopup. If something else
            // changed the combat state while the menu was open, that newer state is kept.
            if (GameHandler.gameData.combatState == CombatState.OpenPopup)
            {
                GameHandler.gameData.combatState = CombatState.SelectTile;
            }
            _combatStateOnMenuOpen = CombatState.None;

            if (GameHandler.gameData.processorType == ProcessorType.InGameTutorial)
            {
                if (MonoSingleton<TutorialHandler>.instance.IsOpenTutorialArrow())
                {
                    MonoSingleton<TutorialHandler>.instance.tutorialArrowAlpha.ShowArrowTemp( true );
                }

                if (MonoSingleton<TutorialHandler>.instance.tutorialFingerAnimation.isPlaying)
                {
                    MonoSingleton<TutorialHandler>.instance.tutorialFingerAnimation.ShowFingerTemp( true );
                }
            }
		}

		#endregion

        /// <summary>
        /// Confirm action of the give-up question popup. It runs the caller's callback first and
        /// then turns AI play off.
        /// </summary>
        private void GiveUp()
        {
            if (_giveFunc != null) _giveFunc();
            GameHandler.gameData.isPlayerAIMode = false;
        }

        private void OnSfxSoundToggle()
        {
            // The first call only sets the flag and returns, so the notification raised while the
            // toggle applies its start state does not change the option. Every later call inverts
            // the stored sfx value, whatever value the toggle itself holds.
            if (!_isInitializeSfxToggle)
            {
                _isInitializeSfxToggle = true;
                return;
            }

            if (GSingleton<StorageGameOption>.instance.stateSfx == GameOptionState.ON)
            {
                GSingleton<StorageGameOption>.instance.stateSfx = GameOptionState.OFF;
            }
            else
            {
                GSingleton<StorageGameOption>.instance.stateSfx = GameOptionState.ON;
            }
        }

        private void OnBgmSoundToggle()
        {
            // The background-music handler follows the same rule: it skips its first call, and
            // each later call flips the stored bgm value between ON and OFF.
            if (!_isInitializeBgmToggle)
            {
                _isInitializeBgmToggle = true;
                return;
            }

            if (GSingleton<StorageGameOption>.instance.stateBgm == GameOptionState.ON)
            {
                GSingleton<StorageGameOption>.instance.stateBgm = GameOptionState.OFF;
            }
            else
            {
                GSingleton<StorageGameOption>.instance.stateBgm = GameOptionState.ON;
            }
        }

        #region [[ - 변수 - ]]

        private CombatState _combatStateOnMenuOpen = CombatState.None;

        private UIToggle                _sfxSoundToggle_ON;
        private UIToggle                _sfxSoundToggle_OFF;
        private UIToggle                _bgmSoundToggle_ON;
        private UIToggle                _bgmSoundToggle_OFF;
        private EventDelegate.Callback	_giveFunc;

        /// <summary>
        /// Each flag starts false and turns true on its handler's first call. Nothing here resets
        /// them, so only the first notification per instance is skipped.
        /// </summary>
        private bool _isInitializeSfxToggle = false;
        private bool _isInitializeBgmToggle = false;
        #endregion
    }
} // namespace Creatures
