/*
 * Animates a button down and back on alternate OnPress calls. A counter that toggles between 0 and
 * 1 picks press or release, and each step tweens position and scale linearly over 0.5 s. Both
 * steps are measured from the local position captured in Start.
 */
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// 押された時にアニメーションするクラス
	/// </summary>
	public class PushButtonAnimation : MonoBehaviour
	{
		/// <summary>
		/// OnPress()のカウント回数
		/// </summary>
		private int _onPressCount = 0;

		/// <summary>
		/// アニメーションする時間
		/// </summary>
		private float _animationTime = 0.5f;

		/// <summary>
		/// 凹む深さ
		/// </summary>
		private float _pushDepth = 3f;

		/// <summary>
		/// スケールの変更どのぐらい変更するか
		/// </summary>
		private Vector3 _pushScale = new Vector3(0.9f, 0.9f, 1f);

		/// <summary>
		/// 初期位置
		/// </summary>
		private Vector3 _thisPos = Vector3.zero;

		/// <summary>
		/// Start
		/// </summary>
		private void Start()
		{
			_thisPos = gameObject.transform.localPosition;
		}

		/// <summary>
		/// ボタンが押された時
		/// </summary>
		private void OnPress()
		{
			const int PRESS_ON_COUNT = 0;
			const int PRESS_OFF_COUNT = 1;

			// On count 0 the button is pressed: with a start y of 20 it moves to y 17 and scales
			// to 0.9 in x and y.
			if (PRESS_ON_COUNT == _onPressCount)
			{
				Vector3 pos = _thisPos;
				pos.y = _thisPos.y - _pushDepth;

				iTween.MoveTo(gameObject, iTween.Hash( "position", pos,
													   "time", _animationTime,
													   "islocal", true,
													   "easetype", iTween.EaseType.linear) );

				// 少し小さめにスケーリングする
				iTween.ScaleTo(gameObject, iTween.Hash( "scale", _pushScale,
														"time", _animationTime,
														"easetype", iTween.EaseType.linear) );
			}
			else if(PRESS_OFF_COUNT == _onPressCount)
			{
				iTween.MoveTo(gameObject, iTween.Hash( "position", _thisPos,
													   "time", _animationTime,
													   "islocal", true,
													   "easetype", iTween.EaseType.linear) );

				// Release scales to an absolute 1,1,1, not to whatever scale the object had before
				// the press.
				iTween.ScaleTo(gameObject, iTween.Hash( "scale", new Vector3(1f, 1f, 1f),
														"time", _animationTime,
														"easetype", iTween.EaseType.linear) );
			}

			_onPressCount++;

			// 並びが逆にならないように再度確認して0にする
			if(_onPressCount > PRESS_OFF_COUNT)
			{
				// Wrapping keeps the counter at 0 or 1, so the third call presses again.
				_onPressCount = PRESS_ON_COUNT;
			}
		}
	}
}
