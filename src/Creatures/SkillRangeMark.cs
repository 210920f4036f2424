/*
 * Fades a range marker's sprites in when it appears and out on request, optionally destroying the
 * object when the fade ends. Awake hides every child sprite and records the alpha to return to,
 * and iTween then drives OnUpdateFade with alphas between 0 and that value.
 */
using UnityEngine;

namespace Creatures
{
	public class SkillRangeMark : MonoBehaviour 
	{
		#region PrivateVariables
		private SpriteRenderer[] _spriteRenderers;
		private bool _isDoDestroy;
		private float _originAlpha;
		private Color _newColor = Color.white;
		#endregion		

		public Color newColor{
            get { return _newColor; }
			set { _newColor = value;}
        }

		void Awake()
		{
			_spriteRenderers = this.GetComponentsInChildren<SpriteRenderer>(true);
			for(int i = 0; i < _spriteRenderers.Length; i++)
			{
                _spriteRenderers[i].sortingLayerName = "EffectUpper";
				// _newColor and _originAlpha are overwritten per renderer, so they keep the last
				// renderer's values, and every fade step paints all renderers with that one
				// colour.
				_newColor = _spriteRenderers[i].color;
				_originAlpha = _spriteRenderers[i].color.a;
				_newColor.a = 0.0f;
				_spriteRenderers[i].color = _newColor;
			}
		}

		void Start()
		{
			FadeIn();
		}

		public void FadeIn()
		{
			iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", _originAlpha, "time", 0.5f, "onupdate", "OnUpdateFade", "OnComplete", "OnCompleteFadeIn", "OnCompleteTarget", gameObject));
		}

		public void FadeOut(bool isDoDestroy)
		{
			// With isDoDestroy false the marker stays in place, invisible, and FadeIn can bring it
			// back.
			_isDoDestroy = isDoDestroy;
			iTween.ValueTo(gameObject, iTween.Hash("from", _originAlpha, "to", 0.0f, "time", 0.25f, "onupdate", "OnUpdateFade", "OnComplete", "OnCompleteFadeOut", "OnCompleteTarget", gameObject));
		}

		void OnUpdateFade(float alpha)
		{
			for(int i = 0; i < _spriteRenderers.Length; i++)
			{
				_newColor.a = alpha;
				_spriteRenderers[i].color = _newColor;
			}
		}

		void OnCompleteFadeIn()
		{
			for(int i = 0; i < _spriteRenderers.Length; i++)
			{
				_newColor.a = _originAlpha;
				_spriteRenderers[i].color = _newColor;
			}
		}

		void OnCompleteFadeOut()
		{
			for(int i = 0; i < _spriteRenderers.Length; i++)
			{
				_newColor.a = 0.0f;
				_spriteRenderers[i].color = _newColor;
			}

			if(_isDoDestroy) Destroy(gameObject);
		}
	}
}
