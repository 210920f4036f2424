/*
 * Checks the game's framework pieces directly, each test starting from a reset engine whose data
 * folder is a new, uniquely named temporary folder, so saved files never carry over between tests.
 * The first test builds a popup root from a resource and follows the popup stack through open,
 * close and close callbacks. The second writes the account file, reads it back, then damages its
 * version field and expects both the file loader and the account load to refuse it. The third
 * checks the name pattern, the byte limits on nicknames and the forbidden-word filter.
 */
using System;
using System.IO;
using System.Linq;
using Creatures;
using UnityEngine;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// The game's framework: parts and popups found by the number their names start with, the
	/// popup stack, the versioned save file, and the checks on names and chat text.
	/// </summary>
	[Collection("Engine")]
	public class FrameworkTests
	{
		public FrameworkTests()
		{
			PlayerLoop.Reset();
			PlayerLoop.SetDataFolder(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "core-framework-tests-" + Guid.NewGuid().ToString("N")));
		}

		[Fact]
		public void PopupsAreFoundByNumberAndOpenOverOneAnother()
		{
			GameObject root = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("FrameworkTests/PopupRoot"));
			// The keys are the numbers the child names start with, so the root's children give 1
			// and 30 and the small system popup's buttons give 3 and 99.
			Assert.Equal(new[] { 1, 30 }, UI.GetUIChildList<GameObject>(root).Keys.OrderBy(k => k));
			Assert.Equal(new[] { 3, 99 }, UI.GetUIChildList<UIButton>(root.transform.FindChild("01_SystemSmallPopup").gameObject).Keys.OrderBy(k => k));

			PopupBase.InitializePopupBase(root);
			SystemPopup system = (SystemPopup)PopupBase.GetPopup(PopupUINo.SystemSmallPopup);
			InputPopup input = (InputPopup)PopupBase.GetPopup(PopupUINo.InputSmallPopup);
			// Only popups present under the root are registered; a number with no matching child
			// gives null.
			Assert.Null(PopupBase.GetPopup(PopupUINo.HelpPopup));
			Assert.False(system.gameObject.activeSelf);
			Assert.False(PopupBase.isOpenPopup);

			input.OpenPopup(true);
			input.inputGroup[0].value = "Hero";
			// Opening the system popup over the input popup keeps both open, and the last one
			// opened becomes current.
			system.OpenPopup();
			Assert.Same(system, PopupBase.current);
			Assert.True(system.isOpen && input.isOpen);

			// Part 99 is the cancel button: a confirm-only popup hides it.
			system.SetPopup("Title_Caution", "Cont_Caution", false);
			Assert.False(system.transform.FindChild("99_Cancel").gameObject.activeSelf);

			int closed = 0;
			// The callback runs once, on this popup's close; closing the input popup later leaves
			// the count at 1.
			system.SetCloseAfterFunc(() => closed++);
			system.ClosePopup();
			Assert.Equal(1, closed);
			Assert.False(system.gameObject.activeSelf);
			Assert.Same(input, PopupBase.current);
			// The text typed before the system popup covered it is still there once that popup
			// closes.
			Assert.Equal("Hero", InputPopup.GetValue());

			input.ClosePopup();
			Assert.False(PopupBase.isOpenPopup);
			Assert.Null(PopupBase.current);
			Assert.Equal(1, closed);
		}

		[Fact]
		public void SavedAccountLoadsBackUnlessItsVersionDiffers()
		{
			AccountInfo account = GSingleton<AccountInfo>.instance;
			account.WriteUserAccount("player@example.com", "sns-42", creatures.Request.SnsType.FACEBOOK);
			account.ClearAccountInfo();
			Assert.True(account.LoadUserAccount());
			Assert.Equal("sns-42", account.mySnsID);
			Assert.Equal("player@example.com", account.email);

			string path = System.IO.Path.Combine(Application.persistentDataPath, "account.inf");
			byte[] bytes = File.ReadAllBytes(path);
			// Overwrites the 4-byte int at offset 4 with a version one higher, so loading must
			// report a version mismatch.
			BitConverter.GetBytes(FileVersion.version + 1).CopyTo(bytes, 4);
			File.WriteAllBytes(path, bytes);
			using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes)))
			{
				Assert.Equal(GameDataError.NotSameVersion, new AccountData().LoadFile(reader));
			}
			account.ClearAccountInfo();
			Assert.False(account.LoadUserAccount());

			GAMEDATA_FILE.DeleteAllGameData();
			Assert.False(File.Exists(path));
		}

		[Fact]
		public void NamesAndChatAreCheckedForLettersLengthAndForbiddenWords()
		{
			Assert.True(Util.IsRegexMatch("용사Hero7"));
			Assert.False(Util.IsRegexMatch("Hero 7"));
			Assert.False(Util.IsRegexMatch("Hero!"));

			// Nicknames take 2 to 12 bytes (UTF-8, a Hangul syllable is 3).
			Assert.True(Util.IsStringCheckToByte(ChatType.UserNickNameInput, "용사용사"));
			// Five syllables are 15 bytes, over the limit of 12.
			Assert.False(Util.IsStringCheckToByte(ChatType.UserNickNameInput, "용사용사용"));
			Assert.False(Util.IsStringCheckToByte(ChatType.UserNickNameInput, "A"));
			// Cutting at 12 bytes keeps four whole syllables and no part of the fifth.
			Assert.Equal("용사용사", Util.CutStringInByte("용사용사용", 12));

			// True means the text is free of forbidden words.
			Assert.True(Util.IsFreeOfForbiddenWords("good hero"));
			Assert.False(Util.IsFreeOfForbiddenWords("my badword here"));
		}
	}
}
