/*
 * Handles the on-screen back button and the Escape key. A back press first checks blocking states
 * in a fixed order: wait overlay, disabled back key, web views, tutorial, open popup and chat.
 * Only when none of these apply does it run registered callbacks or pop
 * ContentsViewBase.openViewList, offering to quit on the main view. SetBackButtonEvent replaces
 * the callbacks and shows or hides the button. It has no visible effect until Initialize has found
 * the button component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NorreNor;

namespace Creatures
{
    public class BackButtonController : MonoBehaviour
    {
        private UIButton _backButton;
        private Transform _backSpriteGroup;

        private bool _isInitialize = false;

        private bool _isOpenWebView = false;

        private bool _isNotBackKey = false;

        private AudioSource _audioSource;
        public AudioClip _backButtonClick;

        /// <summary>
        /// When set, this replaces OnBackButton for the Escape key only; clicks on the button still
        /// call OnBackButton.
        /// </summary>
        private EventDelegate.Callback _backDelegate;
        /// <summary>
        /// When non-empty, these run instead of the view-stack pop in OnBackButton.
        /// </summary>
        private List<EventDelegate> _backCallFuncs = new List<EventDelegate>();

        #region Properties
        public bool isNotBackKey
        {
            get { return _isNotBackKey; }
            set { _isNotBackKey = value; }
        }

        public bool isOpenWebView
        {
            get { return _isOpenWebView; }
            set { _isOpenWebView = value; }
        }

        #endregion

        public void SetBackDelegate(EventDelegate.Callback func)
        {
            _backDelegate = func;
        }

        public void Initialize()
        {
            Util.DebugUI("Init BackButton");

            if (_isInitialize == true)
                return;

            _backButton = GetComponent<UIButton>();
            _backSpriteGroup = UI.GetUIChildList<Transform>(gameObject)[0];

            _backButton.onClick.Clear();
            EventDelegate.Add(_backButton.onClick, OnBackButton);

            _audioSource = GetComponent<AudioSource>();

            SetBackButtonEvent();
        }

        void OnDestroy()
        {
            // Called with no arguments, this drops every registered callback.
            SetBackButtonEvent();
        }

        public void Update()
        {
            // Escape is polled only in the Windows editor and on Android.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    if (_backDelegate != null)
                        _backDelegate();
                    else
                        OnBackButton();
                }
            }
        }

        public void OnBackButton()
        {
            // The click sound plays before any check, so blocked presses still make a sound.
            Util.PlaySound(_audioSource, _backButtonClick, true);

            if (MonoSingleton<WaitCollider>.instance.gameObject.activeSelf == true)
                return;

            if (_isNotBackKey == true)
                return;

            if (_isOpenWebView == true || MonoSingleton<WebViewPopupList>.instance.isOpenWebView == true)
            {
                MonoSingleton<WebViewPopupList>.instance.CloseWebViewList();
                return;
            }

            // During a tutorial the press is ignored; if the guide arrow is showing, a hint text
            // is shown instead.
            if (MonoSingleton<TutorialHandler>.instance.isRunTutorial == true ||
                MonoSingleton<TutorialHandler>.instance.currentTutorialNo != TutorialNo.None ||
                MonoSingleton<TutorialHandler>.instance.IsOpenTutorialArrow() == true)
            {
                if (MonoSingleton<TutorialHandler>.instance.IsOpenTutorialArrow() == true)
                {
                    MonoSingleton<TutorialHandler>.instance.OpenTutorialHelpText(Localization.Get("tutorialpoint"), true, 0.0f, 0.0f);
                }
                return;
            }

            if (PopupBase.isOpenPopup == true)
            {
                // With the search popup open, back cancels matching instead of closing the popup.
                if (PopupBase.GetPopup(PopupUINo.SearchPopup).isOpen == true)
                {
                    PopupBase.GetPopup(PopupUINo.SearchPopup).GetComponent<SearchPopup>().MatchingCancel();
                }
                else
                {
                    PopupBase.current.ClosePopup();
                }
                return;
            }

            if (ContentsViewBase._chatView.isOpen == true)
            {
                ContentsViewBase._chatView.CloseChat();
                return;
            }

            if (0 < _backCallFuncs.Count)
            {
                // Every callback runs in order, and the view stack is left untouched.
                for (int i = 0; i < _backCallFuncs.Count; i++)
                {
                    _backCallFuncs[i].Execute();
                }
            }
            else
            {
                if (ContentsViewBase.currentView.viewNo == ViewNo.MainUIView)
                {
                    GlobalSystemPopup.OpenPopup();
                    GlobalSystemPopup.SetPopup("Title_CloseGame", "Cont_CloseGame", true);
                    GlobalSystemPopup.SetConfirmationFunc(CloseAppliction);
                }
                else
                {
                    if (ContentsViewBase.isAddTempView == true)
                    {
                        ContentsViewBase.isAddTempView = false;
                    }

                    // Pops the current view; at this point openViewList must hold at least one
                    // entry.
                    ContentsViewBase.openViewList.RemoveAt(ContentsViewBase.openViewList.Count - 1);

                    if (0 < ContentsViewBase.openViewList.Count)
                    {
                        ContentsViewBase.openViewList[ContentsViewBase.openViewList.Count - 1].OpenView();
                        // RequestUpgradeView is reopened with its previous state and the stored
                        // creature, or with null when requestedCreatureId is 0 or less.
                        if (ContentsViewBase.openViewList[ContentsViewBase.openViewList.Count - 1].viewNo == ViewNo.RequestUpgradeView)
                        {
                            RequestUpgradeViewState state = ((RequestUpgradeView)ContentsViewBase.openViewList[ContentsViewBase.openViewList.Count - 1]).viewState;
                            CreatureData creature = null;
                            if (0 < GSingleton<StorageUser>.instance.requestedCreatureId)
                            {
                                creature = GSingleton<StorageUser>.instance.GetCreatureDataAsNo(GSingleton<StorageUser>.instance.requestedCreatureId);
                            }
                            ((RequestUpgradeView)ContentsViewBase.openViewList[ContentsViewBase.openViewList.Count - 1]).SetViewState(state, creature);
                        }
                    }
                    else
                    {
                        // With the stack empty, the button hides and the main view opens.
                        SetBackButtonActive(false);
                        ContentsViewBase.GetView(ViewNo.MainUIView).OpenView();
                    }
                }
            }
        }

        public void SetBackButtonEvent(params EventDelegate[] funcs)
        {
            // Callbacks are cleared even when the button is not initialized yet.
            _backCallFuncs.Clear();
            if (null == _backButton)
                return;

            if (funcs != null)
            {
                for (int i = 0; i < funcs.Length; i++)
                {
                    _backCallFuncs.Add(funcs[i]);
                }
            }

            // Hidden only when there are no open views and no callbacks: 0 views with 1 callback
            // still shows the button.
            if (0 >= ContentsViewBase.openViewList.Count && 0 >= _backCallFuncs.Count)
            {
                SetBackButtonActive(false);
            }
            else
            {
                SetBackButtonActive(true);
            }
        }

        public void SetBackButtonActive(bool isValue)
        {
            _backButton.isEnabled = isValue;
            _backSpriteGroup.gameObject.SetActive(isValue);
        }

        private void CloseAppliction()
        {
            Application.Quit();
        }
    }
}
