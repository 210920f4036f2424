/*
 * Holds scene-navigation state shared across scenes in static fields and starts asynchronous scene
 * loads. ChangeScene records the requested target in nextScene and opens the loading scene. The
 * loading scene later calls ChangeNextScene, which loads the recorded target and returns its
 * AsyncOperation so the caller can control activation. ChangeSceneDirect skips the loading scene.
 * Every loader fills the name list on first use, then loads either by the name at index
 * (int)SceneList or by that enum value used as a build index, depending on sceneLoadType.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
	public static class SceneChanger
	{
		static SceneList	_preScene = SceneList.None;
		static SceneList	_nextScene = SceneList.None;
		static SceneList	_curScene = SceneList.None;
		static SceneLoadType	_sceneLoadType = SceneLoadType.SceneName;
		/// <summary>
		/// Indexed by (int)SceneList, so each entry's position must match the enum value it stands
		/// for.
		/// </summary>
		static List<string>	_sceneNames = new List<string>();

		public static SceneList preScene { get { return _preScene; } }
		public static SceneList nextScene { get { return _nextScene; } set { _nextScene = value; } }
		public static SceneList curScene { get { return _curScene; } set { _curScene = value; } }
		/// <summary>
		/// Falls back to an empty string when the list is still empty, because Count - 1 is then -1
		/// and any index is out of range.
		/// </summary>
		public static string nextSceneName { get { return GetSceneNames(_nextScene); } }
		public static SceneLoadType sceneLoadType { get { return _sceneLoadType; } set { _sceneLoadType = value; } }

		// 로딩씬으로 넘어가고 로딩씬에서 읽을 씬을 세팅
		public static void	ChangeScene(SceneList nextScene)
		{
			if(_sceneNames.Count == 0)
			{
				AddSceneNames();
			}

			// preScene takes the old nextScene rather than curScene, so it records whatever
			// nextScene held when this call started, including values assigned through the setter
			// elsewhere.
			_preScene = _nextScene;
			_nextScene = nextScene;

			if (_sceneLoadType == SceneLoadType.SceneName)
			{
				// Only the loading scene is opened here; the real target waits in _nextScene until
				// ChangeNextScene runs.
				Application.LoadLevelAsync(_sceneNames[(int)SceneList.Loading]);
			}
			else
			{
				Application.LoadLevelAsync((int)SceneList.Loading);
			}

			WaitCollider.instance.DestoryWaitCollider();
		}

		// 로딩씬을 거치지않고 씬을 넘어가는 함수. 로딩씬을 통해 읽을 때는 ChangeScene를 사용
		public static void	ChangeSceneDirect(SceneList nextScene)
		{
			if(_sceneNames.Count == 0)
			{
				AddSceneNames();
			}

			// Unlike ChangeScene, this leaves preScene and nextScene untouched, so the loader's
			// routing state is not updated.
			if (_sceneLoadType == SceneLoadType.SceneName)
			{
				Application.LoadLevelAsync(_sceneNames[(int)nextScene]);
			}
			else
			{
				Application.LoadLevelAsync((int)nextScene);
			}

			WaitCollider.instance.DestoryWaitCollider();
		}

		// 다음 씬을 비동기로 읽기 시작하고 그 AsyncOperation을 돌려줌
		public static AsyncOperation	ChangeNextScene()
		{
			if(_sceneNames.Count == 0)
			{
				AddSceneNames();
			}

			// The result is returned unchanged so the caller can set allowSceneActivation and poll
			// progress.
			AsyncOperation result = null;

			if (_sceneLoadType == SceneLoadType.SceneName)
			{
				result = Application.LoadLevelAsync(nextSceneName);
			}
			else
			{
				result = Application.LoadLevelAsync((int)nextScene);
			}

			return result;
		}

		/// <summary>
		/// Insertion order is the index mapping used by GetSceneNames and the name-based loads;
		/// reordering entries changes which scene each enum value opens.
		/// </summary>
		private static void	AddSceneNames()
		{
			_sceneNames.Add("00_Logo");
			_sceneNames.Add("01_Title");
			_sceneNames.Add("02_Tutorial");
			_sceneNames.Add("04_ContentUI");
			_sceneNames.Add("05_InGame");
			_sceneNames.Add("06_InGamePvP");
			_sceneNames.Add("07_Loading");
			_sceneNames.Add("08_InGameReplay");
			_sceneNames.Add("03_Create");
			_sceneNames.Add("09_Prologue");
		}

		/// <summary>
		/// Guards both ends of the range: negative values and values past the last filled entry
		/// both give an empty string.
		/// </summary>
		private static string	GetSceneNames(SceneList sceneNum)
		{
			if((int)sceneNum < 0)
			{
				return string.Empty;
			}

			if((int)sceneNum > _sceneNames.Count - 1)
			{
				return string.Empty;
			}

			return _sceneNames[(int)sceneNum];
		}
	}
}
