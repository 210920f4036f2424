using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Logo scene: checks the patch server for newer asset bundles and downloads them, reads the
	/// login server's address from connectinfo.txt, then goes on to the title scene. Progress shows
	/// in the patch popup, a failure in the patch error popup (its OK tries again).
	/// </summary>
	public class PatchChecker : MonoBehaviour
	{
		public SystemPopupPatch		_patchPopup;
		public PatchErrorPopup		_errorPopup;

		private List<AssetBundleInfo>	_downloadList = new List<AssetBundleInfo>();
		private volatile bool			_isDownloaded = false;

		private void Start()
		{
			if (string.IsNullOrEmpty(CreaturesConfig._patchServerURL))
			{
				CreaturesConfig._patchServerURL = PatchServerSetting();
			}
			_errorPopup.Initialize();
			StartCoroutine(CheckPatch());
		}

		/// <summary>
		/// The player's "-patchurl URL" option (http://127.0.0.1:port/ or file:///folder/), else the
		/// sample folder stubs/PatchSample/ under the working folder.
		/// </summary>
		private static string PatchServerSetting()
		{
			string[] args = Environment.GetCommandLineArgs();
			int index = Array.IndexOf(args, "-patchurl");
			if (index >= 0 && index + 1 < args.Length)
			{
				return args[index + 1];
			}
			return new Uri(System.IO.Path.GetFullPath("stubs/PatchSample/")).AbsoluteUri;
		}

		private IEnumerator CheckPatch()
		{
			// A frame first: StartApplication.Start reads the app version that the connect info
			// address names, and a retry begins after the error popup has closed.
			yield return null;

			PatchInfoFile patch = PatchInfoFile.instance;
			patch.Initialize();
			patch.UpdateRemoteURL(CreaturesConfig._connectTarget.ToString());
			patch._patchDownloadFunc = OnPatchDownloadList;
			patch._downloadFileCallback = OnDownloadFile;
			_downloadList.Clear();

			_patchPopup.OpenPopup();
			_patchPopup.SetDownloadingDesc(patch.downloadStateMessage);
			_patchPopup.SetProgress(0f);
			if (patch.DownloadAssetBundleInfoFileAsync() == false)
			{
				OpenError(patch.downloadStateMessage);
				yield break;
			}

			for (int i = 0; i < _downloadList.Count; i++)
			{
				AssetBundleInfo info = _downloadList[i];
				_patchPopup.SetDownloadingDesc(info._bundleName, i + 1, _downloadList.Count);
				_isDownloaded = false;
				patch.isFailDownloadFile = false;
				patch.DownloadFileAsynchronous(info._url, Application.persistentDataPath + "/" + info._bundleName);
				yield return StartCoroutine(WaitDownload(patch));
				if (patch.isFailDownloadFile)
				{
					yield break;
				}
			}

			_isDownloaded = false;
			patch.isFailDownloadFile = false;
			patch.DownloadConnectInfoFile();
			yield return StartCoroutine(WaitDownload(patch));
			if (patch.isFailDownloadFile)
			{
				yield break;
			}
			LoginServerInfo server = ReadConnectInfo(patch.GetConnectInfoLocalPath());
			CreaturesConfig._loginServerIP = server._ip;
			CreaturesConfig._loginServerPort = server._port;
			CreaturesConfig._protocolVersion = server._protocolVersion;

			SceneChanger.ChangeSceneDirect(SceneList.Title);
		}

		/// <summary>
		/// The download runs on its own thread; its callbacks set the flags read here each frame.
		/// </summary>
		private IEnumerator WaitDownload(PatchInfoFile patch)
		{
			while (_isDownloaded == false && patch.isFailDownloadFile == false)
			{
				_patchPopup.SetProgress(patch.downloadProgress / 100f);
				yield return null;
			}
			_patchPopup.SetProgress(1f);
			if (patch.isFailDownloadFile)
			{
				OpenError(patch.downloadStateMessage);
			}
		}

		private void OnPatchDownloadList(List<AssetBundleInfo> downloadList)
		{
			_downloadList.AddRange(downloadList);
		}

		private void OnDownloadFile()
		{
			_isDownloaded = true;
		}

		private void OpenError(string message)
		{
			_patchPopup.ClosePopup();
			_errorPopup.OpenPatchErrorPopup("Patch", message, false);
			_errorPopup.SetConfirmationFunc(RetryPatch);
		}

		private void RetryPatch()
		{
			StartCoroutine(CheckPatch());
		}

		/// <summary>
		/// connectinfo.txt names the login server, one "key&lt;&gt;value" line each: ip, port and
		/// protocolVersion.
		/// </summary>
		private static LoginServerInfo ReadConnectInfo(string path)
		{
			LoginServerInfo info = new LoginServerInfo();
			foreach (string line in File.ReadAllLines(path))
			{
				string[] words = line.Split(new string[] { "<>" }, StringSplitOptions.None);
				if (words.Length < 2)
				{
					continue;
				}
				switch (words[0].Trim())
				{
					case "ip":
						info._ip = words[1].Trim();
						break;
					case "port":
						info._port = int.Parse(words[1].Trim());
						break;
					case "protocolVersion":
						info._protocolVersion = words[1].Trim();
						break;
				}
			}
			return info;
		}
	}
}
