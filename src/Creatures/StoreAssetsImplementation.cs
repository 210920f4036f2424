/*
 * Supplies the Soomla store with its assets, built from the store table when the object is
 * created: one gem currency and one currency pack per table row. Each pack's market price comes
 * from the row's price tier text. The same value is also stored in the static TierValue, keyed by
 * row number. No goods or categories are offered, and the version is always 0.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
    public class StoreAssetsImplementation : Soomla.Store.IStoreAssets
    {
        #region Constant
        public const string CREATURES_CURRENCY_ITEM_ID = "currency_gem";
        #endregion

        public Soomla.Store.VirtualCurrency GEM_CURRENCY = new Soomla.Store.VirtualCurrency(
            "Gem", 	// name
            "", 	// description
            CREATURES_CURRENCY_ITEM_ID	// item id
        );
        public static Dictionary<int, float> TierValue = new Dictionary<int, float>();

        private List<Soomla.Store.VirtualCurrencyPack> _storeInfoList = new List<Soomla.Store.VirtualCurrencyPack>();

        public StoreAssetsImplementation()
        {
            // Rows are numbered from 1, so the loop runs from 1 through GetTableCount() inclusive.
            for (int i = 1; i < TableStoreInfo.GetTableCount() + 1; i++)
            {
                string productId = TableStoreInfo.GetProductIdForAndroid(i);
                string tier = TableStoreInfo.GetPriceTier(i);

                // The price is the text after the single 'r', e.g. "Tier5" splits into "Tie" and
                // "5" and gives 5; text with no 'r' or with more than one gives 0.
                string[] tierName = tier.Trim().Split('r');
                float value = 0;
                if (tierName.Length == 2)
                    value = System.Convert.ToSingle(tierName[1]);

                var curp = new Soomla.Store.VirtualCurrencyPack(
                    TableStoreInfo.GetName(i),                          // name
                    TableStoreInfo.GetDescription(i),                   // desc
                    TableStoreInfo.GetReferenceName(i),                 // item_id
                    TableStoreInfo.GetAmount(i),                        // num of currencies
                    TableStoreInfo.GetCurrencyType(i),                  // currency to gove
                    new Soomla.Store.PurchaseWithMarket(productId, value)     // purchase itself
                );
                _storeInfoList.Add(curp);
                // Keyed by the same row number that was passed to TableStoreInfo.
                TierValue.Add(i, value);
            }
        }


        /// <summary>
        /// ToArray returns a new array on each call, so callers cannot change the stored list
        /// through it.
        /// </summary>
        public Soomla.Store.VirtualCurrencyPack[] GetCurrencyPacks()
        {
            return _storeInfoList.ToArray();
        }


        public int GetVersion()
        {
            return 0;
        }
        public Soomla.Store.VirtualCurrency[] GetCurrencies()
        {
            return new Soomla.Store.VirtualCurrency[] { GEM_CURRENCY };
        }

        public Soomla.Store.VirtualGood[] GetGoods()
        {
            return new Soomla.Store.VirtualGood[] { };
        }

        public Soomla.Store.VirtualCategory[] GetCategories()
        {
            // No categories
            return new Soomla.Store.VirtualCategory[] { };
        }
    }

}
