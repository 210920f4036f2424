using UnityEngine;

/// <summary>
/// アニメーションさせるクラス
/// </summary>
public class TweenAnimation : MonoBehaviour
{
	/// <summary>
	/// アニメーション中のカウント
	/// </summary>
	private static int _animationCount = 0;

	/// <summary>
	/// 開いた際、UIPanel を適用する
	/// </summary>
	private UIPanel _panel;

	/// <summary>
	/// Awake
	/// </summary>
	private void Awake()
	{
		_panel = gameObject.GetComponent<UIPanel>();
	}

	/// <summary>
	/// 移動処理
	/// </summary>
	/// <param name="vector">位置</param>
	/// <param name="time">移動時間</param>
	public void MoveTo(Vector3 vector, float time)
	{
		// Every start raises the shared counter and only the completion callback lowers it, so a
		// tween that never completes leaves the count too high.
		iTween.MoveTo(gameObject, iTween.Hash(	"position", vector,
												"time", time,
												"islocal", true,
												"onComplete", "CompleteAnimation",
												"onCompleteTarget", gameObject));

		// アニメーションがスタートした
		StartAnimation();
	}

	/// <summary>
	/// 移動処理
	/// </summary>
	/// <param name="vector">位置</param>
	/// <param name="time">移動時間</param>
	public void MoveFrom(Vector3 vector, float time)
	{
		iTween.MoveFrom(gameObject, iTween.Hash("position", vector,
												"time", time,
												"islocal", true,
												"onComplete", "CompleteAnimation",
												"onCompleteTarget", gameObject));

		// アニメーションがスタートした
		StartAnimation();
	}

	/// <summary>
	/// スケールアニメーション
	/// </summary>
	/// <param name="scale">大きさ</param>
	/// <param name="time">アニメーション時間</param>
	public void ScaleAnimation(Vector3 scale, float time)
	{
		// Scale tweens are not local and apply to localScale; they count toward the shared total
		// the same way.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", scale,
											   "time", time,
											   "onComplete", "CompleteAnimation",
											   "onCompleteTarget", gameObject));

		// アニメーションがスタートした
		StartAnimation();
	}

	// ------------------------------------------------------------
	/// <summary>
	/// Contents View画面が開くアニメーション
	/// </summary>
	/// <param name="vecter">移動元の位置</param>
	/// <param name="time">アニメーション時間</param>
	/// <param name="depth">パネルのdepth</param>
	/// <param name="alpha">アルファ</param>
	public void ContentsViewOpen(Vector3 vecter, float time, int depth, float alpha)
	{
		// The depth is set before the tween so the panel draws in its final order while it
		// animates; the object needs a UIPanel.
		_panel.depth = depth;

		TweenAlpha.Begin(gameObject, time, alpha);

		// Moves from the given position back to where the view is now, while fading alpha over the
		// same time.
		MoveFrom(vecter, time);
	}

	// ------------------------------------------------------------
	/// <summary>
	/// アニメーション中のオブジェクトの個数の取得
	/// </summary>
	public static int GetAnimationCount()
	{
		// The count is static and shared by all instances; zero means no tracked tween is running.
		return _animationCount;
	}

	/// <summary>
	/// アニメーションが開始された際にカウントを追加する
	/// </summary>
	private void StartAnimation()
	{
		_animationCount++;
	}

	/// <summary>
	/// アニメーション終了時にカウントを削除
	/// </summary>
	private void CompleteAnimation()
	{
		_animationCount--;
	}
}
