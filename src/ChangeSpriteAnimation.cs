/*
 * Switches between an on and an off sprite under the Background child: Awake collects both and
 * hides them, and OnSprite then shows exactly one of the two.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeSpriteAnimation : MonoBehaviour
{
	/// <summary>
	/// 自分、スプライト一覧
	/// </summary>
	private List<UISprite> _aniSprite = new List<UISprite>();

	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		//スプライト取得
		Transform background = this.gameObject.transform.FindChild("Background");

		// Order matters here: onSprite lands at index 0 and offSprite at index 1, and OnSprite
		// relies on those positions.
		this.AddSprite(background.FindChild("onSprite").GetComponent<UISprite>());
		this.AddSprite(background.FindChild("offSprite").GetComponent<UISprite>());


		// Both sprites stay hidden until OnSprite is first called.
		for (int cnt = 0; cnt < this._aniSprite.Count; cnt++)
		{
			this._aniSprite[cnt].gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// オンのアニメーション
	/// </summary>
	public void OnSprite(bool state)
	{
		this._aniSprite[0].gameObject.SetActive(state);
		this._aniSprite[1].gameObject.SetActive(!state);
	}

	/// <summary>
	/// スプライトを追加
	/// </summary>
	/// <param name="sprite"></param>
	private void AddSprite(UISprite sprite)
	{
		this._aniSprite.Add(sprite);
	}
}
