using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// Persistent counter for creature unique IDs. It is read from persistentDataPath when the
	/// singleton is constructed.
	/// </summary>
	public class UniqueIDGenerator : GSingleton<UniqueIDGenerator>
	{
		public int _uniqueIDCounter = 10000; // 유니크ID의 시작은 10,000부터
		
		public UniqueIDGenerator()
		{
			// If the save file is missing, the counter keeps its starting value of 10000.
			if(Load() == true) return;
		}
		
		/// <summary>
		/// 유니크ID를 생성한다. 데이타를 저장할 때는 생성한 순서대로 저장
		/// </summary>
		/// <returns></returns>
		public int GetUniqueID()
		{
			// Increments before returning, so the first ID issued from a fresh counter is 10001.
			_uniqueIDCounter++;
			
			// Passes over the inventory until no creature owns the counter. Each ID already owned
			// by a creature pushes the counter up by one more.
			bool inUse = true;
			while(inUse)
			{
				inUse = false;
				foreach(KeyValuePair<int, CreatureData> creatureData in GSingleton<StorageUser>.instance.invenCreatures)
				{
					if(creatureData.Value.creatureId == _uniqueIDCounter)
					{
						_uniqueIDCounter++; // ID를 이미사용하고 있다면 다시 1올리기
						inUse = true;
					}
				}
			}

			Save();
			return _uniqueIDCounter;
		}
	
		/// <summary>
		/// 저장하기
		/// </summary>
		void Save()
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append(Application.persistentDataPath);
			stringBuilder.Append("/");
			stringBuilder.Append("uniqueIDGenerator");
			stringBuilder.Append(".data");
			
			// FileMode.Create truncates any earlier file, so the file holds only the latest
			// counter as a 4-byte int.
			System.IO.FileStream fs = new System.IO.FileStream(stringBuilder.ToString(),System.IO.FileMode.Create, System.IO.FileAccess.Write );
			
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);
			bw.Write(_uniqueIDCounter);
			
			fs.Close();
		}

		/// <summary>
		/// 로딩
		/// </summary>
		bool Load()
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append(Application.persistentDataPath);
			stringBuilder.Append("/");
			stringBuilder.Append("uniqueIDGenerator");
			stringBuilder.Append(".data");

			if(System.IO.File.Exists(stringBuilder.ToString()) == false) return false;

			System.IO.FileStream fs = new System.IO.FileStream(stringBuilder.ToString(),System.IO.FileMode.Open, System.IO.FileAccess.Read );
			System.IO.BinaryReader br = new System.IO.BinaryReader(fs);

			// Reads the same 4-byte int that Save writes. The two formats must change together.
			_uniqueIDCounter = br.ReadInt32();
			
			fs.Close();

			return true;
		}
	}
}
