// Stand-in for NGUI's Localization and UILocalize: texts by key from Resources/Localization.txt, one column per language.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Texts by key, read from the comma-separated text asset "Localization": a header row "KEY,&lt;language&gt;,..."
/// and one row per key. The language is the one saved under the PlayerPrefs key "Language", else the
/// first column; an empty text falls back to the first column, and a missing key gives the key itself.
/// </summary>
public static class Localization
{
	static Dictionary<string, string[]> mDictionary;
	static string[] mLanguages;
	static string mLanguage;
	static int mIndex;

	public static string Get(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return "";
		}
		if (mDictionary == null)
		{
			Load();
		}
		string language = PlayerPrefs.GetString("Language", "");
		if (language != mLanguage)
		{
			mLanguage = language;
			mIndex = System.Math.Max(0, System.Array.IndexOf(mLanguages, language));
		}
		string[] texts;
		if (!mDictionary.TryGetValue(key, out texts))
		{
			return key;
		}
		string text = mIndex < texts.Length ? texts[mIndex] : "";
		if (string.IsNullOrEmpty(text))
		{
			text = texts.Length > 0 ? texts[0] : "";
		}
		return string.IsNullOrEmpty(text) ? key : text;
	}

	static void Load()
	{
		mDictionary = new Dictionary<string, string[]>();
		mLanguages = new string[0];
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null)
		{
			return;
		}
		foreach (string[] row in ReadCsv(asset.text.TrimStart('\uFEFF')))
		{
			if (row.Length < 2 || row[0].Length == 0)
			{
				continue;
			}
			string[] texts = new string[row.Length - 1];
			for (int i = 1; i < row.Length; ++i)
			{
				texts[i - 1] = row[i].Replace("\\n", "\n");
			}
			if (row[0] == "KEY")
			{
				mLanguages = texts;
			}
			else
			{
				mDictionary[row[0]] = texts;
			}
		}
	}

	/// <summary>Rows of fields; a field in double quotes may hold commas, line breaks and doubled quotes.</summary>
	static List<string[]> ReadCsv(string text)
	{
		var rows = new List<string[]>();
		var row = new List<string>();
		var field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i <= text.Length; ++i)
		{
			char c = i < text.Length ? text[i] : '\n';
			if (quoted)
			{
				if (c != '"')
				{
					field.Append(c);
				}
				else if (i + 1 < text.Length && text[i + 1] == '"')
				{
					field.Append('"');
					++i;
				}
				else
				{
					quoted = false;
				}
			}
			else if (c == '"')
			{
				quoted = true;
			}
			else if (c == ',')
			{
				row.Add(field.ToString());
				field.Clear();
			}
			else if (c == '\n' || c == '\r')
			{
				row.Add(field.ToString());
				field.Clear();
				rows.Add(row.ToArray());
				row.Clear();
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
				{
					++i;
				}
			}
			else
			{
				field.Append(c);
			}
		}
		return rows;
	}
}

/// <summary>Shows on its UILabel the localized text of the key it is given.</summary>
public class UILocalize : MonoBehaviour
{
	[SerializeField] string mKey;

	/// <summary>The key; the label on the same object shows Localization.Get(key).</summary>
	public string value
	{
		set
		{
			mKey = value;
			UILabel label = GetComponent<UILabel>();
			if (label != null)
			{
				label.text = Localization.Get(mKey);
			}
		}
	}
}
