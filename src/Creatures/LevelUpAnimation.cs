/*
 * Plays a level-up effect whose behaviour depends on _state. The first Play scales a glow sprite
 * up from zero and shrinks the text from double size. Every later Play only bounces the text up
 * and back. Start hides the object and records the text's resting local position, which the bounce
 * uses as its base.
 */
using UnityEngine;

namespace Creatures
{
	public class LevelUpAnimation : MonoBehaviour
	{
		public enum State
		{
			Ready,
			Playing,
		}
	
	
		private State _state;
		[SerializeField]
		private UISprite _growEffect;
		[SerializeField]
		private UISprite _levelupText;
		private float _initAnimationTime = 0.1f;
		private float _outAnimationTime = 0.3f;
		private Vector3 _thisPos = Vector3.zero;
		private Vector3 _textPlayScale = new Vector3(2f,2f,2f);
		private float _textUpDepth = 10;

		void Start()
		{
			gameObject.SetActive(false);
			_thisPos = _levelupText.gameObject.transform.localPosition;
		}
	
		/// <summary>
		/// このオブジェクトを再生する。
		/// </summary>
		public void Play()
		{
		
			// Once PlayProcessing sets Playing, nothing here returns the state to Ready, so every
			// later call takes the bounce path.
			if (_state == State.Ready)
			{
				this.PlayProcessing();
			}
			else if (_state == State.Playing)
			{
				this.ReplayProcessing();
			}
		}
	
		private void Reset()
		{
			_growEffect.transform.localScale = Vector3.zero;
			_levelupText.transform.localScale = _textPlayScale;
			_state = State.Ready;
			gameObject.SetActive(false);

		}

		/// <summary>
		/// Replayでない時のアニメーション
		/// </summary>
		private void PlayProcessing()
		{
			// Reset puts the glow at scale 0 and the text at scale 2 and deactivates the object,
			// so the tweens below always start from those values.
			this.Reset();
			gameObject.SetActive(true);
			iTween.ScaleTo(_growEffect.gameObject, iTween.Hash( "scale", new Vector3(1f,1f,1f), "time", 2f) );
			iTween.ScaleTo(_levelupText.gameObject, iTween.Hash( "scale", new Vector3(1f,1f,1f), "time", 0.3f, "easetype", iTween.EaseType.easeInQuad) );
			_state = State.Playing;
		}
		
		/// <summary>
		/// Replayの時のアニメーション 上下に動く
		/// </summary>
		private void ReplayProcessing()
		{
			Vector3 upPos = _thisPos;
			// With a resting y of 50 and _textUpDepth of 10, the text rises to y 60 in 0.1 s, then
			// EndProcessing returns it to 50 over 0.3 s.
			upPos.y = _thisPos.y + _textUpDepth;
			// iTween calls EndProcessing by name on this object when the rise finishes, so the
			// method must keep that name.
			iTween.MoveTo(_levelupText.gameObject, iTween.Hash("position",upPos,
												 "time", _initAnimationTime,
												 "islocal", true,
												 "easetype", iTween.EaseType.easeOutQuad,
												 "oncomplete", "EndProcessing",
												 "oncompletetarget", gameObject));

		}

		/// <summary>
		/// 上下アニメーションの後半のアニメーション
		/// </summary>
		private void EndProcessing()
		{
			iTween.MoveTo(_levelupText.gameObject, iTween.Hash("position",_thisPos,
												 "time", _outAnimationTime,
												 "islocal", true,
												 "easetype", iTween.EaseType.easeInQuad) );
			
		}



	}

}
