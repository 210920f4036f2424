/*
 * Shows a floating combo count on the child label "txt_combo_count" and removes it after a timed
 * delay. The caller sets the data with SetComoCountData, may call SetFontSize, then calls
 * RunComboCount. That starts two chained iTween value tweens that act only as timers: first the
 * play time, then the destroy delay. When the last one finishes it destroys the parent object,
 * which is the whole combo prefab instance.
 */
using UnityEngine;

namespace Creatures {
	public class DamageFontCombo : MonoBehaviour {
		#region enum

        public enum TextType
        {
            None        = 0,
            ComboDamage = 1,
            ComboCount  = 2
        }

		#endregion

		private UILabel _uiLabel;
        private string _ColorString = string.Empty;
        private float _playTime = 0.5f;
        private float _destroyDelay;
        private Color _gradientColor = new Color(255.0f, 255.0f, 255.0f);

        #region set

        /// <summary>
        /// Must run before SetFontSize and RunComboCount, because it finds the label and reads both
        /// durations from GameHandler.damage. The text is the color prefix followed by the number,
        /// so a prefix P and combo 7 show "P7".
        /// </summary>
        public void SetComoCountData(int comboPoint, string prevColorString)
        {
            _ColorString = prevColorString;
            _gradientColor = TableBattleAssist.GetComboColorRGB(comboPoint);

            _playTime = GameHandler.damage._comboCountPlayTime;
            _destroyDelay = GameHandler.damage._comboCountDestroyDelay;

            _uiLabel = transform.FindChild("txt_combo_count").GetComponent<UILabel>();
            _uiLabel.alpha = 1.0f;
            _uiLabel.text = _ColorString + comboPoint;
        }

        public void SetFontSize(int iFontSize)
        {
            _uiLabel.fontSize = iFontSize;
        }

        #endregion

        #region Playing

        public void RunComboCount()
        {
            CheckPlayTime();
        }

        private void CheckPlayTime()
        {
            // Tweens a dummy value from 0 to _playTime over _playTime seconds; only the completion
            // callback matters.
            iTween.ValueTo(gameObject, iTween.Hash(
                                                    "from", 0,
                                                    "to", _playTime,
                                                    "time", _playTime,
                                                    "onupdate", "OnUpatePlayTime",
                                                    "OnComplete", "OnCompeltePlayTime",
                                                    "OnCompleteTarget", gameObject
                                                  ));
        }

        private void OnUpatePlayTime()
        {
        }

        private void OnCompeltePlayTime()
        {
            // A delay of zero or less skips the second timer and removes the font at once.
            if (_destroyDelay > 0.0f)
            {
                iTween.ValueTo(gameObject, iTween.Hash(
                                                        "from", 0,
                                                        "to", _destroyDelay,
                                                        "time", _destroyDelay,
                                                        "onupdate", "OnUpateDelay",
                                                        "OnComplete", "OnCompelteDelay",
                                                        "OnCompleteTarget", gameObject
                                                      ));
            }
            else {
                DestroyFontObject();
            }
        }

        private void OnUpateDelay()
        {
        }

        private void OnCompelteDelay()
        {
            DestroyFontObject();
        }

        private void DestroyFontObject()
        {
            // Tweens are stopped before the destroy. The parent is destroyed because this
            // component sits on a child of the prefab root, as PrintComboCount sets it up.
            iTween.Stop(gameObject);
            Object.Destroy(transform.parent.gameObject);
        }

        #endregion
	}
	
}
