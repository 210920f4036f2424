using System;
using System.Collections.Generic;
using System.IO;
using Creatures;
using UnityEngine;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// Lobby views and popups, each opened the way the game opens it: the PvP home, the options,
	/// the daily reward and evolution popups, the notice and terms pages and the world map. The views,
	/// popups and world map come from the game's own layouts.
	/// </summary>
	[Collection("Engine")]
	public class ViewTests : IDisposable
	{
		readonly StringWriter _log = new StringWriter();
		readonly TextWriter _oldLog = PlayerLoop.LogWriter;

		public ViewTests()
		{
			PlayerLoop.Reset();
			PlayerLoop.SetDataFolder(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "core-view-tests-" + Guid.NewGuid().ToString("N")));
			PlayerLoop.LogWriter = _log;

			// The language of the tables' text, as the game's start sets it.
			StringTableLoader.instance.ChangeLocalizeNation(LocalizingNations.USA);
		}

		public void Dispose()
		{
			PlayerLoop.LogWriter = _oldLog;
		}

		/// <summary>
		/// The views and the popups of the lobby scene's layout, without the lobby around them; the
		/// popups register themselves as in the lobby.
		/// </summary>
		static void LoadLobby()
		{
			Transform lobby = ((GameObject)Resources.Load("Scenes/04_ContentUI")).transform;
			GameObject views = (GameObject)UnityEngine.Object.Instantiate(lobby.Find("LayoutRoot/03_ContentView").gameObject);
			views.name = "Views";
			GameObject popups = (GameObject)UnityEngine.Object.Instantiate(lobby.Find("PopupRoot").gameObject);
			popups.name = "Popups";
			ContentsViewBase.DestroyAllView();
		}

		static T Find<T>(string path) where T : Component
		{
			return PlayerLoop.FindPath(path).GetComponent<T>();
		}

		static bool Active(string path)
		{
			return PlayerLoop.FindPath(path).activeInHierarchy;
		}

		[Fact]
		public void PvPHomeShowsTheLeagueAndItsBattleButtonStartsTheMatchSearch()
		{
			LoadLobby();
			GSingleton<StorageScenario>.instance.ClearCompleteList();
			GSingleton<StorageUser>.instance.SetDuelResultData(new creatures.Response.DuelResult { league = 2, win = 5, lose = 3 });

			PvPMainView home = PlayerLoop.FindPath("Views/41_PvPMainView").GetComponent<PvPMainView>();
			home.OpenView();
			Assert.Equal("Silver", Find<UILabel>("Views/41_PvPMainView/02_League").text);
			Assert.Equal("5 / 3", Find<UILabel>("Views/41_PvPMainView/03_WinLose").text);

			// Until the first PvP is done the search asks for a tutorial match, which cannot be
			// cancelled.
			PlayerLoop.Click("Views/41_PvPMainView/01_Battle");
			SearchPopup search = (SearchPopup)PopupBase.GetPopup(PopupUINo.SearchPopup);
			Assert.True(search.isOpen);
			Assert.Equal("Searching for an opponent...", Find<UILabel>("Popups/02_SearchPopup/02_Text").text);
			Assert.False(Find<UIButton>("Popups/02_SearchPopup/99_Cancel").isEnabled);
		}

		[Fact]
		public void OptionsShowTheStoredStatesSaveTheChangesAndOpenAccountLinkAndCredits()
		{
			LoadLobby();
			StorageGameOption option = GSingleton<StorageGameOption>.instance;
			option.stateSfx = GameOptionState.OFF;
			option.stateBgm = GameOptionState.ON;
			option.statePush = GameOptionState.OFF;
			option.stateLeftMenu = GameOptionState.ON;
			option.stateLowEnd = GameOptionState.OFF;
			option.isOnOffOptionAccount = true;

			OptionSettingView view = PlayerLoop.FindPath("Views/71_OptionSettingView").GetComponent<OptionSettingView>();
			view.OpenView();
			PlayerLoop.RunFrame();
			Assert.False(Find<UIToggle>("Views/71_OptionSettingView/01_Sfx").value);
			Assert.True(Find<UIToggle>("Views/71_OptionSettingView/02_Bgm").value);
			Assert.False(Find<UIToggle>("Views/71_OptionSettingView/03_Push").value);
			Assert.True(Find<UIToggle>("Views/71_OptionSettingView/04_LeftMenu").value);
			Assert.False(Find<UIToggle>("Views/71_OptionSettingView/05_LowEnd").value);

			PlayerLoop.Click("Views/71_OptionSettingView/01_Sfx");
			PlayerLoop.Click("Views/71_OptionSettingView/05_LowEnd");
			Assert.Equal(GameOptionState.ON, option.stateSfx);
			Assert.Equal(GameOptionState.ON, option.stateLowEnd);

			PlayerLoop.Click("Views/71_OptionSettingView/07_Credit");
			Assert.True(PopupBase.GetPopup(PopupUINo.CreditPopup).isOpen);
			PlayerLoop.Click("Popups/200_CreditPopup/01_Close");
			Assert.False(PopupBase.GetPopup(PopupUINo.CreditPopup).isOpen);

			PlayerLoop.Click("Views/71_OptionSettingView/06_AccountLink");
			Assert.Same(PopupBase.GetPopup(PopupUINo.AccountLinkPopup), PopupBase.current);

			// Closing the view saves the options; the next start reads them back.
			view.CloseView();
			option.stateSfx = GameOptionState.OFF;
			option.Load();
			Assert.Equal(GameOptionState.ON, option.stateSfx);
			Assert.Equal(GameOptionState.ON, option.stateLowEnd);

			// Without the server's leave the account entry is hidden (the lobby is built anew).
			option.isOnOffOptionAccount = false;
			ContentsViewBase.DestroyAllView();
			view.OpenView();
			Assert.False(Active("Views/71_OptionSettingView/06_AccountLink"));
		}

		[Fact]
		public void DailyRewardListsTheTableDaysAndMarksTheReceivedOnes()
		{
			LoadLobby();
			GSingleton<StorageUser>.instance.receivedLoginRewardCount = 1;

			DailyRewardPopup popup = (DailyRewardPopup)PopupBase.GetPopup(PopupUINo.DailyRewardPopup);
			popup.OpenPopup(true);
			int closed = 0;
			popup.SetCloseAfterFunc(() => closed++);

			// 505_DailyReward: day 1 gives 1000 gold, day 2 gives 2000; a third row has no day.
			Assert.Equal("1", Find<UILabel>("Popups/60_DailyRewardPopup/01_List/01_Day/01_Day").text);
			Assert.Equal("x1000", Find<UILabel>("Popups/60_DailyRewardPopup/01_List/01_Day/03_Amount").text);
			Assert.Equal("x2000", Find<UILabel>("Popups/60_DailyRewardPopup/01_List/02_Day/03_Amount").text);
			Assert.True(Active("Popups/60_DailyRewardPopup/01_List/01_Day/04_Received"));
			Assert.False(Active("Popups/60_DailyRewardPopup/01_List/02_Day/04_Received"));
			Assert.False(Active("Popups/60_DailyRewardPopup/01_List/03_Day"));

			PlayerLoop.Click("Popups/60_DailyRewardPopup/02_Done");
			Assert.False(popup.isOpen);
			Assert.Equal(1, closed);
		}

		[Fact]
		public void EvolutionShowsTheCreatureBeforeThenTheEvolvedOneAndCloses()
		{
			LoadLobby();
			EvolutionDirectionPopup popup = (EvolutionDirectionPopup)PopupBase.GetPopup(PopupUINo.EvolutionDirectionPopup);

			// 110_Creature: Flame Pup (101) evolves into Flame Hound (104).
			popup.OpenDirection(101, new CreatureData(7, 104));
			Assert.True(popup.isOpen);
			Assert.Equal("Flame Pup", Find<UILabel>("Popups/102_EvolutionDirectionPopup/03_Name").text);
			Assert.False(Active("Popups/102_EvolutionDirectionPopup/02_After"));

			PlayerLoop.Run(2.5f);
			Assert.True(Active("Popups/102_EvolutionDirectionPopup/02_After"));
			Assert.Equal("Flame Hound", Find<UILabel>("Popups/102_EvolutionDirectionPopup/03_Name").text);

			PlayerLoop.Run(5f);
			Assert.False(popup.isOpen);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void NoticeAndTermsPagesAreRecordedAndCloseForTheNextStepAndOneDayPagesOnlyOnceADay()
		{
			// A new account's terms page, on the title screen; agreeing starts the tutorial.
			GameObject uiRoot = new GameObject("UI Root");
			GameObject terms = new GameObject("WebViewPopup");
			terms.transform.parent = uiRoot.transform;
			terms.SetActive(false);
			int agreed = 0;
			uiRoot.transform.FindChild("WebViewPopup").gameObject.AddComponent<WebViewPopup>().OpenTermsPage(() => agreed++);
			PlayerLoop.RunFrame();
			Assert.Equal(1, agreed);
			Assert.False(terms.activeSelf);
			Assert.Contains("terms page", _log.ToString());

			List<string> urls = new List<string> { "file:///notice/1.html", "file:///notice/2.html" };
			int closed = 0;
			WebViewPopupList list = MonoSingleton<WebViewPopupList>.instance;

			list.OpenNormalWebViewList("Title_WebviewAdvertise", urls, () => closed++);
			Assert.True(list.isOpenWebView);
			PlayerLoop.RunFrame();
			Assert.False(list.isOpenWebView);
			Assert.Equal(1, closed);
			Assert.Contains("file:///notice/1.html", _log.ToString());
			Assert.Contains("file:///notice/2.html", _log.ToString());

			WebViewPopupList.LoadOneDayUrlList();
			list.OpenOneDayWebViewList("Title_WebviewAdvertise", urls, () => closed++);
			PlayerLoop.RunFrame();
			Assert.Equal(2, closed);
			Assert.Contains("CheckOneDay", _log.ToString());

			// Logged in again the same day: the pages are not shown, and the next step still runs.
			_log.GetStringBuilder().Clear();
			WebViewPopupList.LoadOneDayUrlList();
			list.OpenOneDayWebViewList("Title_WebviewAdvertise", urls, () => closed++);
			PlayerLoop.RunFrame();
			Assert.Equal(3, closed);
			Assert.DoesNotContain("notice", _log.ToString());
		}

		[Fact]
		public void WorldMapShowsTheRegionsOfOneTypeAndMarksTheSelectedRegion()
		{
			// As LayoutRoot builds it.
			GameObject root = new GameObject("LayoutRoot");
			WorldMap map = ResourceLoader.CreatePrefab("WorldMap/", "06_WorldMap", root.transform).GetComponent<WorldMap>();
			map.gameObject.SetActive(false);
			string icons = "LayoutRoot/" + map.name + "/01_RegionIcons/";

			map.WorldMapIconDisable();
			map.OpenWorldMap(true);
			map.WorldMapIconByRegionType(RegionType.Normal);
			// 200_Region: regions 1, 2 and 8 are story regions.
			Assert.True(Active(icons + "01_Region") && Active(icons + "02_Region") && Active(icons + "08_Region"));
			Assert.False(Active(icons + "03_Region") || Active(icons + "07_Region"));

			map.OpenWorldMap(false);
			map.SelectDungeon(2);
			Assert.True(Active(icons + "02_Region/02_Selected"));

			map.CloseWorldMap();
			Assert.False(map.gameObject.activeSelf);
		}
	}
}
