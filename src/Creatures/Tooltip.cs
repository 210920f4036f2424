using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// ツールチップのクラス
	/// </summary>
	public class Tooltip : MonoBehaviour
	{
		/// <summary>
		/// Update
		/// </summary>
		private void Update()
		{
			// Any left press, including the one that opened the tooltip if it is still held,
			// closes it.
			if (Input.GetMouseButton(0) == true)
			{
				CloseTooltip();
			}
		}

		/// <summary>
		/// ツールチップを開く
		/// </summary>
		/// <param name="str">内容</param>
		public void OpenTooltip(string str,bool isAutoLineChanger = true)
		{
			// Clears any pending close so that reopening restarts the 10 second timer.
			CancelInvoke("CloseTooltip");

			// ツールチップの自動改行の有効無効化
			GetComponent<AutoLineChanger>().enabled = isAutoLineChanger;

			// テキストを設定
			GetComponent<UILabel>().text = str;

			// GameObjectをアクティブにする
			gameObject.SetActive(true);

			// 10秒後に閉じる
			Invoke("CloseTooltip", 10f);
		}

		/// <summary>
		/// ツールチップを閉じる
		/// </summary>
		public void CloseTooltip()
		{
			CancelInvoke("CloseTooltip");

			gameObject.SetActive(false);
		}
	}
}
