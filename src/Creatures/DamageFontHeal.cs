/*
 * Shows a heal number that counts up toward its final value while the object scales up and back,
 * then fades and destroys itself. SetHealText must run first, since it finds the label and stores
 * the values. RunText then starts a scale tween and a value tween; the value tween's per-frame
 * callback redraws the text and drives the fade.
 */
using UnityEngine;
using System.Text;

namespace Creatures {
	public class DamageFontHeal :  MonoBehaviour {
		
//===============================================================================
		
		#region set/get property
		
		private UILabel _uiLabel;
		public UILabel uiLabel
		{
			get
			{
				return _uiLabel;
			}
		}	
		
		private int _elementalDamage;

		private int _baseVAlue = 0;
		private int _processValue = 0;
		private int _attributeValue = 0; 
		private string _colorString = string.Empty;
        private string _markText = string.Empty;

		private float _playTime = 1.0f;
		private float _processTime = 0;
		private bool _isContinue = false;
		
		#endregion

		#region Set

		/// <summary>
		/// preHP is the starting count and afterHP the final one. A playTime of zero or less keeps
		/// the current duration. The mark text is stored for later redraws in UpdateHealText.
		/// </summary>
		public void SetHealText(int preHP, int afterHP, float playTime, string markText) {
			_colorString = GameHandler.damage._healFontColorString;

			if (playTime > 0.0f) {
				_playTime = playTime;
			}

			_elementalDamage = _processValue = preHP;
			_baseVAlue = afterHP;
			_uiLabel = transform.FindChild("heal_count").GetComponent<UILabel>();
            
            StringBuilder strbuilder = new StringBuilder();
            strbuilder.Append(_colorString);
            strbuilder.Append(_markText);
			strbuilder.Append(_processValue);
            _markText = markText;

        }

		public void SetFontSize(int iFontSize) {
			_uiLabel.fontSize = iFontSize;
		}

        /// <summary>
        /// Counts up by one per callback and snaps to the final value once half the play time has
        /// passed. From 0 to 500 over 0.75 s, the number climbs one per frame until 0.375 s and
        /// then shows 500.
        /// </summary>
        private void UpdateHealText() {
			// 수치 업데이트
			_processValue = _processValue + 1;
			if (_processValue >= _baseVAlue) {
				_processValue = _baseVAlue;
			}
			else if (_processTime >= _playTime * 0.5f) {
				_processValue = _baseVAlue;
			}
			
			StringBuilder strbuilder = new StringBuilder();
			strbuilder.Append(_colorString);
            strbuilder.Append(_markText);
			strbuilder.Append(_processValue);
			
			if (0 < _attributeValue) {
				strbuilder.Append("  +");
				strbuilder.Append(_attributeValue);
			}
			
			_uiLabel.text = strbuilder.ToString();
			// =============================
		}
		#endregion


//===============================================================================

		#region Play
		public void RunText() {
			_uiLabel.alpha = 1.0f;
			// The scale-up takes a quarter of the play time, and OnCompleteScale scales back over
			// another quarter.
			iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1.5f), "easeType", "easeInQuad", "time", _playTime * 0.25f, "islocal", true, "OnComplete","OnCompleteScale", "OnCompleteTarget", gameObject));
			
			CheckPlayTime();
		}
		private void OnCompleteScale() {
			iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "easeType", "easeInQuad", "time", _playTime * 0.25f));
		}
		private void CheckPlayTime() {
			iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", _playTime, "time", _playTime, "onupdate", "OnUpatePlayTime", "OnComplete", "OnCompeltePlayTime", "OnCompleteTarget", gameObject));
		}
		private void OnUpatePlayTime() {
			UpdateHealText();
			_processTime += Time.smoothDeltaTime;

			if (false == _isContinue) {
				// After 70% of the play time, alpha drops by the frame time on each update and is
				// clamped at 0. With _isContinue set, the text neither fades nor is destroyed.
				if (_processTime >= _playTime * 0.7f) {
					_uiLabel.alpha -= Time.smoothDeltaTime;
				}
				
				if (_uiLabel.alpha < 0) {
					_uiLabel.alpha = 0;
				}
			}
		}
		private void OnCompeltePlayTime() {
			if (false == _isContinue) {
				DestroyFontObject();
			}
		}
		private void DestroyFontObject() {
			iTween.Stop(gameObject);
			Object.Destroy(gameObject);
		}
		#endregion

	}
}
