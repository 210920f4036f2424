using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Reads a text resource (dialog and tutorial scripts) into its lines, blank lines kept.
	/// </summary>
	public static class ReadLineTXT
	{
		public static List<string> LoadTxt(string resourcePath)
		{
			List<string> lines = new List<string>();
			TextAsset textAsset = ResourceLoader.LoadResource(resourcePath, typeof(TextAsset)) as TextAsset;
			if (null == textAsset)
			{
				return lines;
			}
			foreach (string line in textAsset.text.Split('\n'))
			{
				lines.Add(line.TrimEnd('\r'));
			}
			return lines;
		}
	}
}
