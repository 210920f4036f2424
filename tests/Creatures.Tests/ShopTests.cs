using System;
using System.IO;
using Creatures;
using UnityEngine;
using Xunit;
using static Creatures.Tests.LoginTests;

namespace Creatures.Tests
{
	/// <summary>
	/// The shop and the lobby's own help and tooltips, from the lobby reached by guest login against
	/// the server stand-in (LoginTests' helpers): the top bar's shop buttons, the shop's tabs from
	/// the tables and the server's answers, a gem purchase through the server, a store purchase that
	/// stays unpaid, an item not on sale, the shop's package page, the view's help, the VIP refresh,
	/// a gem summon and its repeat, and the exp, buff and hot-time tooltips.
	/// </summary>
	[Collection("Engine")]
	public class ShopTests : ServerTest
	{
		const string Shop = Lobby + "03_ContentView/31_ShopItemListViewer/";
		const string Main = Lobby + "03_ContentView/01_MainUIView/";

		static void EnterLobby()
		{
			OpenTitle();
			GuestLogin();
			WaitForLobby();
		}

		[Fact]
		public void TheTopBarOpensTheShopTabsWhereGemsBuyThroughTheServerAndTheStoreNeverPays()
		{
			// The game server's login offers a shop package page, shown once an hour.
			File.WriteAllText(System.IO.Path.Combine(_answers, "SERVER_LOGIN.json"),
				"{\"popup_item_list\": [{\"seq\": 5, \"popup_type\": 1, \"url\": \"file:///offer.html\", \"first_period\": 3600}]}");
			EnterLobby();

			// The gem "+" opens the charge tab: store items priced from the tier table.
			PlayerLoop.Click(Lobby + "01_TopUserInfo/10_PurchaseGem");
			Assert.Equal(TableShopMain.GetShopDescription((int)ShopCategory.Charge), Text(Shop + "10_Tip"));
			Assert.Equal("0.99", Text(Shop + "999_List/10/02_Price"));
			Assert.Equal("USD", Text(Shop + "999_List/10/03_Currency"));
			Assert.NotEqual(-1, PlayerPrefs.GetInt("ShopPackagePopup_5", -1));

			// The view's "?" shows its guide.
			PlayerLoop.Click(Lobby + "07_ContentsFrame/01_Title/02_Question");
			Assert.Equal(Localization.Get(TableGameContentsViewSetting.GetGameGuideTitle(31)), Text("UI Root/PopupRoot/03_HelpPopup/01_Title"));
			PlayerLoop.Click("UI Root/PopupRoot/03_HelpPopup/03_Done");

			// A store item: confirmed, the store answers unpaid and nothing is granted.
			PlayerLoop.Click(Shop + "999_List/10");
			PlayerLoop.Click(Popup + "/03_DoneButton");
			for (int i = 0; i < 30; i++)
			{
				PlayerLoop.RunFrame();
			}
			Assert.False(Active(Popup));
			Assert.Equal(340, StorageUser.instance.gem);

			// The AP "+" opens the AP/BP tab; AP bought with gems through BUY_SHOP_ITEM's answer.
			PlayerLoop.Click(Lobby + "01_TopUserInfo/03_ChargeAP");
			PlayerLoop.Click(Shop + "999_List/12");
			Assert.Equal(TableShop.GetProductName(12), Text(Popup + "/01_Title"));
			PlayerLoop.Click(Popup + "/03_DoneButton");
			RunUntil(() => Active(Popup) && Text(Popup + "/01_Title") == Localization.Get("Title_PurchasedItem"));
			Assert.Equal("335", Text(Lobby + "01_TopUserInfo/09_Gem"));
			Assert.Equal("115/65", Text(Lobby + "01_TopUserInfo/01_AP"));
			PlayerLoop.Click(Popup + "/03_DoneButton");

			// The VIP and event tabs list what the server answers: a sold-out VIP item, a timed event item.
			PlayerLoop.Click(Shop + "04_Vip");
			RunUntil(() => PlayerLoop.FindPath(Shop + "999_List/15") != null);
			Assert.True(Active(Shop + "999_List/15/11_SoldOut"));
			Assert.False(Active(Shop + "999_List/14/11_SoldOut"));
			PlayerLoop.Click(Shop + "06_Event");
			RunUntil(() => PlayerLoop.FindPath(Shop + "999_List/42") != null);
			Assert.True(Active(Shop + "999_List/42/12_LeftTime"));

			// An item not on sale only says so.
			PlayerLoop.Click(Shop + "01_Gamble");
			PlayerLoop.Click(Shop + "999_List/1");
			Assert.Equal("Coming soon!", Text(Popup + "/01_Title"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AtVipTwoTheVipShopIsRefreshedForGems()
		{
			string myInfo = System.IO.Path.Combine(_answers, "GET_MY_INFO.json");
			File.WriteAllText(myInfo, File.ReadAllText(myInfo).Replace("\"vip_grade\": 1,", "\"vip_grade\": 2,"));
			EnterLobby();
			PlayerLoop.Click(Lobby + "02_TabView/31_Shop");
			PlayerLoop.Click(Shop + "04_Vip");
			RunUntil(() => PlayerLoop.FindPath(Shop + "999_List/15") != null);

			// The refresh costs the VIP refresh item's gems; the list is asked for again.
			int refresh = TableInitCost.GetVipRefreshGem(1);
			Assert.Equal("x" + TableShop.GetBuyCostAmount(refresh), Text(Shop + "11_VipRefresh/00_Cost"));
			PlayerLoop.Click(Shop + "11_VipRefresh");
			Assert.Equal(TableShop.GetProductName(refresh), Text(Popup + "/01_Title"));
			File.WriteAllText(System.IO.Path.Combine(_answers, "GET_VIP_SHOP_ITEMS.json"), "{\"shop_items\": [{\"shop_data_id\": 14}]}");
			PlayerLoop.Click(Popup + "/03_DoneButton");
			RunUntil(() => PlayerLoop.FindPath(Shop + "999_List/15") == null && PlayerLoop.FindPath(Shop + "999_List/14") != null);
			Assert.Equal("335", Text(Lobby + "01_TopUserInfo/09_Gem"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AGemSummonRevealsTheAnsweredCreatureAndSummonsAgain()
		{
			string buy = System.IO.Path.Combine(_answers, "BUY_SHOP_ITEM.json");
			File.Copy(System.IO.Path.Combine(SampleFolder(), "gamble", "BUY_SHOP_ITEM.json"), buy, true);
			EnterLobby();
			const string Gamble = "UI Root/PopupRoot/101_GambleDirectionPopup/";
			const string Illust = Gamble + "03_Direction/creaturebg_001/Creature_Obj/Illust/";

			// The shop opens on the summon tab; the gem summon plays the reveal of creature 201.
			PlayerLoop.Click(Lobby + "02_TabView/31_Shop");
			PlayerLoop.Click(Shop + "999_List/2");
			PlayerLoop.Click(Popup + "/03_DoneButton");
			RunUntil(() => Active(Gamble + "04_Done"));
			Assert.Equal(TableCreature.GetName(201), Text(Illust + "Name"));
			Assert.NotNull(StorageUser.instance.GetCreatureDataAsNo(5));
			Assert.Equal(310, StorageUser.instance.gem);

			// Again: the next answer's creature is revealed in its place.
			File.WriteAllText(buy, File.ReadAllText(buy).Replace("\"creature_id\": 5", "\"creature_id\": 6").Replace("201", "101").Replace("310", "280"));
			PlayerLoop.Click(Gamble + "01_GemButton/11_ReGamble");
			RunUntil(() => Active(Gamble + "04_Done") && Text(Illust + "Name") == TableCreature.GetName(101));
			Assert.Equal("280", Text(Lobby + "01_TopUserInfo/09_Gem"));
			PlayerLoop.Click(Gamble + "04_Done");
			RunUntil(() => !Active("UI Root/PopupRoot/101_GambleDirectionPopup"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheLobbyTooltipsShowExpBuffDaysAndHotTimeBonuses()
		{
			string myInfo = System.IO.Path.Combine(_answers, "GET_MY_INFO.json");
			File.WriteAllText(myInfo, File.ReadAllText(myInfo).Replace("\"monthly_item_remain_days\": -1", "\"monthly_item_remain_days\": 12"));
			File.WriteAllText(System.IO.Path.Combine(_answers, "GET_EVENT_REGIONS.json"),
				"{\"hottime_event_list\": [{\"region_index\": 1, \"exp_bonus\": 50, \"start_time\": 18, \"end_time\": 20}]}");
			EnterLobby();
			const string Tooltip = "UI Root/GlobalTooltip/Tooltip(Clone)/01_Label";

			PlayerLoop.Click(Main + "07_UserExp");
			Assert.Equal("150/" + TableUserRank.GetNextExp(4), Text(Tooltip));
			PlayerLoop.Click(Main + "35_RetentionBuff");
			Assert.Equal(TableRetentionItem.GetName(TableInitData.GetMonthlyRewardNo(1)) + " : " + Util.GetLocalizeText("DaysLeft", 12), Text(Tooltip));
			PlayerLoop.Click(Main + "37_HotTime");
			Assert.Equal("18:00 ~ 20:00\n\n" + Util.GetLocalizeText("ExpBonus", 50), Text(Tooltip));

			PlayerLoop.Click(Main + "36_Menu");
			Assert.True(Active(Main + "40_MenuBox"));
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
