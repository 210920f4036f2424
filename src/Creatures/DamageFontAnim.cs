/*
 * Shows a floating damage number that counts up by one per frame from a start value to a final
 * value, then destroys its own GameObject. SetFontData chooses which child font object to show,
 * fills its label, and caches the label and the Animator. RunFontAnimation then starts playback,
 * and Update drives the count and the cleanup. SetFontData must therefore run before
 * RunFontAnimation. The class reads the label's alpha but never writes it, so the number ends only
 * when something else fades the label to zero.
 */
using UnityEngine;

using System.Text;
using System.Collections.Generic;

namespace Creatures
{
    //damage font
    public class DamageFontAnim : MonoBehaviour
    {
        UILabel         _fontLabel  = null;        

        private float _baseDamage = 0.0f;
        private float _resultDamage = 0.0f;
        private float _processTime = 0.0f;
        private bool _isPlay = false;

        private string _colorName = string.Empty;

        private GameObject _fontObject;
        private Animator _animator;

        /// <summary>
        /// Reused for every text rebuild and cleared with Remove before each use.
        /// </summary>
        private StringBuilder _sb = new StringBuilder(50);

        void Update()
        {
            if (Time.timeScale == 0) { return; }

            if (_isPlay)
            {
                // Counts up by one per frame and clamps at the final value. With base 100 and
                // result 103, the frames show 101, 102 and 103. The int cast drops fractions, so
                // 12.7 shows as 12.
                _baseDamage++;
                if (_baseDamage >= _resultDamage) { _baseDamage = _resultDamage; }
                // Once the label has faded to 0.65 alpha, the count jumps straight to the final
                // value, so a large gap does not stay mid-count while the number fades out.
                if (_fontLabel.alpha <= 0.65f) { _baseDamage = _resultDamage; }

                _sb.Remove(0, _sb.Length);
                _sb.Append(_colorName);
                _sb.Append((int)this._baseDamage);
                _fontLabel.text = _sb.ToString();

                _processTime += Time.smoothDeltaTime;

                if (_fontLabel.alpha == 0)
                {
                    _isPlay = false;
                    iTween.Stop(gameObject);
                    Destroy(gameObject);
                }
            }
        }

        private void SetFontObject(string fontName)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject go = transform.GetChild(i).gameObject;
                // Every child whose name matches is activated, and the last match becomes
                // _fontObject. All other children are hidden. If nothing matches, _fontObject
                // keeps whatever it held before.
                if (go.name == fontName)
                {
                    _fontObject = go;
                    _fontObject.SetActive(true);
                }
                else { go.SetActive(false); }
            }
            this._fontLabel = _fontObject.GetComponent<UILabel>();
            this._animator = gameObject.GetComponent<Animator>();
        }


        public void SetFontData(ElementalType elemental, float baseDamage, float resultDamage, string fontName, bool isCritical)
        {
            _colorName = TableBattleAssist.GetElementalColorStringForLabel(elemental);
            SetFontObject(fontName);

            this._baseDamage = baseDamage;
            this._resultDamage = resultDamage;

            _sb.Remove(0, _sb.Length);
            _sb.Append(_colorName);
            _sb.Append((int)baseDamage);
            _fontLabel.text = _sb.ToString();

            if(isCritical)
            {
                _fontObject.transform.FindChild( "CriticalLabel" ).gameObject.SetActive(true);
            }
        }

        public void SetFontData(string colorString, float baseDamage, float resultDamage, string fontName, bool isCritical)
        {
            _colorName = colorString;
            SetFontObject(fontName);

            this._baseDamage = baseDamage;
            this._resultDamage = resultDamage;

            _sb.Remove(0, _sb.Length);
            _sb.Append(_colorName);
            _sb.Append((int)baseDamage);
            _fontLabel.text = _sb.ToString();

            if(isCritical)
            {
                _fontObject.transform.FindChild( "CriticalLabel" ).gameObject.SetActive(true);
            }
        }

        public void RunFontAnimation(float speed)
        {
            this._isPlay = true;
            _animator.speed = speed;
            _fontObject.SetActive(true);
        }
    }
}
