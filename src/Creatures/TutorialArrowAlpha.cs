/*
 * Shows and hides a tutorial arrow through its UIWidget alpha and its active state. ShowArrow
 * activates it and either sets alpha 1 at once or tweens it from 0 to 1 over _duration via
 * OnUpdateAlpha. HideArrow and HideDirect deactivate it and zero the alpha, while ShowArrowTemp
 * changes only the alpha and leaves isShow and the active state as they are.
 */
using UnityEngine;

namespace Creatures
{
    public class TutorialArrowAlpha : MonoBehaviour
    {
        public float _duration = 0.15f;

        private float _alpha;
        private UIWidget _widget;
        private UISprite _arrowSprite = null;
        private bool _isShow = false;

        public bool isShow
        {
            get { return _isShow; }
        }

        void Awake()
        {
            _widget = GetComponent<UIWidget>();

            // The arrow starts invisible until ShowArrow raises the alpha.
            _widget.alpha = 0.0f;

            _arrowSprite = GetComponent<UISprite>();
        }

        public void ShowArrow(bool isShowDirect)
        {
            gameObject.SetActive(true);
            _isShow = true;

            if (isShowDirect)
            {
                _widget.alpha = 1.0f;
            }
            else
            {

                iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", _duration,
                                                   "onupdatetarget", this.gameObject, "onupdate", "OnUpdateAlpha"));
            }
        }

        public void HideArrow()
        {
            this.gameObject.SetActive(false);
            _isShow = false;
            _widget.alpha = 0.0f;
        }

        public void ShowArrowTemp(bool isShow)
        {
            if (isShow)
                _widget.alpha = 1.0f;
            else
                _widget.alpha = 0.0f;
        }


        public void HideDirect()
        {
            _isShow = false;

            // _widget is set in Awake, which Unity runs only once the object is active, so this
            // check covers an arrow that was never shown.
            if (_widget != null)
            {
                _widget.alpha = 0.0f;
            }

            this.gameObject.SetActive(false);
        }

        void OnUpdateAlpha(float alpha)
        {
            if (_widget != null)
                _widget.alpha = alpha;
        }

        void OnCompleteAlpha()
        {
            if (!_isShow)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
