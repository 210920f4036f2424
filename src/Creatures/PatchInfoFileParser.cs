/*
 * Reads and writes the line-based asset bundle info format. Each line is classified by the key it
 * contains, and its value is the text after the "<>" separator: "\t#bundle version<>7" is a
 * BundleVersion line with value 7. Both ParseAssetBundleInfo overloads create an AssetBundleInfo
 * at a start line, fill it from the key lines that follow, and add it at an end line.
 * WriteAssetBundleInfo writes the same layout, then copies the info file and the patched bundles
 * into a patch folder numbered by patch version. PatchInfoFile also calls the Read helpers to pick
 * out bundle names and versions.
 */
namespace Creatures
{
	using UnityEngine;
	using System;
	using System.IO;
	using System.Text;
	using System.Collections.Generic;
    using System.Diagnostics;

	public class PatchInfoFileParser
	{
        /// <summary>
        /// Keys are matched as substrings anywhere in a line, so leading tabs are ignored and the
        /// order of checks in ParseLineType decides ties.
        /// </summary>
        private static string _appVersionKey = "#App version";
		private static string _patchVersionKey = "#patch version";
		private static string _bundleStartKey = "#bundle start";
		private static string _bundleEndKey = "#bundle end";
		private static string _bundleNameKey = "#bundle name";
		private static string _bundleCrcKey = "#bundle crc";
		private static string _bundleVersionKey = "#bundle version";
		private static string _bundleSizeKey = "#bundle size";
		private static string _bundleUrlKey = "#bundle url";
		private static string _assetNameKey = "-AssetName";

		/// <summary>
		/// Used for every value split. A value is the second piece, so text after a second
		/// "&lt;&gt;" is dropped.
		/// </summary>
		private static string[] _seperators = { "<>" };

		#region Read from Resource.
		public static void ParseAssetBundleInfo(TextAsset textAsset, string url, ref string appVersion, ref uint patchVersion, Dictionary<string, AssetBundleInfo> bundleInfos)
		{
            // The dictionary is cleared before reading. The ref version arguments change only if
            // their lines appear.
            bundleInfos.Clear();

			string line = string.Empty;
			StringReader textReader = new StringReader(textAsset.text);
			AssetBundleInfo info = null;
			while((line = textReader.ReadLine()) != null)
			{
				LineType lineType = ParseLineType(line);
				switch(lineType)
				{
                    case LineType.AppVersion:
                        appVersion = ReadAppVersion(line);
                        break;
					case LineType.PatchVersion:
                        patchVersion = ReadPatchVersion(line);
						break;
					case LineType.BundleStart:
						// Each start line begins a new object. The name, crc, version, size and
						// asset lines that follow all go to the most recent one.
						info = new AssetBundleInfo();
						break;
					case LineType.BundleName:
						info._bundleName = ReadBundleName(line);
                        // The bundle URL is built as soon as the name is read, using the prefix
                        // passed in.
                        info.MakeBundleUrl(url);
						break;
					case LineType.BundleCrc:
						info._crc = ReadBundleCrc(line);
						break;
					case LineType.BundleVersion:
						info._version = ReadBundleVersion(line);
						break;
					case LineType.BundleSize:
						info._size = ReadBundleSize(line);
						break;
                    case LineType.AssetName:
                        info._assetNames.Add(ReadAssetName(line));
                        break;
					case LineType.BundleEnd:
						// Added under the bundle name. A repeated name makes Add throw
						// ArgumentException.
						bundleInfos.Add(info._bundleName, info);
						break;
				}
			}
		}
		#endregion

		#region Read from File.
		public static void ParseAssetBundleInfo(string filePath, string url, ref string appVersion, ref uint patchVersion, Dictionary<string, AssetBundleInfo> bundleInfos)
		{
            // A missing file returns before Clear, so the caller's dictionary and version values
            // stay unchanged.
            if (File.Exists(filePath) == false )
            {
                return;
            }

			bundleInfos.Clear();

			// This handle is opened with read and write sharing and closed after the StreamReader
			// finishes. All lines are read through File.OpenText.
			FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			if( fileStream == null)
			{
				return;
			}
			using (StreamReader file = File.OpenText(filePath))
			{
				string line  = string.Empty;
				AssetBundleInfo info = null;
				while((line = file.ReadLine()) != null)
				{
					LineType lineType = ParseLineType(line);
					switch(lineType)
					{
                        case LineType.AppVersion:
                            appVersion = ReadAppVersion(line);
                            break;
                        case LineType.PatchVersion:
                            patchVersion = ReadPatchVersion(line);
                            break;
						case LineType.BundleStart:
							info = new AssetBundleInfo();
							break;
						case LineType.BundleName:
							info._bundleName = ReadBundleName(line);
                            info.MakeBundleUrl(url);
							break;
						case LineType.BundleCrc:
							info._crc = ReadBundleCrc(line);
							break;
						case LineType.BundleVersion:
							info._version = ReadBundleVersion(line);
							break;
						case LineType.BundleSize:
							info._size = ReadBundleSize(line);
							break;
                        case LineType.AssetName:
                            info._assetNames.Add(ReadAssetName(line));
                            break;
						case LineType.BundleEnd:
							bundleInfos.Add(info._bundleName, info);
							break;
					}
				}
				
				file.Close();
                fileStream.Close();
			}
		}
		#endregion

		#region Write To File
		/// <summary>
		/// Writes the info file to localPath + assetBundleInfoDataName, then builds the patch
		/// folder from it and from the bundle files named in patchList.
		/// </summary>
		public static void WriteAssetBundleInfo(
            string localPath, string assetBundleInfoDataName, string appBundleVersion, uint patchVersion, 
            Dictionary<string, AssetBundleInfo> bundleInfos, List<string> patchList, bool isTargetiOS)
		{
            // With an empty patch list nothing is written, copied or opened.
            if (patchList.Count == 0)
            {
                return;
            }

            string filePath = string.Empty;
            
            StringBuilder strbuilder = new StringBuilder();
            strbuilder.Append(localPath);
            strbuilder.Append(assetBundleInfoDataName);
            filePath = strbuilder.ToString();
        
			using(FileStream fileStream = File.Create(filePath))
			{
                // Writes the header lines, for example "#App version<>" plus the version, and then
                // the patch version followed by a blank line.
                string appVersion = string.Format("{0}<>{1}\n", _appVersionKey, appBundleVersion);
                AddText(fileStream, appVersion);

                string pVersion = string.Format("{0}<>{1:G}\n\n", _patchVersionKey, patchVersion);
				AddText(fileStream, pVersion);

				foreach(KeyValuePair<string, AssetBundleInfo> pair in bundleInfos )
				{
					AssetBundleInfo info = pair.Value;

					// Each bundle is written as a start line, tab-indented name, crc, version and
					// size lines, double-tabbed asset name lines, and an end line followed by a
					// blank line, the order both parse loops expect.
					AddText(fileStream, string.Format("{0}\n", _bundleStartKey));
					AddText(fileStream, string.Format("\t{0}<>{1}\n", _bundleNameKey, info._bundleName));
					AddText(fileStream, string.Format("\t{0}<>{1:G}\n", _bundleCrcKey, info._crc));
					AddText(fileStream, string.Format("\t{0}<>{1:G}\n", _bundleVersionKey, info._version));
					AddText(fileStream, string.Format("\t{0}<>{1:G}\n", _bundleSizeKey, info._size));
                    if (info._assetNames.Count > 0)
                    {
                        for (int i = 0; i < info._assetNames.Count; i++)
                        {
                            AddText(fileStream, string.Format("\t\t{0}<>{1}\n", _assetNameKey, info._assetNames[i]));
                        }
                    }
					AddText(fileStream, string.Format("{0}\n\n", _bundleEndKey));
				}

                fileStream.Close();
                fileStream.Dispose();
            }

            // AbInfo 파일, 번들 파일을 모아 패치 폴더로 복사한다.
            StringBuilder patchFolder = new StringBuilder();
            patchFolder.Append(localPath);
            // D5 zero-pads the number: patch version 12 gives the folder "00012/" under localPath.
            patchFolder.AppendFormat("{0:D5}/", patchVersion);
            if (Directory.Exists(patchFolder.ToString()) == false)
            {
                Directory.CreateDirectory(patchFolder.ToString());
            }

            // For iOS the info file is copied next to the folder as "00012_" plus the info name.
            // Otherwise it is copied inside the folder.
            if (isTargetiOS)
            {
                StringBuilder infoPath = new StringBuilder();
                infoPath.Append(localPath);
                infoPath.AppendFormat("{0:D5}_", patchVersion);
                infoPath.Append(assetBundleInfoDataName);
                File.Copy(filePath, infoPath.ToString(), true);
            }
            else
            {
                File.Copy(filePath, patchFolder.ToString() + assetBundleInfoDataName, true);
            }

			// Each patched file that exists under localPath is copied. Bundles known to
			// bundleInfos go into a subfolder named by their own version, such as "00012/00003/",
			// and unknown files go straight into the patch folder. Missing files are skipped.
			for(int i = 0; i < patchList.Count; i++)
			{
                if (File.Exists(localPath + patchList[i]) == true)
                {
                    AssetBundleInfo info = null;
                    bundleInfos.TryGetValue(patchList[i], out info);
                    if (info != null)
                    {
                        StringBuilder bundlePath = new StringBuilder();
                        bundlePath.Append(patchFolder.ToString());
                        bundlePath.Append(string.Format("{0:D5}/", info._version));
                        if (Directory.Exists(bundlePath.ToString()) == false)
                        {
                            Directory.CreateDirectory(bundlePath.ToString());
                        }

                        File.Copy(localPath + patchList[i], bundlePath.ToString() + patchList[i], true);   // 버전 폴더로 복사
                    }
                    else
                    {
                        File.Copy(localPath + patchList[i], patchFolder.ToString() + patchList[i], true);   // 버전 폴더로 복사
                    }
                }
			}

            string openPath = patchFolder.ToString();
            openPath = openPath.Replace("/", "\\");
            // The path's slashes are switched to backslashes for Windows Explorer, which is then
            // opened with the patch folder selected.
            Process.Start("explorer.exe", "/select," + openPath);
        }

		private static void AddText(FileStream fs, string value)
		{

			// Encodes each piece as UTF-8 and writes it at the stream's current position, so the
			// pieces appear in the order of the calls.
			byte[] info = new System.Text.UTF8Encoding(true).GetBytes(value);
			fs.Write(info, 0, info.Length);
		}
		#endregion

		#region Parsing
		/// <summary>
		/// Returns the first key found, in a fixed order. A line with no key, such as a blank line,
		/// gives None, which every parse loop ignores. BundleUrl is recognised here but handled by
		/// neither parse loop.
		/// </summary>
		public static LineType ParseLineType(string line)
		{
            if (line.Contains(_appVersionKey))
            {
                return LineType.AppVersion;
            }

			if( line.Contains(_patchVersionKey) )
			{
				return LineType.PatchVersion;
			}
			if( line.Contains( _bundleStartKey ) )
			{
				return LineType.BundleStart;
			}
			if( line.Contains( _bundleNameKey ) )
			{
				return LineType.BundleName;
			}
			if( line.Contains( _bundleCrcKey ) )
			{
				return LineType.BundleCrc;
			}
			if( line.Contains( _bundleVersionKey ) )
			{
				return LineType.BundleVersion;
			}
			if( line.Contains( _bundleSizeKey ) )
			{
				return LineType.BundleSize;
			}
			if( line.Contains( _bundleUrlKey ) )
			{
				return LineType.BundleUrl;
			}
            if (line.Contains(_assetNameKey))
            {
                return LineType.AssetName;
            }
			if( line.Contains( _bundleEndKey ) )
			{
				return LineType.BundleEnd;
			}

			return LineType.None;
		}

		public static string ReadAppVersion(string line)
		{
            return ParseString(line, _appVersionKey, _seperators);
		}

		public static uint ReadPatchVersion(string line)
		{
			return ParseUint(line, _patchVersionKey, _seperators);
		}


		public static string ReadBundleName(string line)
		{
			return ParseString(line, _bundleNameKey, _seperators);
		}

		public static uint ReadBundleCrc(string line)
		{
			return ParseUint(line, _bundleCrcKey, _seperators);
		}

		public static uint ReadBundleVersion(string line)
		{
			return ParseUint(line, _bundleVersionKey, _seperators);
		}

		public static long ReadBundleSize(string line)
		{
			return ParseLong(line, _bundleSizeKey, _seperators);
		}

		public static string ReadBundleUrl(string line)
		{
			return ParseString(line, _bundleUrlKey, _seperators);
		}

        public static string ReadAssetName(string line)
        {
            return ParseString(line, _assetNameKey, _seperators);
        }

		/// <summary>
		/// Returns an empty string for null or empty lines and for lines without the key. The value
		/// is not trimmed, so any trailing spaces stay in names.
		/// </summary>
		private static string ParseString(string line, string key, string[] seperator)
		{
			if( string.IsNullOrEmpty(line) ) {
				return string.Empty;
			}
			if( line.Contains(key) == false )
			{
				return string.Empty;
			}
			string[] words = line.Split(seperator, StringSplitOptions.None);
			return words[1];
		}

		private static uint ParseUint(string line, string key, string[] seperator)
		{
			if( string.IsNullOrEmpty(line) ) {
				return 0;
			}
			if( line.Contains(key) == false )
			{
				return 0;
			}
			string[] words = line.Split(seperator, StringSplitOptions.None);
			// Convert.ToUInt32 throws FormatException for non-numeric text and OverflowException
			// for values outside 0 to 4294967295.
			return Convert.ToUInt32(words[1]);
		}

		private static long ParseLong(string line, string key, string[] seperator)
		{
			if( string.IsNullOrEmpty(line) ) {
				return 0;
			}
			if( line.Contains(key) == false )
			{
				return 0;
			}
			string[] words = line.Split(seperator, StringSplitOptions.None);
			// Sizes use a 64-bit parse, so values above the uint range still read correctly.
			return Convert.ToInt64(words[1]);
		}
		#endregion
	}
}
