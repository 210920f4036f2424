using System;
using System.IO;
using Creatures;
using UnityEngine;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// The creature jobs from the lobby, through the game's own views and popups against the server
	/// stand-in's sample answers (LoginTests' setup): the inventory, its sort and slot purchase, the
	/// creature popup with its skill level-up, lock, unequip and sale, feeding, reinforcing,
	/// evolving and mixing, the VIP benefits, my own deck card and the creature book.
	/// </summary>
	[Collection("Engine")]
	public class CreatureTests : IDisposable
	{
		const string Popup = "UI Root/GlobalSystemPopup/00_SystemSmallPopup(Clone)";
		const string View = LoginTests.Lobby + "03_ContentView/21_CreatureContentsView/";
		const string Inventory = View + "03_InventoryPos/02_CreatureInventory/";
		const string Deck = View + "04_DeckPos/01_CreatureDeck/";
		const string CreaturePopup = "UI Root/PopupRoot/100_CreaturePopup/";

		readonly LoginTests _login = new LoginTests();
		readonly TextWriter _oldOut = Console.Out;
		readonly StringWriter _serverLog = new StringWriter();

		public CreatureTests()
		{
			// The requests that the server stand-in prints.
			Console.SetOut(TextWriter.Synchronized(_serverLog));
		}

		public void Dispose()
		{
			Console.SetOut(_oldOut);
			_login.Dispose();
		}

		static void ToLobby()
		{
			LoginTests.OpenTitle();
			LoginTests.GuestLogin();
			LoginTests.WaitForLobby();
		}

		/// <summary>Clicks, then runs frames until the condition holds (a server answer has come).</summary>
		static void ClickUntil(string path, Func<bool> done)
		{
			PlayerLoop.Click(path);
			LoginTests.RunUntil(done);
		}

		static void BackKey()
		{
			PlayerLoop.Key("Escape");
			PlayerLoop.RunFrame();
			PlayerLoop.RunFrame();
		}

		static string Gold()
		{
			return LoginTests.Text(LoginTests.Lobby + "01_TopUserInfo/07_Gold");
		}

		[Fact]
		public void TheCreatureTabListsTheInventorySortsItAndBuysSlots()
		{
			ToLobby();
			PlayerLoop.Click(LoginTests.Lobby + "02_TabView/21_Creature");
			PlayerLoop.RunFrame();

			Assert.Equal("4/[ffed00]30", LoginTests.Text(Inventory + "01_InvenStack"));
			// The deck's creatures come first: the leader, 104 at level 8.
			Assert.Equal("8", LoginTests.Text(Inventory + "03_BagGrid/Portrait(Clone)/02_Level"));

			PlayerLoop.Click(Inventory + "02_Sort");
			Assert.Equal(Localization.Get(InvenSortType.Level.ToString()), LoginTests.Text(Inventory + "02_Sort"));
			Assert.Equal((int)InvenSortType.Level, PlayerPrefs.GetInt("SortType", -1));

			PlayerLoop.Click(Inventory + "00_AddInventory");
			PlayerLoop.RunFrame();
			Assert.Equal(Localization.Get("Title_ExpandInven"), LoginTests.Text(Popup + "/01_Title"));
			int slots = 30 + TableInitData.GetInventoryIncreaseSize(1);
			ClickUntil(Popup + "/03_DoneButton", () => LoginTests.Text(Inventory + "01_InvenStack") == "4/[ffed00]" + slots);
			Assert.Equal("335", LoginTests.Text(LoginTests.Lobby + "01_TopUserInfo/09_Gem"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheCreaturePopupLevelsUpTheSkillLocksUnequipsAndSells()
		{
			ToLobby();
			PlayerLoop.Click(LoginTests.Lobby + "02_TabView/21_Creature");
			PlayerLoop.Click(Deck + "01_Leader");
			PlayerLoop.RunFrame();
			Assert.Equal("Flame Hound", LoginTests.Text(CreaturePopup + "02_Name"));
			Assert.Equal("8/20", LoginTests.Text(CreaturePopup + "06_CreatureInfo/03_Level"));

			// Lock: sent when the popup closes (the back button), even after a skill level-up between.
			PlayerLoop.Click(CreaturePopup + "51_DefaultLayout/09_Lock");
			Assert.Equal("icon_lock", PlayerLoop.FindPath(CreaturePopup + "51_DefaultLayout/09_Lock/01_Icon").GetComponent<UISprite>().spriteName);

			// Skill level-up: its popup, then SKILL_LEVEL_UP and the gold of the answer.
			PlayerLoop.Click(CreaturePopup + "51_DefaultLayout/08_SkillLevelUp");
			PlayerLoop.RunFrame();
			Assert.Equal("Fire Bite Lv3", LoginTests.Text("UI Root/PopupRoot/80_SkillLevelUpPopup/06_UpSkillName"));
			ClickUntil("UI Root/PopupRoot/80_SkillLevelUpPopup/03_Done", () => Gold() == "12,300");
			Assert.EndsWith("Fire Bite Lv3", LoginTests.Text(CreaturePopup + "06_CreatureInfo/09_SkillInfo/05_ActiveSkillTitle"));
			PlayerLoop.Click(Popup + "/03_DoneButton");

			PlayerLoop.Click(LoginTests.Lobby + "99_BackButton");
			Assert.False(LoginTests.Active(CreaturePopup));
			Assert.True(StorageUser.instance.GetCreatureDataAsNo(4).isLock);
			LoginTests.RunUntil(() => _serverLog.ToString().Contains(": SET_CREATURE_LOCK {\"creature_id\":4,"));

			// Unequip the last member (creature 3) with CHANGE_FORMATION, then sell it.
			PlayerLoop.Click(Deck + "04_Member");
			ClickUntil(CreaturePopup + "51_DefaultLayout/05_Unequip", () => !WaitCollider.instance.gameObject.activeSelf);
			IconPortrait portrait = ((CreatureInventory)ContentsViewBase.GetAttachUI(AttachUINo.CreatureInventory)).GetPortraitByCreatureId(3);
			portrait.gameObject.SendMessage("OnClick");
			PlayerLoop.RunFrame();
			PlayerLoop.Click(CreaturePopup + "51_DefaultLayout/03_Sell");
			PlayerLoop.RunFrame();
			Assert.Equal(Localization.Get("Title_SellCreature"), LoginTests.Text("UI Root/PopupRoot/20_PortraitSmallPopup/00_Title"));
			ClickUntil("UI Root/PopupRoot/20_PortraitSmallPopup/03_Done", () => Gold() == "12,650");
			Assert.Equal("3/[ffed00]30", LoginTests.Text(Inventory + "01_InvenStack"));
			Assert.Null(StorageUser.instance.GetCreatureDataAsNo(3));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheDeckModeSwapsTwoDeckCreaturesTappedInTheInventory()
		{
			ToLobby();
			PlayerLoop.Click(LoginTests.Lobby + "02_TabView/21_Creature");
			PlayerLoop.Click(View + "05_DeckMode");
			// The leader (4) and creature 1 swap; their inventory portraits have no slot, so theirs are found by id.
			PlayerLoop.Click(Inventory + "03_BagGrid/Portrait(Clone)");
			ClickUntil(Inventory + "03_BagGrid/Portrait(Clone)#2", () => _serverLog.ToString().Contains(": CHANGE_FORMATION {\"formation\":[1,4,2,3]}"));
			Assert.Empty(PlayerLoop.Errors);
		}

		/// <summary>Frees creature 3 from the deck (CHANGE_FORMATION) and opens the leader's popup.</summary>
		static void FreeAFeederAndOpenTheLeader()
		{
			ToLobby();
			PlayerLoop.Click(LoginTests.Lobby + "02_TabView/21_Creature");
			PlayerLoop.Click(Deck + "04_Member");
			// The deck changes at once; its answer resets the inventory, so it is awaited.
			ClickUntil(CreaturePopup + "51_DefaultLayout/05_Unequip", () => !WaitCollider.instance.gameObject.activeSelf);
			PlayerLoop.Click(Deck + "01_Leader");
		}

		[Fact]
		public void TheLeaderLevelsUpByFeedingTheFreedCreature()
		{
			FreeAFeederAndOpenTheLeader();
			PlayerLoop.Click(CreaturePopup + "51_DefaultLayout/01_Upgrade");
			string view = LoginTests.Lobby + "03_ContentView/23_UpgradeView/";
			// Only creature 3 is offered: the deck's creatures are hidden.
			PlayerLoop.Click(view + "01_InventoryPos/02_CreatureInventory/03_BagGrid/Portrait(Clone)");
			Assert.Equal("1/5", LoginTests.Text(view + "13_CreatureCount"));
			PlayerLoop.Click(view + "14_Done");
			ClickUntil("UI Root/PopupRoot/21_PortraitLargePopup/03_Done", () => Gold() == "12,200");
			Assert.True(LoginTests.Active("UI Root/PopupRoot/103_UpgradeDirectionPopup"));
			Assert.Equal("9/20", LoginTests.Text(view + "02_SimpleInfo/03_Level"));
			Assert.Null(StorageUser.instance.GetCreatureDataAsNo(3));
			LoginTests.RunUntil(() => !LoginTests.Active("UI Root/PopupRoot/103_UpgradeDirectionPopup"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheLeaderIsReinforcedWithTheFreedCreature()
		{
			FreeAFeederAndOpenTheLeader();
			PlayerLoop.Click(CreaturePopup + "51_DefaultLayout/07_MixAndReinforce");
			string view = LoginTests.Lobby + "03_ContentView/26_ReinforceView/";
			PlayerLoop.Click(view + "03_InventoryPos/02_CreatureInventory/03_BagGrid/Portrait(Clone)");
			Assert.Equal(TableCreatureUpgrade.GetUpgradeCostGoldByOrder(TableCreature.GetRarity(104), 0).ToString(), LoginTests.Text(view + "04_NeedGold"));
			PlayerLoop.Click(view + "05_Done");
			ClickUntil("UI Root/PopupRoot/20_PortraitSmallPopup/03_Done", () => LoginTests.Active("UI Root/PopupRoot/107_ReinforceDirectionPopup"));
			LoginTests.RunUntil(() => Gold() == "11,500");
			Assert.Equal(1, StorageUser.instance.GetCreatureDataAsNo(4).reinforceLevel);
			Assert.Null(StorageUser.instance.GetCreatureDataAsNo(3));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ACreatureEvolvesWithItsFreedMaterial()
		{
			ToLobby();
			PlayerLoop.Click(LoginTests.Lobby + "02_TabView/21_Creature");
			// Creature 2 (102) is the material of creature 1 (101 evolves into 104): free it first.
			PlayerLoop.Click(Deck + "03_Member");
			ClickUntil(CreaturePopup + "51_DefaultLayout/05_Unequip", () => !WaitCollider.instance.gameObject.activeSelf);
			PlayerLoop.Click(Deck + "02_Member");
			PlayerLoop.Click(CreaturePopup + "51_DefaultLayout/02_Evolution");
			string view = LoginTests.Lobby + "03_ContentView/24_EvolutionView/";
			Assert.Equal("Flame Hound", LoginTests.Text(view + "03_ResultName"));
			Assert.Equal("1", LoginTests.Text(view + "07_FeedCount/01_Count"));
			ClickUntil(view + "06_Evolution", () => Gold() == "11,500");
			Assert.True(LoginTests.Active("UI Root/PopupRoot/102_EvolutionDirectionPopup"));
			Assert.Equal(104, StorageUser.instance.GetCreatureDataAsNo(1).tableIndex);
			Assert.Null(StorageUser.instance.GetCreatureDataAsNo(2));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TwoMaxedCreaturesMixIntoANewOne()
		{
			// Answers of their own: creatures 5 and 6 at max level and tier, out of the decks, and a
			// mix result.
			string mix = System.IO.Path.Combine(LoginTests.SampleFolder(), "creature-mix");
			foreach (string file in System.IO.Directory.GetFiles(mix, "*.json"))
			{
				System.IO.File.Copy(file, System.IO.Path.Combine(_login._answers, System.IO.Path.GetFileName(file)), true);
			}
			ToLobby();
			PlayerLoop.Click(LoginTests.Lobby + "02_TabView/21_Creature");
			IconPortrait portrait = ((CreatureInventory)ContentsViewBase.GetAttachUI(AttachUINo.CreatureInventory)).GetPortraitByCreatureId(5);
			portrait.gameObject.SendMessage("OnClick");
			PlayerLoop.RunFrame();
			Assert.Equal("Mix", LoginTests.Text(CreaturePopup + "51_DefaultLayout/07_MixAndReinforce/00_Label"));
			PlayerLoop.Click(CreaturePopup + "51_DefaultLayout/07_MixAndReinforce");
			string view = LoginTests.Lobby + "03_ContentView/25_MixView/";
			// Only creature 6 qualifies as the feed.
			PlayerLoop.Click(view + "03_InventoryPos/02_CreatureInventory/03_BagGrid/Portrait(Clone)");
			Assert.Equal(TableShop.GetBuyCostAmount(TableCreatureMix.GetResultRate(1)).ToString(), LoginTests.Text(view + "04_NeedGold"));
			PlayerLoop.Click(view + "05_Done");
			ClickUntil("UI Root/PopupRoot/20_PortraitSmallPopup/03_Done", () => LoginTests.Active("UI Root/PopupRoot/106_MixDirectionPopup"));
			LoginTests.RunUntil(() => Gold() == "11,500");
			Assert.Null(StorageUser.instance.GetCreatureDataAsNo(5));
			Assert.Null(StorageUser.instance.GetCreatureDataAsNo(6));
			Assert.Equal(104, StorageUser.instance.GetCreatureDataAsNo(7).tableIndex);
			// The direction ends on the new creature's popup.
			LoginTests.RunUntil(() => !LoginTests.Active("UI Root/PopupRoot/106_MixDirectionPopup"));
			Assert.Equal("Flame Hound", LoginTests.Text(CreaturePopup + "02_Name"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheVipButtonMyDeckCardAndTheBookShowMyData()
		{
			ToLobby();
			string main = LoginTests.Lobby + "03_ContentView/01_MainUIView/";
			PlayerLoop.Click(main + "31_VipBenefit");
			Assert.Equal("120/500", LoginTests.Text("UI Root/PopupRoot/40_VipBenefitPopup/06_Point"));
			Assert.Equal("VIP 2", LoginTests.Text("UI Root/PopupRoot/40_VipBenefitPopup/04_NextVip"));
			// The lobby's back button is off on the home view; the phone's back key closes the popup.
			BackKey();
			Assert.False(LoginTests.Active("UI Root/PopupRoot/40_VipBenefitPopup"));

			string book = LoginTests.Lobby + "03_ContentView/82_CreatureBookView/";
			ClickUntil(main + "13_EnterCreatureBook", () => LoginTests.Text(book + "06_Count").StartsWith("004/"));
			PlayerLoop.Click(book + "07_Portraits/Portrait(Clone)");
			PlayerLoop.RunFrame();
			Assert.True(LoginTests.Active(CreaturePopup + "53_CreatureBookLayout"));
			BackKey();
			PlayerLoop.Click(LoginTests.Lobby + "02_TabView/21_Creature");
			PlayerLoop.Click(View + "02_InfoInDeck");
			string visit = LoginTests.Lobby + "03_ContentView/22_VisitUIView/";
			Assert.Equal("Tamer", LoginTests.Text(visit + "02_NickName"));
			Assert.Equal("4", LoginTests.Text(visit + "01_Rank"));
			PlayerLoop.Click(visit + "03_Back");
			Assert.True(LoginTests.Active(View + "05_DeckMode"));

			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
