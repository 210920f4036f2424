/*
 * Shows a speech bubble whose text comes from a localization key. For ability bubbles it picks and
 * scales the bubble sprite by the label's width. The shorter OpenTalkBox overloads all end in the
 * five-argument one. A positive time schedules CloseBox, which fades the bubble sprite's alpha
 * from 1 to 0 with iTween and then destroys the object.
 */
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// 吹き出しクラス
	/// </summary>
	public class TalkBox : MonoBehaviour
	{
		/// <summary>
		/// テキスト
		/// </summary>
		private UILabel _talkLabel;

		/// <summary>
		/// ローカライズ
		/// </summary>
		private UILocalize _talkLabelLocalize;

		/// <summary>
		/// 吹き出し
		/// </summary>
		private UISprite _backTalkBox;

		/// <summary>
		/// デフォルト表示時間
		/// </summary>
		private float _leftTime = 111f;

		/// <summary>
		/// Awake
		/// </summary>
		private void Awake()
		{
			// The label and UILocalize sit on this object and the bubble sprite on its first
			// child; OpenTalkBox uses all three.
			_talkLabel = gameObject.GetComponent<UILabel>();
			_talkLabelLocalize = gameObject.GetComponent<UILocalize>();
			_backTalkBox = transform.GetChild(0).GetComponent<UISprite>();
		}

		/// <summary>
		/// 吹き出し表示
		/// </summary>
		/// <param name="pos">表示位置</param>
		/// <param name="message">翻訳key</param>
		/// <param name="isAbility">アビリティか</param>
		public void OpenTalkBox(Vector2 pos, string message, bool isAbility)
		{
			// Uses the default _leftTime and is never flipped.
			OpenTalkBox(pos, message, _leftTime, false, isAbility);
		}

		/// <summary>
		/// 吹き出し表示
		/// </summary>
		/// <param name="pos">表示位置</param>
		/// <param name="key">翻訳key</param>
		/// <param name="time">消えるまでの時間 0なら消えない</param>
		/// <param name="isAbility">アビリティか</param>
		public void OpenTalkBox(Vector2 pos, string key, float time, bool isAbility)
		{
			OpenTalkBox(pos, key, time, false, isAbility);
		}

		/// <summary>
		/// 吹き出し表示
		/// </summary>
		/// <param name="pos">表示位置</param>
		/// <param name="key">翻訳key</param>
		/// <param name="time">消えるまでの時間 0なら消えない</param>
		/// <param name="isFlip">左右反転したか</param>
		/// <param name="isAbility">アビリティか</param>
		public void OpenTalkBox(Vector2 pos, string key, float time, bool isFlip, bool isAbility)
		{
			// A null or empty key destroys the whole object instead of showing anything.
			if (string.IsNullOrEmpty(key) == false)
			{
				_backTalkBox.gameObject.SetActive(true);

				_talkLabelLocalize.value = key;

				const float DEFAULT_SCALE = 0.5f;
				float scale = DEFAULT_SCALE;

				if (isAbility == true)
				{
					// For example, a width of 60 falls under 80 and gets the large sprite at scale
					// 0.5. A width of 80 or more keeps the large sprite but scales it to 0.65.
					if (_talkLabel.localSize.x < 40f)
					{
						//3文字以内
						_backTalkBox.spriteName = "img_talkbox_ability_small";
					}
					else if (_talkLabel.localSize.x < 54f)
					{
						//4文字
						_backTalkBox.spriteName = "img_talkbox_ability_middle";
					}
					else if (_talkLabel.localSize.x < 80f)
					{
						//5~6文字
						_backTalkBox.spriteName = "img_talkbox_ability_large";
					}
					else
					{
						//7文字~15文字
						_backTalkBox.spriteName = "img_talkbox_ability_large";
						scale = 0.65f;
					}

					_backTalkBox.MakePixelPerfect();

					if (isFlip == true)
					{
						// A negative x scale mirrors the bubble horizontally.
						_backTalkBox.transform.localScale = new Vector3(-scale, scale);
					}
					else
					{
						_backTalkBox.transform.localScale = new Vector3(scale, scale);
					}
					// The sprite, scale and position are set only for ability bubbles; other keys
					// just show the bubble as it already is.
					transform.localPosition = new Vector3(pos.x, pos.y, 10f);
				}

				if (0 < time)
				{
					// Invoke finds CloseBox by name, so renaming it stops the timed close; a time
					// of 0 or less leaves the bubble open.
					Invoke("CloseBox", time);
				}
			}
			else
			{
				Destroy(gameObject);
			}
		}

		/// <summary>
		/// 吹き出しを消す
		/// </summary>
		public void CloseBox()
		{
			// iTween passes each value between 1 and 0 to OnUpateCloseBox by name, and calls
			// OnCompleteCloseBox on this object when the 0.3 s fade ends.
			iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.3f,
											 "onupdate", "OnUpateCloseBox",
											 "OnComplete", "OnCompleteCloseBox",
											 "OnCompleteTarget", gameObject)
								   );
		}

		/// <summary>
		/// 吹き出しのフェードを指定されたアルファに設定
		/// </summary>
		/// <param name="alpha"></param>
		private void OnUpateCloseBox(float alpha)
		{
			// Color is a struct, so the copy is changed and then written back for the alpha to
			// take effect.
			Color col = _backTalkBox.color;

			col.a = alpha;

			_backTalkBox.color = col;
		}

		/// <summary>
		/// 吹き出しが消えたら
		/// </summary>
		private void OnCompleteCloseBox()
		{
			Destroy(gameObject);
		}

		#region 未使用?
		/// <summary>
		/// 開く時のアニメーション
		/// </summary>
		private void PlayOpenAnimation()
		{
			TweenAlpha.Begin(gameObject, 0.15f, 1f);

			transform.localScale = new Vector3(0.98f, 0.98f, 1f);

			iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.01f, 1.01f, 1f),
											 "time", 0.1f,
											 "oncomplete", "SecondOpenAnimation",
											 "oncompletetarget", gameObject,
											 "easeType", iTween.EaseType.easeInOutBounce)
								   );
		}

		/// <summary>
		/// バウンドしてから元に戻す
		/// </summary>
		private void SecondOpenAnimation()
		{
		}
		#endregion
	}
}
