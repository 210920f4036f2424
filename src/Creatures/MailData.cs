/*
 * Represents one mail and keeps the local mail store on disk. The constructor converts a server
 * Mail, turning its date, given in seconds before now, into a local DateTime and raising the
 * static lastOrder to the largest mail id seen. LoadMailData and WriteMailData share a per-account
 * file and both work on StorageUser's mailList. The file holds a count, that many
 * BinaryFormatter-serialized MailData objects, then lastOrder. Loading drops mails aged
 * maxKeepingDays or more.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Creatures
{
	[Serializable]
	public class MailData : DataStructBase
	{
		/// <summary>
		/// Highest mail id seen. It is written after the mail records, and LoadMailData overwrites
		/// it with the stored value.
		/// </summary>
		public static long lastOrder;
		public long			mailId;
		public int			parsingMsgTableNo;
		public string 		title;
		public string 		content;

		public DateTime		date;
		private int[]		itemTypes;
		private int[]		itemValues;

		public bool 		isNew  = true;

		public MailData(creatures.Response.Mail data)
		{
			mailId = data.mail_id;
			if(lastOrder < mailId)
			{
				lastOrder = mailId;
			}
			title = data.title;
			content = data.content;
			parsingMsgTableNo = data.type;
			// data.date counts seconds since the mail was sent; for example, 3600 puts date one
			// hour before now.
			date = System.DateTime.Now.AddSeconds(-data.date);
			itemTypes = data.item_type.ToArray();
			itemValues = data.item_value.ToArray();
		}

		public static readonly int maxKeepingDays = 7;	

		public ItemType GetItemType(int order)
		{
			// order indexes the parallel itemTypes and itemValues arrays, so the valid range is 0
			// to rewardCount - 1.
			return (ItemType)itemTypes[order];
		}

		public int GetItemValue(int order)
		{
			return itemValues[order];
		}

		public int rewardCount
		{
			get
			{
				return itemTypes.Length;
			}
		}
		public TimeSpan GetAddedTime()
		{
			return System.DateTime.Now.Subtract(date);
		}

		public static bool IsOverKeepingTime(MailData data)
		{
			// Only whole days count, so an age of 6 days 23 hours is kept and an age of 7 days is
			// over the limit.
			if(maxKeepingDays <= data.GetAddedTime().Days )
			{
				return true;
			}
			return false;
		}

		public static bool LoadMailData()
		{
			// The path is persistentDataPath, a '/' separator, the account email, then Mail.dfd;
			// WriteMailData builds the same path.
			string path = (Application.persistentDataPath + System.IO.Path.AltDirectorySeparatorChar) +
												GSingleton<AccountInfo>.instance.email + "Mail.dfd";
			FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read);

			if(fs == null)
			{
				return false;
			}

			// An empty file returns false and leaves mailList untouched.
			if(0 >= fs.Length)
			{
				fs.Close();
				return false;
			}
			GSingleton<StorageUser>.instance.mailList.Clear();

			SortedDictionary<long, MailData> resultArray = GSingleton<StorageUser>.instance.mailList;
			
			resultArray.Clear();

			BinaryReader reader = new BinaryReader(fs);
			// This layout must match WriteMailData: an Int32 count, then count objects, then an
			// Int64 lastOrder.
			int count = reader.ReadInt32();

			for(int i= 0; i < count; ++i)
			{
				BinaryFormatter bin = new BinaryFormatter();
				bin.Binder = new MailDataBinder();
				MailData data = (MailData)bin.Deserialize(reader.BaseStream);
				// Expired mails are still read, so the stream stays aligned, but they are not
				// added. The next WriteMailData therefore drops them from the file.
				if(IsOverKeepingTime(data))
				{
					continue;
				}
				// SortedDictionary.Add throws if two stored mails share a mailId.
				resultArray.Add(data.mailId, data);
			}
			long lastOrderID = reader.ReadInt64();
			reader.Close();
			fs.Close();

			lastOrder = lastOrderID;
			return true;
		}

		/// <summary>
		/// Clears only the in-memory mailList; the next WriteMailData then finds the list empty and
		/// deletes the file.
		/// </summary>
		public static void RemoveFile()
		{
			if(null != GSingleton<StorageUser>.instance.mailList)
			{
				GSingleton<StorageUser>.instance.mailList.Clear();
			}
		}

		public static bool WriteMailData()
		{
			string path = (Application.persistentDataPath + System.IO.Path.AltDirectorySeparatorChar) +
												GSingleton<AccountInfo>.instance.email + "Mail.dfd";

			// An empty list deletes the file and returns false, so a false result does not by
			// itself mean a write failed.
			if(0 >= GSingleton<StorageUser>.instance.mailList.Count)
			{
				if(File.Exists(path))
				{
					File.Delete(path);
				}
				return false;
			}

			FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
			if(null == fs)
			{
				fs.Close();
				return false;
			}

			SortedDictionary<long, MailData> arrayWriteToFile = GSingleton<StorageUser>.instance.mailList;
			BinaryWriter binWriter = new BinaryWriter(fs);

			// The count goes first so LoadMailData knows how many serialized objects follow before
			// lastOrder.
			binWriter.Write(arrayWriteToFile.Count);
			foreach(MailData eachMailData in arrayWriteToFile.Values)
			{
				BinaryFormatter bin = new BinaryFormatter();
				MailData data = eachMailData;

				bin.Serialize(binWriter.BaseStream, data);
			}
			binWriter.Write(lastOrder);
			binWriter.Close();
			fs.Close();
			return true;
		}

		private sealed class MailDataBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Ignores assemblyName and looks typeName up only in MailData's own assembly. An
				// unknown name throws, which aborts LoadMailData.
				Type type = typeof(MailData).Assembly.GetType(typeName);
				if(null == type)
				{
					throw new SerializationException("Unexpected type in mail data: " + typeName);
				}
				return type;
			}
		}
	}
}
