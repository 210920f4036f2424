using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One asset bundle of the patch list (PatchInfoFileParser reads and writes its fields).
	/// </summary>
	public class AssetBundleInfo : IDisposable
	{
		public string		_bundleName = string.Empty;
		public string		_url = string.Empty;
		public uint			_crc;
		public uint			_version;
		public long			_size;
		public List<string>	_assetNames = new List<string>();

		/// <summary>
		/// The bundle's address is the patch folder's address and the bundle name.
		/// </summary>
		public void MakeBundleUrl(string baseUrl)
		{
			_url = baseUrl + _bundleName;
		}

		public void Dispose()
		{
			_assetNames.Clear();
		}
	}
}
