/*
 * Pulses an object's scale between a base and a target while playing: each frame it grows by speed
 * times the smoothed frame time, then shrinks back the same way, repeating until stopped.
 */
using UnityEngine;

namespace Creatures {
    public class CreatureArrowAnimation : MonoBehaviour {
        private bool _isPlay = false;
        private bool _isReverse = false;

        private float _originalScale = 1;
        private float _scale = 1;
        private float _targetScale;
        private float _addValue;
        private float _speed;

        public void Play(float targetScale, float speed)
        {
            _isPlay = true;
            _isReverse = false;
            // This overload always starts from scale 1 and returns to scale 1.
            _scale = _originalScale = 1;
            _targetScale = targetScale;
            _addValue = 0;
            _speed = speed;
        }

        public void Play(float originScale, float targetScale, float speed)
        {
            _isPlay = true;
            _isReverse = false;
            _scale = originScale;
            _originalScale = originScale;
            _targetScale = targetScale;
            _addValue = 0;
            _speed = speed;
        }

        public void Stop()
        {
            _isPlay = false;
            // Resets to scale 1 even if Play started from another base.
            this.gameObject.transform.localScale = new Vector3(1, 1, 1);
        }

        public void Update()
        {
            if (_isPlay)
            {
                // For example, speed 2 at 0.016 s per frame adds 0.032, so 1 to 1.2 takes about
                // seven frames each way.
                _addValue = Time.smoothDeltaTime * _speed;
                if (_isReverse)
                {
                    _scale -= _addValue;
                    if (_scale <= _originalScale)
                    {
                        _scale = _originalScale;
                        _isReverse = false;
                    }
                }
                else
                {
                    _scale += _addValue;
                    if (_scale > _targetScale)
                    {
                        _scale = _targetScale;
                        _isReverse = true;
                    }
                }
                // Only x and y pulse; z stays 1.
                this.gameObject.transform.localScale = new Vector3(_scale, _scale, 1);
            }
        }
    }
}
