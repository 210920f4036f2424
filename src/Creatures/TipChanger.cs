using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Tipの切り替えクラス
	/// </summary>
	public class TipChanger : MonoBehaviour
	{
		/// <summary>
		/// テキストラベル
		/// </summary>
		private UILabel _tipLabel;

		/// <summary>
		/// Tipのカウント
		/// </summary>
		private int _tipCount;

		/// <summary>
		/// Tipを切り替える時間
		/// </summary>
		private int _changeTime;

		/// <summary>
		/// ランダムの数
		/// </summary>
		private int _randomNum;

		/// <summary>
		/// Start
		/// </summary>
		private void Start()
		{
			// Shows one random tip at start; it may repeat whatever tip comes next.
			_tipLabel = GetComponent<UILabel>();

			// ゲーム中Tipの総数
			_tipCount = TableGamePlayTip.GetTableCount();

			// 切り替え時間を取得
			_changeTime = TableInitData.GetGameTipRenewalTime(1);

			// 最初のランダムの数
			int num = UnityEngine.Random.Range(1, _tipCount + 1);
				
			// Tip numbers run from 1 to the table count inclusive, because the upper bound of the
			// int Range is exclusive.
			_tipLabel.text = TableGamePlayTip.GetGameTipDescription(num);

			// Tip切り替え開始
			StartCoroutine(TipChange());
		}

		/// <summary>
		/// Tip画像変更
		/// </summary>
		private IEnumerator TipChange()
		{
			// A draw equal to the last tip retries in the same frame without yielding; with only
			// one tip this never ends.
			while (true)
			{
				// ランダムの数を生成
				int random = UnityEngine.Random.Range(1, _tipCount + 1);

				// 一つ前のランダムの数と同じなら
				if (_randomNum == random)
				{
					// 継続
					continue;
				}

				// ランダムの数を設定
				_randomNum = random;

				_tipLabel.text = TableGamePlayTip.GetGameTipDescription(_randomNum);

				// 切り替え時間の間待機する
				yield return new WaitForSeconds(_changeTime);
			}
		}
	}
}
