/*
 * Floating text label that shows either a warning (given as a localization key) or a coloured
 * normal text, plays for a set time, then fades and destroys itself. A Set*Text call must come
 * first, because it caches the UILabel and UILocalize. RunText then starts an iTween value tween.
 * Its per-update callback advances elapsed time and fades the label, and its completion callback
 * destroys the object unless it was set to continue.
 */
using UnityEngine;
using System.Text;

namespace Creatures
{
    public class DamageFontBasic : MonoBehaviour
    {
        public enum TextType : int
        {
            None = 0,
            Warning = 1,
            Normal  = 2,
            Heal    = 3,
            Ability = 4
        }

        private TextType _textType = TextType.None;
        private UILabel _textLabel = null;
        private UILocalize _textLocalize = null;

        private int _elementalDamage = 0;

        // Heal text check
        private int _baseVAlue = 0;
        private int _processValue = 0;

        private float _processTime = 0.0f;
        private bool _isContinue = false;
        private string _colorString = string.Empty;
        private string _markText = string.Empty;

        /// <summary>
        /// Default play length in seconds. A Set*Text call with playTime of zero or less keeps the
        /// current value.
        /// </summary>
        private float _playTime = 1.0f;

        public UILabel textLabel
        {
            get { return _textLabel; }
        }

        private void Initialize()
        {
            this._textLabel = gameObject.GetComponent<UILabel>();
            this._textLocalize = gameObject.GetComponent<UILocalize>();
        }

        public void SetWarningText(string keyText, float playTime, bool isContinue)
        {
            this.Initialize();

            this._textType = TextType.Warning;

            if (playTime > 0)
            {
                this._playTime = playTime;
            }
            this._textLocalize.value = keyText;
            this._isContinue = isContinue;
            
        }

        public void SetNormalText(string text, string colorString, float playTime, bool isContinue)
        {
            this.Initialize();

            this._textType = TextType.Normal;
            this._colorString = colorString;

            if (playTime > 0)
            {
                this._playTime = playTime;
            }
            this._textLabel.text = _colorString + text;
            this._isContinue = isContinue;
            
        }

        /// <summary>
        /// Uses _textLabel, so call this only after a Set*Text method.
        /// </summary>
        public void SetFontSize(int iFontSize)
        {
            this._textLabel.fontSize = iFontSize;
        }

        /// <summary>
        /// Counts the shown value up by one per update, starting from 0, until it reaches
        /// _baseVAlue, and jumps straight to it once half the play time has passed. For example,
        /// with a target of 500 and playTime 1 at 60 updates a second, the count reaches about 30
        /// by 0.5 s and then shows 500.
        /// </summary>
        private void UpdateHealText()
        {
            this._processValue++;
            if (this._processValue >= this._baseVAlue)
            {
                this._processValue = this._baseVAlue;
            }
            else if (this._processTime >= this._playTime * 0.5f)
            {
                this._processValue = this._baseVAlue;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(this._colorString);
            sb.Append(this._markText);
            sb.Append(this._processValue);

            this._textLabel.text = sb.ToString();
        }

        public void RunText()
        {
            this._textLabel.alpha = 1;
            this.CheckPlayTime();
        }

        private void CheckPlayTime()
        {
            // The tweened value itself is unused, since OnUpatePlayTime takes no argument. The
            // tween serves to call OnUpatePlayTime on every update and the completion method at
            // the end.
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", 0,
                "to", this._playTime,
                "time", this._playTime,                
                "onupdate", "OnUpatePlayTime",
                "OnComplete", "OnCompeltePlayTime",
                "OnCompleteTarget", gameObject
                ));
        }

        private void OnUpatePlayTime()
        {
            if (this._textType == TextType.Heal || this._textType == TextType.Heal)
            {
                UpdateHealText();
            }  
                        
            this._processTime += Time.smoothDeltaTime;

            // The fade starts at 70% of the play time and lowers alpha by about one per second.
            // With playTime 1 it begins at 0.7 s, and alpha is near 0.7 when the tween completes
            // and the object is destroyed. Continuing text neither fades nor is destroyed.
            if (this._isContinue == false)
            {
                if (this._processTime >= this._playTime * 0.7f)
                {
                    this._textLabel.alpha -= Time.smoothDeltaTime;
                }                

                if (this._textLabel.alpha < 0)
                {
                    this._textLabel.alpha = 0;
                }
            }                        
        }

        private void OnCompeltePlayTime()
        {
            if (this._isContinue == false)
            {
                DestroyFontObject();
            }            
        }

        private void DestroyFontObject()
        {
            iTween.Stop(gameObject);
            Destroy(gameObject);
        }
    }
}
