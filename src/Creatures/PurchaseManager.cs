/*
 * Runs shop purchases for one item at a time. Buy, MixCreature and ChangeGuildName first pass the
 * goods check in PostPurchaseProcess, which records the item number, and then store the caller's
 * callback. Buy either starts a store purchase through Soomla or sends BUY_SHOP_ITEM to the
 * server; the other two always send the server request. On the store path, OnMarketPurchase later
 * forwards the receipt under the recorded item number. Every server reply goes to DefaultCallback,
 * which grants VIP points, hands the reply to the stored callback, clears it and then reports
 * analytics.
 */
using UnityEngine;
using creatures;
using System.Collections.Generic;
using Soomla;
using Soomla.Store;

namespace Creatures
{
    public class PurchaseManager : GSingleton<PurchaseManager>
    {
		/// <summary>
		/// Set by each purchase method and invoked once, then cleared, by DefaultCallback. A new
		/// purchase started before the reply arrives overwrites it.
		/// </summary>
		ResponseDelegate _currentCallBack;
		/// <summary>
		/// Stays -1 until a purchase passes the goods check. DefaultCallback and OnMarketPurchase
		/// read it, so it must still name the pending item when the reply or store event arrives.
		/// </summary>
		int _lastPurchaseItemNo = -1;
		/// <summary>
		/// -1 means no popup. Any other value is attached as popup_seq in OnMarketPurchase.
		/// </summary>
		int _popupSeq = -1;
		public int lastPurchaseItemNo { get { return _lastPurchaseItemNo; } }
		public int popupSeq { get { return _popupSeq; } set { _popupSeq = value; } }
        public void Start()
        {
        }

		public void DefaultCallback(creatures.Response msg)
		{
			// The reset runs on every reply, so a popup sequence applies to one purchase only.
			if(_popupSeq != -1) _popupSeq = -1;

			int vipPoint = TableShop.GetProductVipPoint(_lastPurchaseItemNo);
			// Only a positive table value grants points; 0 or a negative value is skipped.
			if(0 < vipPoint) GSingleton<StorageUser>.instance.AddVipPoint(vipPoint);

			// Assumes a purchase method stored a callback beforehand; on the store path, Buy
			// stored it before the store flow began.
			_currentCallBack(msg);
			_currentCallBack = null;

			ItemType buyType = TableShop.GetBuyCostType(_lastPurchaseItemNo);
			ItemType itemType = TableShop.GetItem(_lastPurchaseItemNo);
			int storeId = TableShop.GetStoreTableId(_lastPurchaseItemNo);
			// Only items whose buy cost is Cash send the extra purchase event and the purchasing
			// analytics call.
			if(ItemType.Cash == buyType)
			{
				MonoSingleton<ServiceModuleForDranoNex>.instance.SendPurchaseEventRestAPI(_lastPurchaseItemNo);
				IGAWorks.AdBrix_Purchasing(storeId);
			}

			switch(itemType)
			{
				case ItemType.Cp: 
				case ItemType.Gem: 
				case ItemType.Gp:
					IGAWorks.AdBrix_RetentionCombine("Shop_", storeId.ToString());
					break;
				// Each reward logs its rarity and creature id, so a reply with two rewards
				// produces four retention events.
				case ItemType.Creature:
					for(int i = 0; i < msg.rewards.Count; ++i)
					{
						Response.Reward reward = msg.rewards[i];
						int rarity = TableCreature.GetRarity(reward.value);
						IGAWorks.AdBrix_RetentionCombine("Grade_Drop_", rarity.ToString());
						IGAWorks.AdBrix_RetentionCombine("Creature_Get_", reward.value.ToString());
					}
					break;
			}

			ServiceModule.FBLogPurchase(_lastPurchaseItemNo);
		}

		/// <summary>
		/// Returns false and leaves _lastPurchaseItemNo unchanged unless Util.LackGoodsCheck
		/// returns true for the item.
		/// </summary>
		bool PostPurchaseProcess(int itemNo)
		{
			bool isLackGoods = Util.LackGoodsCheck(itemNo);
			if(false == isLackGoods) return false;

			_lastPurchaseItemNo = itemNo;
			return true;
		}

		public bool Buy(int itemNo, ResponseDelegate callBack, int vipOrder = -1)
		{
			if(PostPurchaseProcess(itemNo) == false) return false;

			int storeId = TableShop.GetStoreTableId(itemNo);
			_currentCallBack = callBack;

			// A positive store id takes the store path; the server request is sent later from
			// OnMarketPurchase. Otherwise vipOrder, which defaults to -1, goes straight to the
			// server.
			if(0 < storeId)
			{
				// The background billing service started here is stopped in OnMarketPurchase after
				// the receipt is sent.
				SoomlaStore.StartIabServiceInBg();
				StoreInventory.BuyItem(TableStoreInfo.GetReferenceName(storeId));
				return true;
			}

			creatures.Request request = new creatures.Request();
			request.buy_item_info = new creatures.Request.BuyItemInfo();
			request.buy_item_info.shop_data_id = itemNo;
			request.buy_item_info.vip_order_id = vipOrder;
			
			NetSingleton<GameNetHandler_Clone>.instance.Send(C2S_Command.BUY_SHOP_ITEM, request, new ResponseDelegate(DefaultCallback));
			return true;
		}

		public void OnMarketPurchaseStarted(PurchasableVirtualItem pvi)
		{
			// Opened with id 10001 when the store flow starts; each store handler that ends the
			// flow closes the same id.
			WaitCollider.Open(10001);
		}

		public void OnBillingNotSupported()
		{
			WaitCollider.Close(10001);
		}

		public void OnUnexpectedErrorInStore(string message)
		{
			WaitCollider.Close(10001);
		}

		public void OnMarketPurchaseCancelled(PurchasableVirtualItem pvi)
		{
			WaitCollider.Close(10001);
		}

		public void OnItemPurchased(PurchasableVirtualItem pvi, string payload)
		{
        }

		public void OnMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
        {
			WaitCollider.Close(10001);

			creatures.Request request = new creatures.Request();
			request.buy_item_info = new creatures.Request.BuyItemInfo();
			request.buy_item_info.shop_data_id = _lastPurchaseItemNo;
			// The dictionary indexer throws KeyNotFoundException if the store result lacks either
			// key.
			request.buy_item_info.receipt_code = extra["originalJson"];
			request.buy_item_info.signature_data = extra["signature"];
			request.buy_item_info.store_code = creatures.StoreCode.GOOGLE;
			if(_popupSeq != -1) request.buy_item_info.popup_seq = _popupSeq;

			NetSingleton<GameNetHandler_Clone>.instance.Send(C2S_Command.BUY_SHOP_ITEM, request, new ResponseDelegate(DefaultCallback));

            SoomlaStore.StopIabServiceInBg();
        }

		private string readIOSReceipt(string originalReceiptUrl)
		{
			string realReceiptUrl = string.Empty;

			if (originalReceiptUrl.StartsWith("file://"))
			{
				realReceiptUrl = originalReceiptUrl.Substring(7);
			}
			else
			{
				realReceiptUrl = originalReceiptUrl;
			}

			return System.Convert.ToBase64String(System.IO.File.ReadAllBytes(
				realReceiptUrl));
		}

		public bool MixCreature(int itemNo, int baseCreatureNo, int sacrificeCreatureNo, ResponseDelegate callBack)
		{
			if(PostPurchaseProcess(itemNo) == false) return false;

			creatures.Request request = new creatures.Request();
			request.buy_item_info = new creatures.Request.BuyItemInfo();
			request.buy_item_info.shop_data_id = itemNo;

			request.buy_item_info.base_creature_id = baseCreatureNo;
			request.buy_item_info.feed_creature_id = sacrificeCreatureNo;
			_currentCallBack = callBack;

			NetSingleton<GameNetHandler_Clone>.instance.Send(C2S_Command.BUY_SHOP_ITEM, request, new ResponseDelegate(DefaultCallback));
			return true;
		}

		public bool ChangeGuildName(int itemNo, string name, ResponseDelegate callBack)
		{
			if(PostPurchaseProcess(itemNo) == false) return false;

			creatures.Request request = new creatures.Request();
			request.buy_item_info = new creatures.Request.BuyItemInfo();
			request.buy_item_info.shop_data_id = itemNo;

			request.buy_item_info.change_name = name;
			_currentCallBack = callBack;

			NetSingleton<GameNetHandler_Clone>.instance.Send(C2S_Command.BUY_SHOP_ITEM, request, new ResponseDelegate(DefaultCallback));
			return true;
		}
    }
}
