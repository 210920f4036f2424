/*
 * Loops a finger hint for the tutorial. StartFingerAnimation places the finger at fingerPos and
 * tweens it to downPos in 0.5 s, then to destPos over the next 0.5 s. After 1 s it fades the
 * sprite alpha from _alpha toward 0.004 over 0.5 s. The fade's completion restores alpha 1 and
 * calls StartFingerAnimation again with the stored positions, so each cycle takes 1.5 s.
 * ShowFingerTemp can hide the finger without stopping the loop, and StopHandAnimation ends it.
 */
using UnityEngine;

namespace Creatures
{
    public class TutorialFingerAnimation : MonoBehaviour
    {
        private UISprite _sprite = null;
        private UIWidget _widget = null;

        private bool _isPlaying = false;

        private Vector3 _fingerPos = Vector3.zero;
        private Vector3 _downPos = Vector3.zero;
        private Vector3 _destPos = Vector3.zero;

        private float _alpha = 1.0f;

        private bool _isEnableShowFingerTemp = false;

        public bool isPlaying
        {
            get { return _isPlaying; }
        }

        public void StopHandAnimation()
        {
            // Stopping every tween on the object also drops the pending fade, so
            // OnCompleteHandMove cannot restart the loop.
            iTween.Stop(gameObject);
            this.gameObject.SetActive(false);
            _isPlaying = false;
        }

        public void StartFingerAnimation(Vector3 fingerPos, Vector3 downPos, Vector3 destPos)
        {
            // Only a call made while not playing activates the object; repeat calls from
            // OnCompleteHandMove just restart the tweens.
            if (_isPlaying == false)
            {
                _isPlaying = true;
                gameObject.SetActive(true);
            }

            this.transform.localPosition = fingerPos;
            _fingerPos = fingerPos;
            _downPos = downPos;
            _destPos = destPos;

            // Sprite and widget are fetched on first use.
            if (_sprite == null)
            {
                _sprite = GetComponent<UISprite>();
            }
            if (_widget == null)
            {
                _widget = GetComponent<UIWidget>();
            }

            iTween.MoveTo(gameObject, iTween.Hash("position", _downPos, "easytype", "linear", "time", 0.5f, "islocal", true));
            iTween.MoveTo(gameObject, iTween.Hash("position", destPos, "delay", 0.5f, "time", 0.5f,
                                                  "easytype", "linear", "islocal", true));

            iTween.ValueTo(gameObject, iTween.Hash("delay", 1.0f, "time", 0.5f, "easytype", "linear", "from", _alpha, "to", 0.004f,
                                                   "onupdatetarget", this.gameObject, "onupdate", "UpdateFromValue",
                                                   "OnComplete", "OnCompleteHandMove", "OnCompleteTarget", gameObject));
        }

        void UpdateFromValue(float newValue)
        {
            // While ShowFingerTemp has the finger hidden, fade updates are ignored, so the sprite
            // stays at 0.
            if (!_isEnableShowFingerTemp)
            {
                _sprite.alpha = newValue;
            }
        }

        void OnCompleteHandMove()
        {
            _alpha = 1.0f;

            if (!_isEnableShowFingerTemp)
                _sprite.alpha = _alpha;

            StartFingerAnimation(_fingerPos, _downPos, _destPos);
        }

        /// <summary>
        /// Hiding sets the alpha to 0 and blocks fade updates; showing restores _alpha, which is 1
        /// between cycles.
        /// </summary>
        public void ShowFingerTemp(bool isShow)
        {
            if (isShow)
            {
                _sprite.alpha = _alpha;
                _isEnableShowFingerTemp = false;
            }
            else
            {
                _sprite.alpha = 0.0f;
                _isEnableShowFingerTemp = true;
            }
        }

        void OnCompleteReverseMove()
        {
            iTween.MoveTo(gameObject, iTween.Hash("position", _downPos, "time", 0.25f, "islocal", true, "OnComplete", "OnCompleteMove",
                                                  "OnCompleteTarget", this.gameObject));
        }
    }
}
