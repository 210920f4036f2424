/*
 * Provides the shared frame around content views: a title bar with an optional help button, a
 * background, and a top tab row. Initialize runs from OnEnable and caches children by index once:
 * 1 is the title, 2 the background, 3 the tabs. Views call OpenTitleFrame, then OpenTabFrame and
 * SetTabdelegate to label tabs and bind callbacks. Tab dictionaries are keyed from 1, so
 * zero-based tab i uses key i + 1.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
    public class ContentsFrame : MonoBehaviour
    {
        private enum TitleParts
        {
            /// <summary>
            /// Child indices inside the title object.
            /// </summary>
            Title = 1,
            Question = 2,
        }

        private enum TabParts
        {
            /// <summary>
            /// Child index of the highlight sprite inside the tab row.
            /// </summary>
            Select = 11,
        }

        private Dictionary<int, GameObject> _frameDic;
        private GameObject _titleObj;
        private GameObject _contentsBgObj;
        private GameObject _toptabObj;

        private UILocalize _title;
        private UIButton _question;
        private GameObject _tabSelectSprite;

        private Dictionary<int, UIButton> _tabButtonList = new Dictionary<int, UIButton>();
        private Dictionary<int, UILocalize> _tabLabelList = new Dictionary<int, UILocalize>();
        private string _helpPopupTitle = string.Empty;
        private string _helpPopupDesc = string.Empty;
        private bool _isInitialize = false;

        public void Initialize()
        {
            if (_isInitialize == true)
                return;

            _frameDic = UI.GetUIChildList<GameObject>(gameObject);
            _titleObj = _frameDic[1];
            _contentsBgObj = _frameDic[2];
            _toptabObj = _frameDic[3];

            Dictionary<int, GameObject> titlePartList = UI.GetUIChildList<GameObject>(_titleObj);
            _title = titlePartList[(int)TitleParts.Title].GetComponent<UILocalize>();
            _question = titlePartList[(int)TitleParts.Question].GetComponent<UIButton>();
            EventDelegate.Add(_question.onClick, OpenHelpPopup);

            _tabButtonList = UI.GetUIChildList<UIButton>(_toptabObj);
            _tabLabelList = UI.GetUIChildList<UILocalize>(_toptabObj);
            _tabSelectSprite = UI.GetUIChildList<GameObject>(_toptabObj)[(int)TabParts.Select];

            // Initialization here also initializes the tutorial handler, passing false.
            MonoSingleton<TutorialHandler>.instance.Initialize(false);

            _isInitialize = true;
        }

        public void OnEnable()
        {
            Initialize();
        }

        public void OpenTitleFrame(string title, int viewNo)
        {
            // CloseFrame hides the tab row, so views that need tabs must call OpenTabFrame after
            // this.
            CloseFrame();
            _titleObj.SetActive(true);
            _contentsBgObj.SetActive(true);
            _title.value = title;

            // The help button shows only when the setting is 1; otherwise the help texts are
            // cleared.
            if (TableGameContentsViewSetting.GetGuideBtnActivate(viewNo) == 1)
            {
                _question.gameObject.SetActive(true);
                _helpPopupTitle = TableGameContentsViewSetting.GetGameGuideTitle(viewNo);
                _helpPopupDesc = TableGameContentsViewSetting.GetGameGuideDescription(viewNo);
            }
            else
            {
                _question.gameObject.SetActive(false);
                _helpPopupTitle = string.Empty;
                _helpPopupDesc = string.Empty;
            }
        }

        public void DisableBackground()
        {
            _contentsBgObj.SetActive(false);
        }

        public void OpenTabFrame(int selectTabNo, params string[] titles)
        {
            _toptabObj.SetActive(true);

            // Covers every tab button: with 5 buttons and 3 titles, keys 4 and 5 are hidden. The
            // label dictionary must share the button keys.
            for (int i = 0; i < _tabButtonList.Count; i++)
            {
                if (titles.Length <= i)
                {
                    _tabLabelList[i + 1].gameObject.SetActive(false);
                    _tabButtonList[i + 1].gameObject.SetActive(false);
                }
                else
                {
                    if (i == selectTabNo)
                    {
                        // Moves the highlight under the selected tab: selectTabNo 1 uses key 2. If
                        // selectTabNo is not below titles.Length, the highlight stays where it
                        // was.
                        _tabSelectSprite.transform.localPosition = _tabButtonList[i + 1].transform.localPosition;
                    }

                    _tabLabelList[i + 1].gameObject.SetActive(true);
                    _tabButtonList[i + 1].gameObject.SetActive(true);
                    _tabLabelList[i + 1].value = titles[i];
                }
            }
        }

        public void SetTabdelegate(params EventDelegate.Callback[] callbacks)
        {
            // Binds callbacks to keys 1 through n; buttons past the callback count keep their
            // earlier handlers.
            for (int i = 0; i < callbacks.Length; i++)
            {
                _tabButtonList[i + 1].onClick.Clear();
                _tabButtonList[i + 1].onClick.Add(new EventDelegate(callbacks[i]));
            }
        }

        public void CloseFrame()
        {
            _titleObj.gameObject.SetActive(false);
            _contentsBgObj.SetActive(false);
            _toptabObj.SetActive(false);
        }

        private void OpenHelpPopup()
        {
            HelpPopup _helpPopup = (HelpPopup)PopupBase.GetPopup(PopupUINo.HelpPopup);
            _helpPopup.OpenPopup(false);
            _helpPopup.SetPopup(_helpPopupTitle, _helpPopupDesc);
        }

        /// <summary>
        /// The index is the dictionary key starting at 1, not the zero-based tab index that
        /// OpenTabFrame takes.
        /// </summary>
        public UIButton GetTabButtonByIndex(int index)
        {
            return _tabButtonList[index];
        }
    }
}
