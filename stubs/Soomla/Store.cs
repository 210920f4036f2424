// Stand-in for Soomla Store (billing): reports initialized, and every purchase ends cancelled and unpaid.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	/// <summary>
	/// The store's events. The stand-in raises initialization, purchase start and purchase cancel;
	/// it never raises OnMarketPurchase or OnItemPurchased. Only a test's own call may invoke those.
	/// </summary>
	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action OnBillingSupported = delegate { };
		public static Action OnBillingNotSupported = delegate { };
		public static Action OnMarketItemsRefreshStarted = delegate { };
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
	}

	public static class SoomlaStore
	{
		static IStoreAssets _storeAssets;

		/// <summary>
		/// Keeps the catalogue and reports the store ready with billing supported and no market
		/// items, as a device without any store listing would.
		/// </summary>
		public static void Initialize(IStoreAssets storeAssets)
		{
			_storeAssets = storeAssets;
			StoreEvents.OnSoomlaStoreInitialized();
			StoreEvents.OnBillingSupported();
			StoreEvents.OnMarketItemsRefreshStarted();
			StoreEvents.OnMarketItemsRefreshFinished(new List<MarketItem>());
		}

		public static void StartIabServiceInBg()
		{
		}

		public static void StopIabServiceInBg()
		{
		}

		internal static PurchasableVirtualItem FindItem(string itemId)
		{
			if (_storeAssets == null)
				return null;
			foreach (VirtualCurrencyPack pack in _storeAssets.GetCurrencyPacks())
			{
				if (pack.itemId == itemId)
					return pack;
			}
			return null;
		}
	}

	public static class StoreInventory
	{
		/// <summary>
		/// Starts the market purchase and has the player cancel it: nothing is paid and nothing is
		/// given.
		/// </summary>
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = SoomlaStore.FindItem(itemId);
			StoreEvents.OnMarketPurchaseStarted(item);
			StoreEvents.OnMarketPurchaseCancelled(item);
		}
	}

	/// <summary>The catalogue the game hands to SoomlaStore.Initialize.</summary>
	public interface IStoreAssets
	{
		VirtualCurrencyPack[] GetCurrencyPacks();
	}

	public abstract class PurchasableVirtualItem
	{
		internal string itemId;

		protected PurchasableVirtualItem(string itemId)
		{
			this.itemId = itemId;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string itemId) : base(itemId)
		{
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseWithMarket purchaseType) : base(itemId)
		{
		}
	}

	public class VirtualCurrency
	{
		public VirtualCurrency(string name, string description, string itemId)
		{
		}
	}

	public class VirtualCategory
	{
	}

	public class PurchaseWithMarket
	{
		public PurchaseWithMarket(string productId, float price)
		{
		}
	}

	/// <summary>A product as the market lists it.</summary>
	public class MarketItem
	{
		public string MarketCurrencyCode;
	}
}
