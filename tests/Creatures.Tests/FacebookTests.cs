using System;
using System.IO;
using System.Linq;
using System.Reflection;
using creatures;
using Creatures;
using Soomla.Profile;
using UnityEngine;
using Xunit;
using static Creatures.Tests.LoginTests;

namespace Creatures.Tests
{
	/// <summary>
	/// The Facebook and Google paths through the sign-in stand-in (it signs in with a profile made
	/// from the device id, and lists the contacts that the player's settings name) and the server
	/// stand-in on a copy of the sample answers: the title's sign-in buttons, the account link from
	/// the options and from a guest's lobby button, and the friend list with its battle button.
	/// </summary>
	[Collection("Engine")]
	public class FacebookTests : ServerTest
	{
		const string View = Lobby + "03_ContentView/";
		const string Popups = "UI Root/PopupRoot/";
		const string Friends = View + "61_FriendsListViewer/";

		readonly TextWriter _oldOut = Console.Out;
		readonly StringWriter _serverLog = new StringWriter();

		public FacebookTests()
		{
			ForgetSignInHandlers();
			// Kept by the process from an earlier test's link; a new process reads it from its account.inf.
			AccountInfo.instance.friendFacebookId = null;
			// The requests that the server stand-in prints.
			Console.SetOut(TextWriter.Synchronized(_serverLog));
		}

		public override void Dispose()
		{
			Console.SetOut(_oldOut);
			ForgetSignInHandlers();
			base.Dispose();
		}

		/// <summary>
		/// The sign-in events as a new process has them, with only their first, empty handler: the
		/// handlers of views and popups that an earlier test left open go.
		/// </summary>
		static void ForgetSignInHandlers()
		{
			foreach (FieldInfo field in typeof(ProfileEvents).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				field.SetValue(null, ((Delegate)field.GetValue(null)).GetInvocationList()[0]);
			}
		}

		static string FacebookId
		{
			get { return SoomlaProfile.GetStoredUserProfile(Provider.FACEBOOK).ProfileId; }
		}

		static string ProfileId(Request.SnsType snsType)
		{
			return SoomlaProfile.GetStoredUserProfile(snsType == Request.SnsType.GOOGLE ? Provider.GOOGLE : Provider.FACEBOOK).ProfileId;
		}

		/// <summary>The game as a new process finds it: the saved account only.</summary>
		static void StartAgain()
		{
			NetSingleton<LoginNetHandlder_Clone>.instance.DisconnectServer();
			NetSingleton<GameNetHandler_Clone>.instance.DisconnectServer();
			PlayerLoop.Reset();
			ForgetViews();
			AccountInfo.instance.ClearAccountInfo();
			PlayerLoop.LoadScene("01_Title");
		}

		/// <summary>
		/// Jobs 3 and 4: the title's Facebook and Google buttons; the next start logs in from the
		/// saved account.
		/// </summary>
		[Theory]
		[InlineData("01_FacebookLogin", Request.SnsType.FACEBOOK)]
		[InlineData("02_GoogleLogin", Request.SnsType.GOOGLE)]
		public void TheSignInButtonsLogInWithTheProfileAndTheNextStartLogsInByItself(string button, Request.SnsType snsType)
		{
			OpenTitle();
			PlayerLoop.Click("UI Root/LoginBox/" + button);
			WaitForLobby();
			Assert.Empty(PlayerLoop.Errors);
			Assert.Contains("\"sns_type\":\"" + snsType + "\"", _serverLog.ToString().Split('\n').Single(l => l.Contains(": LOGIN ")));
			Assert.Equal(snsType, AccountInfo.instance.snsType);
			Assert.Equal(ProfileId(snsType), AccountInfo.instance.mySnsID);
			Assert.Equal("Tamer", Text(View + "01_MainUIView/02_NickName"));
			// Only a guest is offered the account button.
			Assert.False(Active(View + "01_MainUIView/06_EnterAccount"));

			StartAgain();
			WaitForLobby();
			Assert.Empty(PlayerLoop.Errors);
			Assert.Equal(snsType, AccountInfo.instance.snsType);
			Assert.Equal(ProfileId(snsType), AccountInfo.instance.mySnsID);
		}

		/// <summary>
		/// Job 13: the guest links the account to Facebook or Google from the options. An account in
		/// use elsewhere keeps the guest; the link replaces the local data and restarts the game,
		/// which then starts as the linked account.
		/// </summary>
		[Theory]
		[InlineData("10_Facebook", Request.SnsType.FACEBOOK)]
		[InlineData("11_Google", Request.SnsType.GOOGLE)]
		public void TheOptionsLinkTheGuestToASignInAndRestartUnlessTheAccountIsInUse(string button, Request.SnsType snsType)
		{
			File.Copy(System.IO.Path.Combine(SampleFolder(), "exist-sns-account", "SNS_LOGIN.json"), System.IO.Path.Combine(_answers, "SNS_LOGIN.json"), true);
			OpenTitle();
			GuestLogin();
			WaitForLobby();
			string guestId = AccountInfo.instance.mySnsID;
			PlayerLoop.Click(View + "01_MainUIView/33_Option");
			PlayerLoop.Click(View + "71_OptionSettingView/06_AccountLink");
			PlayerLoop.Click(Popups + "70_AccountLinkPopup/" + button);
			RunUntil(() => Active(Popup) && Text(Popup + "/02_Message") == Localization.Get("kExistSnsAccount"));
			Assert.False(SoomlaProfile.IsLoggedIn(snsType == Request.SnsType.GOOGLE ? Provider.GOOGLE : Provider.FACEBOOK));
			AccountInfo.instance.ClearAccountInfo();
			Assert.True(AccountInfo.instance.LoadUserAccount());
			Assert.Equal(guestId, AccountInfo.instance.mySnsID);
			PlayerLoop.Click(Popup + "/03_DoneButton");

			File.Copy(System.IO.Path.Combine(SampleFolder(), "SNS_LOGIN.json"), System.IO.Path.Combine(_answers, "SNS_LOGIN.json"), true);
			string replay = System.IO.Path.Combine(_dataFolder, "1.replay");
			File.WriteAllText(replay, "");
			PlayerLoop.Click(Popups + "70_AccountLinkPopup/" + button);
			RunUntil(() => PlayerLoop.SceneName == "00_Logo");
			Assert.False(File.Exists(replay));
			StartAgain();
			WaitForLobby();
			Assert.Empty(PlayerLoop.Errors);
			Assert.Equal(snsType, AccountInfo.instance.snsType);
			Assert.Equal(ProfileId(snsType), AccountInfo.instance.mySnsID);
		}

		/// <summary>
		/// Job 14: a guest's account button in the lobby signs in to Facebook and links the account
		/// (an account in use elsewhere keeps the guest); the friend list's link sends a guest the
		/// same way, after its own popup.
		/// </summary>
		[Fact]
		public void AGuestsAccountButtonAndFriendLinkSignInToFacebookAndLinkTheAccount()
		{
			File.Copy(System.IO.Path.Combine(SampleFolder(), "exist-sns-account", "SNS_LOGIN.json"), System.IO.Path.Combine(_answers, "SNS_LOGIN.json"), true);
			OpenTitle();
			GuestLogin();
			WaitForLobby();
			PlayerLoop.Click(View + "01_MainUIView/06_EnterAccount");
			RunUntil(() => Active(Popup) && Text(Popup + "/02_Message") == Localization.Get("kExistSnsAccount"));
			Assert.False(SoomlaProfile.IsLoggedIn(Provider.FACEBOOK));
			PlayerLoop.Click(Popup + "/03_DoneButton");

			File.Copy(System.IO.Path.Combine(SampleFolder(), "SNS_LOGIN.json"), System.IO.Path.Combine(_answers, "SNS_LOGIN.json"), true);
			PlayerLoop.Click(View + "01_MainUIView/34_Friend");
			PlayerLoop.Click(Friends + "02_LogInOut");
			Assert.Equal(Localization.Get("Title_FacebookFriendLink"), Text(Popups + "01_SystemSmallPopup/01_Title"));
			PlayerLoop.Click(Popups + "01_SystemSmallPopup/03_DoneButton");
			RunUntil(() => PlayerLoop.SceneName == "00_Logo");
			AccountInfo.instance.ClearAccountInfo();
			Assert.True(AccountInfo.instance.LoadUserAccount());
			Assert.Equal(Request.SnsType.FACEBOOK, AccountInfo.instance.snsType);
			Assert.Equal(FacebookId, AccountInfo.instance.mySnsID);
		}

		/// <summary>
		/// A Facebook player's first login of the day: after the daily reward, a rank-up from a mail
		/// still plays its popup back on the main view.
		/// </summary>
		[Fact]
		public void AFacebookPlayersFirstLoginOfTheDayStillShowsTheRankUpPopup()
		{
			Overlay("rank-up");
			string myInfo = System.IO.Path.Combine(_answers, "GET_MY_INFO.json");
			File.WriteAllText(myInfo, File.ReadAllText(myInfo).Replace("\"today_first_login\": false", "\"today_first_login\": true"));
			OpenTitle();
			PlayerLoop.Click("UI Root/LoginBox/01_FacebookLogin");
			WaitForLobby();
			RunUntil(() => Active(Popups + "60_DailyRewardPopup"));
			PlayerLoop.Click(Popups + "60_DailyRewardPopup/02_Done");

			PlayerLoop.Click(View + "01_MainUIView/11_EnterMail");
			RunUntil(() => PlayerLoop.FindPath(View + "81_MailListViewer/999_List/MailSimpleInfo(Clone)") != null);
			PlayerLoop.Click(View + "81_MailListViewer/999_List/MailSimpleInfo(Clone)");
			PlayerLoop.Click(Popups + "22_PortraitMailPopup/03_Done");
			RunUntil(() => Active(Popup));
			PlayerLoop.Click(Popup + "/03_DoneButton");
			PlayerLoop.Click(Lobby + "99_BackButton");
			RunUntil(() => UnityEngine.Object.FindObjectOfType<CloseWithCheckNextDirection>() != null);
			Assert.Equal(5, StorageUser.instance.rank);
			Assert.Empty(PlayerLoop.Errors);
		}

		static string Row(int row, string part)
		{
			return PlayerLoop.FindPath(Friends + "999_List").transform.GetChild(row).Find(part).GetComponent<UILabel>().text;
		}

		/// <summary>
		/// Jobs 103 and 104 up to the rows: a Facebook player's friend list links the Facebook
		/// friends that the player's settings list as contacts; with none, the link stays to be made.
		/// </summary>
		void LinkFriends()
		{
			OpenTitle();
			PlayerLoop.Click("UI Root/LoginBox/01_FacebookLogin");
			WaitForLobby();
			PlayerLoop.Click(View + "01_MainUIView/34_Friend");
			Assert.Equal(Localization.Get("FBFriendConnect"), Text(Friends + "02_LogInOut/01_State"));
			PlayerLoop.Click(Friends + "02_LogInOut");
			Assert.True(Active(Friends + "02_LogInOut"));
			Assert.DoesNotContain(": FACEBOOK_LOGIN ", _serverLog.ToString());

			PlayerPrefs.SetString("soomla.profile.contacts.FACEBOOK", "1001,1002");
			PlayerLoop.Click(Friends + "02_LogInOut");
			RunUntil(() => PlayerLoop.FindPath(Friends + "999_List").transform.childCount == 2);
			Assert.Contains(": FACEBOOK_LOGIN {\"facebook_id\":" + FacebookId + ",\"facebook_ids\":[1001,1002]", _serverLog.ToString());
		}

		/// <summary>Jobs 103, 104 and 106: the link, the friend rows and the refresh.</summary>
		[Fact]
		public void TheFriendListLinksFacebookFriendsShowsTheirRowsAndRefreshes()
		{
			LinkFriends();
			Assert.Equal(FacebookId, AccountInfo.instance.friendFacebookId);
			Assert.False(Active(Friends + "02_LogInOut"));
			Assert.True(Active(Friends + "03_Refresh"));
			Assert.Equal("2", Text(Friends + "01_FriendCount"));
			Assert.Equal("Ranger", Row(0, "02_UserName"));
			Assert.Equal("Rank. 5", Row(0, "03_RankValue"));
			Assert.Equal(Localization.Get("Online"), Row(0, "05_OnLineState"));
			Assert.Equal(Localization.Get("Offline"), Row(1, "05_OnLineState"));
			Assert.Equal(103, PlayerLoop.FindPath(Friends + "999_List").transform.GetChild(0).GetComponentInChildren<IconPortrait>().creatureTableIndex);
			Assert.Equal(102, PlayerLoop.FindPath(Friends + "999_List").transform.GetChild(1).GetComponentInChildren<IconPortrait>().creatureTableIndex);

			// The refresh links again and lists what the server now answers.
			string friends = System.IO.Path.Combine(_answers, "GET_FRIENDS.json");
			File.WriteAllText(friends, File.ReadAllText(friends).Replace("\"Sage\"", "\"Scout\""));
			PlayerLoop.Click(Friends + "03_Refresh");
			RunUntil(() => Row(1, "02_UserName") == "Scout");
			Assert.Empty(PlayerLoop.Errors);
		}

		/// <summary>Job 61: a friend's battle button asks for a friendly match and waits as the ranked search does.</summary>
		[Fact]
		public void AFriendsBattleButtonSearchesForTheFriendlyMatch()
		{
			LinkFriends();
			PlayerLoop.Click(Friends + "999_List/FriendSimpleInfo(Clone)/04_Battle");
			string search = Popups + "02_SearchPopup";
			Assert.True(Active(search));
			Assert.True(SearchPopup.isFriendMatch);
			RunUntil(() => _serverLog.ToString().Contains(": REQUEST_MATCH "));
			Assert.Equal(Localization.Get("Title_WiatFriendBattle"), Text(search + "/04_Title"));
			Assert.Equal(Localization.Get("Cont_WiatFriendBattle01"), Text(search + "/02_Text"));
			PlayerLoop.Click(search + "/99_Cancel");
			RunUntil(() => !Active(search));
			Assert.False(SearchPopup.isFriendMatch);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
