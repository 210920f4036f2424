using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Shared helpers: text joining and localisation, logs, atlases and sorting layers, and
	/// the checks on what players type (allowed characters, byte length, forbidden words).
	/// Util_GameState.cs holds the helpers that reach into the game's state.
	/// </summary>
	public static partial class Util
	{
		/// <summary>
		/// Nicknames and guild names: Hangul, Latin letters, digits and CJK ideographs only.
		/// </summary>
		private static readonly Regex _nameRegex = new Regex("^[0-9a-zA-Z\uAC00-\uD7A3\u4E00-\u9FFF]+$");
		private static StringBuilder _inGameLog = new StringBuilder();

		/// <summary>
		/// Joins the strings in order.
		/// </summary>
		public static string StringFormat(params string[] strings)
		{
			return string.Concat(strings);
		}

		/// <summary>
		/// The localised text of key, formatted with args.
		/// </summary>
		public static string GetLocalizeText(string key, params object[] args)
		{
			if (null == args || 0 == args.Length)
			{
				return Localization.Get(key);
			}
			return string.Format(Localization.Get(key), args);
		}

		public static void SetLocalizeFormat(UILocalize localize, string key, object[] args)
		{
			UILabel label = localize.GetComponent<UILabel>();
			if (null != label)
			{
				label.text = GetLocalizeText(key, args);
			}
		}

		public static void Log(string message)
		{
			Debug.Log(message);
		}

		public static void DebugUI(string message)
		{
			Debug.Log("[UI] " + message);
		}

		public static void DebugNetwork(string message)
		{
			Debug.Log("[Network] " + message);
		}

		/// <summary>
		/// Battle log: kept until SaveLogFile writes it, or ClearLogFile drops it.
		/// </summary>
		public static void DebugInGame(string message)
		{
			Debug.Log("[InGame] " + message);
			_inGameLog.AppendLine(message);
		}

		public static void SaveLogFile()
		{
			File.WriteAllText(Application.persistentDataPath + "/ingame.log", _inGameLog.ToString());
		}

		public static void ClearLogFile()
		{
			_inGameLog.Length = 0;
		}

		/// <summary>
		/// A number from min up to, not including, max (UnityEngine.Random; not for the battle,
		/// see GetRandomInGame).
		/// </summary>
		public static int GetRandomValue(int min, int max)
		{
			return UnityEngine.Random.Range(min, max);
		}

		/// <summary>
		/// Seconds since 1970-01-01 UTC.
		/// </summary>
		public static int GetDateTimeNowSecond()
		{
			return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		}

		/// <summary>
		/// Gives sprite the atlas of that name (from Atlas/) and the sprite name; false when there
		/// is no such atlas. A null atlas name keeps the sprite's atlas.
		/// </summary>
		public static bool ChangeAtlasWithSprite(UISprite sprite, string atlasName, string spriteName)
		{
			if (null == sprite) return false;

			if (false == string.IsNullOrEmpty(atlasName))
			{
				GameObject atlasObj = ResourceLoader.LoadResource("Atlas/", atlasName, typeof(GameObject)) as GameObject;
				UIAtlas atlas = (null != atlasObj) ? atlasObj.GetComponent<UIAtlas>() : null;
				if (null == atlas)
				{
					return false;
				}
				sprite.atlas = atlas;
			}
			sprite.spriteName = spriteName;
			return true;
		}

		/// <summary>
		/// Image text (words drawn as sprites) of the PvP screens.
		/// </summary>
		public static void ChangeImageTextPvPAtlas(UISprite sprite, string atlasName, string spriteName)
		{
			ChangeAtlasWithSprite(sprite, atlasName, spriteName);
		}

		/// <summary>
		/// The icon of an item type: "icon_gold", "icon_gem", "icon_cp", ...
		/// </summary>
		public static string GetItemTypeSpriteName(ItemType itemType)
		{
			return "icon_" + itemType.ToString().ToLower();
		}

		/// <summary>
		/// Puts every renderer under go, inactive ones too, on that sorting layer.
		/// </summary>
		public static void SetSortingLayer(GameObject go, string layerName)
		{
			foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>(true))
			{
				renderer.sortingLayerName = layerName;
			}
		}

		public static void ChangeLayersRecursively(Transform trs, int layer)
		{
			trs.gameObject.layer = layer;
			for (int i = 0; i < trs.childCount; ++i)
			{
				ChangeLayersRecursively(trs.GetChild(i), layer);
			}
		}

		/// <summary>
		/// True when the name holds only the allowed characters (see _nameRegex).
		/// </summary>
		public static bool IsRegexMatch(string str)
		{
			return null != str && _nameRegex.IsMatch(str);
		}

		/// <summary>
		/// True when the UTF-8 byte length of str lies within the limits that
		/// TableChatCharacterLimit gives for that input; an input with no row has no limit.
		/// </summary>
		public static bool IsStringCheckToByte(ChatType type, string str)
		{
			int length = Encoding.UTF8.GetByteCount(str ?? string.Empty);
			foreach (TableChatCharacterLimitData data in TableChatCharacterLimit.GetSheet().Values)
			{
				if (data.chatInput == type)
				{
					return data.inputCharacterMin <= length && length <= data.inputCharacterMax;
				}
			}
			return true;
		}

		/// <summary>
		/// True when str holds none of the words of TableForbiddenWords, false when it holds one
		/// (every caller treats true as "the text may be used").
		/// </summary>
		public static bool IsFreeOfForbiddenWords(string str)
		{
			return TableForbiddenWords.IsContainForbiddenWords(str) == false;
		}

		/// <summary>
		/// The longest head of str that fits in maxByte UTF-8 bytes, never splitting a character.
		/// </summary>
		public static string CutStringInByte(string str, int maxByte)
		{
			int byteCount = 0;
			int i = 0;
			while (i < str.Length)
			{
				int charLength = char.IsSurrogatePair(str, i) ? 2 : 1;
				int charBytes = Encoding.UTF8.GetByteCount(str.Substring(i, charLength));
				if (byteCount + charBytes > maxByte)
				{
					break;
				}
				byteCount += charBytes;
				i += charLength;
			}
			return str.Substring(0, i);
		}
	}
}
