/*
 * Holds one shop product parsed from a tab-split row, with text, enum and integer columns read in
 * a fixed order. ChangeLocalizeData later overwrites the product name and tooltip in place, so
 * those two getters return the base-table text until it runs and the language-file text after.
 * Every other field is set only in the constructor.
 */
using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One shop product; name and tooltip are replaced by the language file.
	/// </summary>
	public class TableShopData
	{
		protected int _no;
		protected string _productName;
		protected string _productToolTip;
		protected string _productBackGround;
		protected string _productImage;
		/// <summary>
		/// Bonus text, sale value and sale type are kept as raw cell strings and are never parsed
		/// here.
		/// </summary>
		protected string _productBonusValue;
		protected ProductType _shopEventGroup;
		protected string _saleValue;
		protected string _saleType;
		protected ShopCategory _linkedShop;
		protected int _storeTableId;
		/// <summary>
		/// The two display prices are strings copied from the cell, so currency symbols or
		/// separators in them pass through unchanged.
		/// </summary>
		protected string _costWonForAndroid;
		protected string _costDollorForIOS;
		protected ItemType _buyCostType;
		protected int _buyCostAmount;
		protected ItemType _item;
		protected int _itemIndex;
		protected int _itemValue;
		protected int _itemSubValue;
		protected int _linkReward;
		protected int _linkRewardMail;
		protected int _linkRetentionItem;
		protected int _productVipPoint;

		/// <summary>
		/// Columns: 0 number, 1 name, 2 tooltip, 3 background, 4 image, 5 bonus text, 6 event
		/// group, 7 sale value, 8 sale type, 9 linked shop, 10 store row, 11-12 prices shown, 13
		/// cost type, 14 cost, 15 item, 16 item number, 17 value, 18 sub value, 19 linked reward,
		/// 20 reward mail, 21 retention item, 22 VIP points.
		/// </summary>
		public TableShopData(string[] splitData)
		{
			// dataIndex advances once per field, so the 23 reads below map to columns 0 to 22. A
			// shorter row throws IndexOutOfRangeException before the object is built.
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			_productName = splitData[dataIndex++];
			_productToolTip = splitData[dataIndex++];
			_productBackGround = splitData[dataIndex++];
			_productImage = splitData[dataIndex++];
			_productBonusValue = splitData[dataIndex++];
			// Casting the parsed integer to ProductType, ShopCategory or ItemType accepts any
			// number, including values with no named member.
			_shopEventGroup = (ProductType)Convert.ToInt32(splitData[dataIndex++]);
			_saleValue = splitData[dataIndex++];
			_saleType = splitData[dataIndex++];
			_linkedShop = (ShopCategory)Convert.ToInt32(splitData[dataIndex++]);
			_storeTableId = Convert.ToInt32(splitData[dataIndex++]);
			_costWonForAndroid = splitData[dataIndex++];
			_costDollorForIOS = splitData[dataIndex++];
			_buyCostType = (ItemType)Convert.ToInt32(splitData[dataIndex++]);
			_buyCostAmount = Convert.ToInt32(splitData[dataIndex++]);
			_item = (ItemType)Convert.ToInt32(splitData[dataIndex++]);
			_itemIndex = Convert.ToInt32(splitData[dataIndex++]);
			_itemValue = Convert.ToInt32(splitData[dataIndex++]);
			_itemSubValue = Convert.ToInt32(splitData[dataIndex++]);
			_linkReward = Convert.ToInt32(splitData[dataIndex++]);
			_linkRewardMail = Convert.ToInt32(splitData[dataIndex++]);
			_linkRetentionItem = Convert.ToInt32(splitData[dataIndex++]);
			_productVipPoint = Convert.ToInt32(splitData[dataIndex++]);
		}

		public int no { get { return _no; } }
		public string productName { get { return _productName; } }
		public string productToolTip { get { return _productToolTip; } }
		public string productBackGround { get { return _productBackGround; } }
		public string productImage { get { return _productImage; } }
		public string productBonusValue { get { return _productBonusValue; } }
		public ProductType shopEventGroup { get { return _shopEventGroup; } }
		public string saleValue { get { return _saleValue; } }
		public string saleType { get { return _saleType; } }
		public ShopCategory linkedShop { get { return _linkedShop; } }
		public int storeTableId { get { return _storeTableId; } }
		public string costWonForAndroid { get { return _costWonForAndroid; } }
		public string costDollorForIOS { get { return _costDollorForIOS; } }
		public ItemType buyCostType { get { return _buyCostType; } }
		public int buyCostAmount { get { return _buyCostAmount; } }
		public ItemType item { get { return _item; } }
		public int itemIndex { get { return _itemIndex; } }
		public int itemValue { get { return _itemValue; } }
		public int itemSubValue { get { return _itemSubValue; } }
		public int linkReward { get { return _linkReward; } }
		public int linkRewardMail { get { return _linkRewardMail; } }
		public int linkRetentionItem { get { return _linkRetentionItem; } }
		public int productVipPoint { get { return _productVipPoint; } }

		/// <summary>
		/// Takes the language file's columns after the key, in this order: productName,
		/// productToolTip.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			// Index 0 must be the name and index 1 the tooltip. A list with only one entry
			// replaces the name and then throws ArgumentOutOfRangeException on the tooltip,
			// leaving the old tooltip in place.
			_productName = localizeString[0];
			_productToolTip = localizeString[1];
		}
	}
}
