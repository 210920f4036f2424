/*
 * Checks the app's start sequence. Each test resets the player loop and gives it a new data
 * folder. It also points the patch server address at a shared temp folder as a file URI, then
 * loads the Logo scene and runs frames until the title scene shows. MakePatchFolder writes the
 * bundle info, two bundle files and the connect info. The second test deletes that folder first
 * and rebuilds it before pressing OK.
 */
using System;
using System.Diagnostics;
using System.IO;
using Creatures;
using UnityEngine;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// The start: the Logo scene runs StartApplication and the patch check against a patch folder
	/// made here, then goes on to the title scene.
	/// </summary>
	[Collection("Engine")]
	public class StartTests
	{
		/// <summary>PatchInfoFile keeps the address it was made with, so every test shares this folder.</summary>
		static readonly string PatchFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "core-start-patch-" + Guid.NewGuid().ToString("N"));

		readonly string _dataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "core-start-data-" + Guid.NewGuid().ToString("N"));

		public StartTests()
		{
			PlayerLoop.Reset();
			PlayerLoop.SetDataFolder(_dataFolder);
			// The trailing slash makes the URI a folder, so the patch paths resolve beneath it
			// rather than beside it.
			CreaturesConfig._patchServerURL = new Uri(PatchFolder + "/").AbsoluteUri;
		}

		/// <summary>
		/// Only the creatures bundle's version varies; effects stays at 1. With a local Info(1)
		/// against the patch folder's Info(2), creatures differs (1 → 2) and is downloaded, while
		/// effects matches and is kept.
		/// </summary>
		static string Info(int creaturesVersion)
		{
			return "#App version<>1.0\n#patch version<>2\n\n"
				+ "#bundle start\n\t#bundle name<>creatures\n\t#bundle version<>" + creaturesVersion + "\n#bundle end\n\n"
				+ "#bundle start\n\t#bundle name<>effects\n\t#bundle version<>1\n#bundle end\n";
		}

		static void MakePatchFolder()
		{
			string bundles = System.IO.Path.Combine(PatchFolder, "patchfile/android/develope");
			Directory.CreateDirectory(bundles);
			File.WriteAllText(System.IO.Path.Combine(bundles, "AssetBundleInfoDataAndroid.info"), Info(2));
			File.WriteAllText(System.IO.Path.Combine(bundles, "creatures"), "creatures 2");
			File.WriteAllText(System.IO.Path.Combine(bundles, "effects"), "effects 1");
			// The app version is the stand-in package's version name.
			string connect = System.IO.Path.Combine(PatchFolder, "connectinfo/android/1.0");
			Directory.CreateDirectory(connect);
			File.WriteAllText(System.IO.Path.Combine(connect, "connectinfo.txt"), "ip<>127.0.0.1\nport<>9123\nprotocolVersion<>7\n");
		}

		/// <summary>Frames until the condition holds; the downloads run on their own threads.</summary>
		static void RunUntil(Func<bool> done)
		{
			Stopwatch watch = Stopwatch.StartNew();
			// The ten-second cap ends the loop without failing, so each caller asserts the scene
			// itself afterwards.
			while (!done() && watch.Elapsed.TotalSeconds < 10)
			{
				PlayerLoop.RunFrame();
			}
		}

		[Fact]
		public void NewerBundlesAreDownloadedAndTheLoginAddressReadBeforeTheTitle()
		{
			MakePatchFolder();
			File.WriteAllText(System.IO.Path.Combine(_dataFolder, "AssetBundleInfoDataAndroid.info"), Info(1));
			File.WriteAllText(System.IO.Path.Combine(_dataFolder, "effects"), "effects kept");
			// Zeroing the port first means the later check for 9123 can only pass if
			// connectinfo.txt was read.
			CreaturesConfig._loginServerPort = 0;

			PlayerLoop.LoadScene("00_Logo");
			RunUntil(() => PlayerLoop.SceneName == "01_Title");

			Assert.Equal("01_Title", PlayerLoop.SceneName);
			Assert.Empty(PlayerLoop.Errors);
			Assert.Equal("creatures 2", File.ReadAllText(System.IO.Path.Combine(_dataFolder, "creatures")));
			Assert.Equal("effects kept", File.ReadAllText(System.IO.Path.Combine(_dataFolder, "effects")));
			Assert.Equal("127.0.0.1", CreaturesConfig._loginServerIP);
			Assert.Equal(9123, CreaturesConfig._loginServerPort);
			Assert.Equal("7", CreaturesConfig._protocolVersion);
			Assert.Equal(LocalizingNations.USA, CreaturesConfig._language);
			Assert.Equal("USA", PlayerPrefs.GetString("Language", ""));
		}

		[Fact]
		public void MissingPatchFolderOpensThePatchErrorPopupAndOkTriesAgain()
		{
			// The folder is shared by both tests, so it is deleted here in case the other test
			// already made it.
			if (Directory.Exists(PatchFolder))
			{
				Directory.Delete(PatchFolder, true);
			}

			PlayerLoop.LoadScene("00_Logo");
			PlayerLoop.Run(2f);

			Assert.Equal("00_Logo", PlayerLoop.SceneName);
			Assert.True(PlayerLoop.FindPath("UI Root/PatchErrorPopup").activeSelf);
			Assert.False(PlayerLoop.FindPath("UI Root/SystemPopupPatch").activeSelf);

			// The folder is restored before OK is pressed, so the retried patch check can find it.
			MakePatchFolder();
			PlayerLoop.Click("UI Root/PatchErrorPopup/03_DoneButton");
			RunUntil(() => PlayerLoop.SceneName == "01_Title");

			Assert.Equal("01_Title", PlayerLoop.SceneName);
			Assert.Equal("creatures 2", File.ReadAllText(System.IO.Path.Combine(_dataFolder, "creatures")));
		}
	}
}
