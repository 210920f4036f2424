/*
 * Keeps a top bar of AP, BP, gold and gem figures in step with the StorageUser singleton.
 * Initialize runs once: it finds the bar's parts by their Parts numbers and wires the purchase and
 * charge buttons to shop views. Start then draws every figure and starts a coroutine that asks
 * StorageUser for the AP and BP countdowns once a second. The countdown labels are rewritten on
 * every tick. The point labels and gauges are redrawn only when the stored count differs from the
 * last one drawn. RefreshData lets other code redraw chosen figures on demand.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// ユーザーの基本情報を表すビュー
	/// </summary>
	public class TopUserInfoView : MonoBehaviour
	{
		/// <summary>
		/// 自分で持ってるパーツ一覧
		/// </summary>
		public enum Parts
		{
			/// <summary>
			/// Each value is used as an int key into _parts in Initialize; Count is never looked
			/// up.
			/// </summary>
			APLabel = 1,
			APProgress = 2,
			ChargeAP = 3,

			BPLabel = 4,
			BPProgress = 5,
			ChargeBP = 6,

			Gold = 7,
			PurchaseGold = 8,
			Gem = 9,
			PurchaseGem = 10,

			APIcon = 11,
			BPIcon = 12,
			GoldIcon = 13,
			GemIcon = 14,

			APTime = 15,
			BPTime = 16,

			Count
		};

		/// <summary>
		/// ニックネーム変更ボタン
		/// </summary>
		private UIButton _changeNickName;

		/// <summary>
		/// 現在のアクションポイントのラベル
		/// </summary>
		private UILabel _actionPoint;

		/// <summary>
		/// アクションポイントのゲージ
		/// </summary>
		private UISprite _actionPointGauge;

		/// <summary>
		/// 現在のバトルポイントのラベル
		/// </summary>
		private UILabel _battlePoint;

		/// <summary>
		/// バトルポイントのゲージ
		/// </summary>
		private UISprite _battlePointGauge;

		/// <summary>
		/// 所持ゴールドの量
		/// </summary>
		private UILabel _goldLabel;

		/// <summary>
		/// ゴールドの購入ボタン
		/// </summary>
		private UIButton _purchaseGold;

		/// <summary>
		/// ジェムの量
		/// </summary>
		private UILabel _gemLabel;

		/// <summary>
		/// ジェムの購入ボタン
		/// </summary>
		private UIButton _purchaseGem;

		/// <summary>
		/// アクションポイントのアイコン
		/// </summary>
		private UISprite _apIcon;

		/// <summary>
		/// バトルポイントのアイコン
		/// </summary>
		private UISprite _bpIcon;

		/// <summary>
		/// ゴールドのアイコン
		/// </summary>
		private UISprite _goldIcon;

		/// <summary>
		/// ジェムのアイコン
		/// </summary>
		private UISprite _gemIcon;

		/// <summary>
		/// APの時間
		/// </summary>
		private UILabel _apTime;

		/// <summary>
		/// BPの時間
		/// </summary>
		private UILabel _bpTime;

		#region DataMemeber

		private Dictionary<int, GameObject> _parts = new Dictionary<int, GameObject>();

		/// <summary>
		/// -1 marks that nothing has been drawn yet; UpdateActionPoint and UpdateBattlePoint
		/// overwrite these with the counts they draw.
		/// </summary>
		private int _oldActionPoint = -1;
		private int _oldBattlePoint = -1;

		private StorageUser _storageUser;

		private bool _isInitialize;

		/// <summary>
		/// One cached one-second wait is yielded on every loop of UpdatePoint, rather than a new
		/// one each tick.
		/// </summary>
		private WaitForSeconds _wfs = new WaitForSeconds(1.0f);

		#endregion

		/// <summary>
		/// 初期化
		/// </summary>
		private void Initialize()
		{
			// Repeat calls return at once, so the child lookups and the button handlers below are
			// set up only once.
			if (_isInitialize == true)
				return;

			_storageUser = GSingleton<StorageUser>.instance;
			// Every lookup below indexes this dictionary by a Parts value. If a child is missing,
			// Initialize throws KeyNotFoundException before _isInitialize is set.
			_parts = UI.GetUIChildList<UnityEngine.GameObject>(gameObject);

			_actionPoint = _parts[(int)Parts.APLabel].GetComponent<UILabel>();
			_battlePoint = _parts[(int)Parts.BPLabel].GetComponent<UILabel>();

			_actionPointGauge = _parts[(int)Parts.APProgress].GetComponent<UISprite>();
			_battlePointGauge = _parts[(int)Parts.BPProgress].GetComponent<UISprite>();

			_goldLabel = _parts[(int)Parts.Gold].GetComponent<UILabel>();
			_gemLabel = _parts[(int)Parts.Gem].GetComponent<UILabel>();

			_purchaseGold = _parts[(int)Parts.PurchaseGold].GetComponent<UIButton>();
			_purchaseGem = _parts[(int)Parts.PurchaseGem].GetComponent<UIButton>();

			EventDelegate.Add(_parts[(int)Parts.PurchaseGem].GetComponent<UIButton>().onClick, GoGemShop);
			EventDelegate.Add(_parts[(int)Parts.PurchaseGold].GetComponent<UIButton>().onClick, GoGoldShop);
			// Both charge buttons open the same ApBp category.
			EventDelegate.Add(_parts[(int)Parts.ChargeAP].GetComponent<UIButton>().onClick, GoApBpShop);
			EventDelegate.Add(_parts[(int)Parts.ChargeBP].GetComponent<UIButton>().onClick, GoApBpShop);

			//表示方向切り替え関連
			_apIcon = _parts[(int)Parts.APIcon].GetComponent<UISprite>();
			_bpIcon = _parts[(int)Parts.BPIcon].GetComponent<UISprite>();
			_goldIcon = _parts[(int)Parts.GoldIcon].GetComponent<UISprite>();
			_gemIcon = _parts[(int)Parts.GemIcon].GetComponent<UISprite>();

			_apTime = _parts[(int)Parts.APTime].GetComponent<UILabel>();
			_bpTime = _parts[(int)Parts.BPTime].GetComponent<UILabel>();

			_isInitialize = true;
		}

		/// <summary>
		/// ジェムの購入
		/// </summary>
		private void GoGemShop()
		{
			ShopItemListViewer shopItemListViewer = ContentsViewBase.GetView<ShopItemListViewer>(ViewNo.ShopItemListViewer);

			shopItemListViewer.OpenView();
			shopItemListViewer.OpenSecondListViewer(ShopCategory.Charge);
		}

		/// <summary>
		/// ゴールドの購入
		/// </summary>
		private void GoGoldShop()
		{
			// Gold purchase opens the Charge category, the same one GoGemShop opens.
			ShopItemListViewer shopItemListViewer = ContentsViewBase.GetView<ShopItemListViewer>(ViewNo.ShopItemListViewer);

			shopItemListViewer.OpenView();
			shopItemListViewer.OpenSecondListViewer(ShopCategory.Charge);
		}

		/// <summary>
		/// ApBpの購入
		/// </summary>
		private void GoApBpShop()
		{
			ShopItemListViewer shopItemListViewer = ContentsViewBase.GetView<ShopItemListViewer>(ViewNo.ShopItemListViewer);

			shopItemListViewer.OpenView();
			shopItemListViewer.OpenSecondListViewer(ShopCategory.ApBp);
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void Start()
		{
			// Initialize has its own guard as well, so either check alone prevents a second run.
			if (_isInitialize == false)
			{
				Initialize();

				_isInitialize = true;
			}

			// ActionPoint・BattlePointの初期化
			_oldActionPoint = -1;
			_oldBattlePoint = -1;

			// 現在所持している物の表示を更新
			RefreshData();

			// Because the coroutine is started by name, StopCoroutine with the same string can
			// stop it; otherwise it runs until the object is deactivated or destroyed.
			StartCoroutine("UpdatePoint");
		}

		/// <summary>
		/// 一つだけ情報を更新する
		/// </summary>
		/// <param name="refreshType"></param>
		public void RefreshSingleData(ItemType refreshType)
		{
			// Any other ItemType matches no case and changes nothing.
			switch (refreshType)
			{
				case ItemType.Ap:
					UpdateActionPoint();
					//表示方向切り替え関連
					UIDirectionHandler.APBPDirection(_apIcon, ItemType.Ap);
					break;

				case ItemType.Bp:
					UpdateBattlePoint();
					//表示方向切り替え関連
					UIDirectionHandler.APBPDirection(_bpIcon, ItemType.Bp);
					break;

				case ItemType.Gem:
				case ItemType.RetentionGem:
					// The format groups thousands: 1234567 shows as 1,234,567 under a
					// comma-grouping culture, and 0 shows as 0.
					_gemLabel.text = string.Format("{0:#,###0}", _storageUser.gem);
					//表示方向切り替え関連
					UIDirectionHandler.TopUserInfoGoodsDirection(_gemIcon);
					break;

				case ItemType.Gold:
					_goldLabel.text = string.Format("{0:#,###0}", _storageUser.gold);
					//表示方向切り替え関連
					UIDirectionHandler.TopUserInfoGoodsDirection(_goldIcon);
					break;
			}
		}

		/// <summary>
		/// 指定された情報を更新する 指定がなければすべて更新する
		/// </summary>
		public void RefreshData(params ItemType[] refreshTypes)
		{
			// With no arguments, every ItemType value from Ap up to, but not including, int value
			// 31 is passed on. Only the switch's five cases draw anything, and Gem and
			// RetentionGem both redraw the gem label.
			if (refreshTypes.Length == 0)
			{
				for (ItemType items = ItemType.Ap; (int)items < 31; items++)
				{
					RefreshSingleData(items);
				}
			}
			else
			{
				for (int refresh = 0; refresh < refreshTypes.Length; refresh++)
				{
					RefreshSingleData(refreshTypes[refresh]);
				}
			}
		}

		/// <summary>
		/// BPとAPの時間を更新する
		/// </summary>
		private IEnumerator UpdatePoint()
		{
			while (true)
			{
				UpdateActionPointTime();
				UpdateBattlePointTime();

				yield return _wfs;
			}
		}

		/// <summary>
		/// APの時間を更新する
		/// </summary>
		private void UpdateActionPointTime()
		{
			// あと何秒
			long nextActionPointSeconds = _storageUser.UpdateActionPoint();

			// A return value of -1 means the points are full: the label shows the localized MAX
			// text and the count is redrawn only if it changed.
			if (nextActionPointSeconds == -1)
			{
				_apTime.text = Localization.Get("MAX ");
				if (_oldActionPoint != _storageUser.actionPoint)
					UpdateActionPoint();
				return;
			}

			// 125 seconds show as 2:05. TimeSpan.Minutes is only the minute part, so whole hours
			// are not shown.
			TimeSpan t = TimeSpan.FromSeconds(nextActionPointSeconds);

			_apTime.text = Util.StringFormat(t.Minutes.ToString(), ":", t.Seconds.ToString("00"));

			// アクションポイントが変化していなければ何もしない
			if (_oldActionPoint == _storageUser.actionPoint)
				return;

			// アップデート
			UpdateActionPoint();
		}


		/// <summary>
		/// BPの時間を更新する
		/// </summary>
		private void UpdateBattlePointTime()
		{
			// あと何秒
			long nextBattlePointSeconds = _storageUser.UpdateBattlePoint();

			// The same full-points case as in the AP timer above.
			if (nextBattlePointSeconds == -1)
			{
				_bpTime.text = Localization.Get("MAX ");
				if (_oldBattlePoint != _storageUser.battlePoint)
					UpdateBattlePoint();
				return;
			}

			TimeSpan t = TimeSpan.FromSeconds(nextBattlePointSeconds);

			_bpTime.text = Util.StringFormat(t.Minutes.ToString(), ":", t.Seconds.ToString("00"));

			// The count label is rebuilt only when the count has changed since UpdateBattlePoint
			// last ran.
			if (_oldBattlePoint == _storageUser.battlePoint)
				return;

			// アップデート
			UpdateBattlePoint();
		}

		/// <summary>
		/// アクションポイントの更新
		/// </summary>
		private void UpdateActionPoint()
		{
			// The count recorded here is the one the timer methods compare against.
			_oldActionPoint = _storageUser.actionPoint;

			int maxAp = TableUserRank.GetMaxAp(_storageUser.rank);

			var stringBuilder = new StringBuilder();
			stringBuilder.Append(_storageUser.actionPoint.ToString());
			stringBuilder.Append("/");
			stringBuilder.Append(maxAp.ToString());
			_actionPoint.text = stringBuilder.ToString();

			// The cast to float keeps the ratio from being truncated: 30 of 120 AP fills the gauge
			// to 0.25.
			_actionPointGauge.fillAmount = _storageUser.actionPoint / (float)maxAp;
		}

		/// <summary>
		/// バトルポイントの更新
		/// </summary>
		private void UpdateBattlePoint()
		{
			_oldBattlePoint = _storageUser.battlePoint;

			int maxBp = TableUserRank.GetMaxBp(_storageUser.rank);

			var stringBuilder = new StringBuilder();
			stringBuilder.Append(_storageUser.battlePoint.ToString());
			stringBuilder.Append("/");
			stringBuilder.Append(maxBp.ToString());
			_battlePoint.text = stringBuilder.ToString();

			// Same ratio for BP: 5 of 10 gives 0.5.
			_battlePointGauge.fillAmount = _storageUser.battlePoint / (float)maxBp;
		}
	}
}
