using System.IO;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Binary save file: a header of the data type and the file version (both Int32), then the
	/// subclass's SaveData. A file of another version or type is not loaded.
	/// </summary>
	public abstract class GAMEDATA_FILE
	{
		private GameDataType _dataType;

		public GAMEDATA_FILE(GameDataType dataType)
		{
			_dataType = dataType;
		}

		protected abstract void SaveData(BinaryWriter binWriter);
		protected abstract bool LoadData(BinaryReader binReader);

		public void SaveFile(string path)
		{
			using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				using (BinaryWriter binWriter = new BinaryWriter(stream))
				{
					binWriter.Write((int)_dataType);
					binWriter.Write(FileVersion.version);
					SaveData(binWriter);
				}
			}
		}

		/// <summary>
		/// False when the file is missing or does not load.
		/// </summary>
		public bool LoadFile(string path)
		{
			if (File.Exists(path) == false)
			{
				return false;
			}

			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				using (BinaryReader binReader = new BinaryReader(stream))
				{
					return LoadFile(binReader) == GameDataError.LoadSuccess;
				}
			}
		}

		/// <summary>
		/// NotSameVersion when the header is of another version; None when it is of another type
		/// or the data does not load.
		/// </summary>
		public GameDataError LoadFile(BinaryReader binReader)
		{
			if (binReader.BaseStream.Length < 8)
			{
				return GameDataError.None;
			}
			GameDataType dataType = (GameDataType)binReader.ReadInt32();
			int version = binReader.ReadInt32();
			if (version != FileVersion.version)
			{
				return GameDataError.NotSameVersion;
			}
			if (dataType != _dataType)
			{
				return GameDataError.None;
			}
			return LoadData(binReader) ? GameDataError.LoadSuccess : GameDataError.None;
		}

		/// <summary>
		/// Deletes the saved account (account.inf, AccountInfo) and every saved replay (*.replay,
		/// ReplayHandler).
		/// </summary>
		public static void DeleteAllGameData()
		{
			DirectoryInfo di = new DirectoryInfo(Application.persistentDataPath);
			if (di.Exists == false)
			{
				return;
			}
			foreach (FileInfo file in di.GetFiles("account.inf"))
			{
				file.Delete();
			}
			foreach (FileInfo file in di.GetFiles("*.replay"))
			{
				file.Attributes = FileAttributes.Normal;
				file.Delete();
			}
		}
	}

	/// <summary>
	/// Version of the save files; a file written under another version is not read.
	/// </summary>
	public static class FileVersion
	{
		public const int version = 1;

		public static bool CheckVersion(string path)
		{
			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				using (BinaryReader binReader = new BinaryReader(stream))
				{
					if (stream.Length < 8)
					{
						return false;
					}
					binReader.ReadInt32();
					return binReader.ReadInt32() == version;
				}
			}
		}
	}
}
