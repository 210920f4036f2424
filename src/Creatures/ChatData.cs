/*
 * Wraps one server chat message for the chat UI and keeps guild chat on disk. SetChatData, run by
 * the constructor, stores the message, turns its written_time age into a local timestamp, tracks
 * or assigns ordering in static counters, and expands templated messages through
 * TableMessageParser. WriteChatData and LoadChatData save and restore StorageUser's guild chat
 * list in one per-account file, and ChatFileBinder limits which types that load may create.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Creatures;
using creatures;

namespace Creatures
{
    public class ChatData : DataStructBase
    {
        public static int _maxMsgCount = 100;
        /// <summary>
        /// Stays -1 until SetModifyChat records the id of the last message it replaced.
        /// </summary>
        public static long modifiedChatDataId = -1;
        /// <summary>
        /// Word types in the order their values appear, tab-separated, in parsing_string; set only
        /// for messages whose parsing_type is above 1.
        /// </summary>
        List<WordParsingType> _parsingTypeOrder = null;
        /// <summary>
        /// Highest guild chat id seen; written at the end of the save file and reset by RemoveFile.
        /// </summary>
        public static long guildChatLastOrder = 0;
        /// <summary>
        /// Numbers non-guild messages locally; it is pre-incremented, so the first one gets id 1.
        /// </summary>
        public static long allChatLastOrder = 0;
        Response.ChatMessage _originData = null;
        string _parsedString = null;
        DateTime _date;

        public ChatData(Response.ChatMessage origin, bool isGuildChat = true)
        {
            SetChatData(origin, isGuildChat);
        }

        public string GetOriginWord(WordParsingType wordType)
        {
            // Finds the position of wordType in the order list and returns the tab-separated piece
            // of parsing_string at that same position; for example, order [A, B] and "x\ty" give
            // "y" for B. A type not in the list yields an empty string.
            for (int i = 0; i < _parsingTypeOrder.Count; i++)
            {
                if (_parsingTypeOrder[i] == wordType)
                {
                    string[] parsingStrings = originData.parsing_string.Split('\t');
                    return parsingStrings[i];
                }
            }
            return string.Empty;
        }

        public Response.ChatMessage originData
        {
            get { return _originData; }
        }

        public long chatId
        {
            get { return _originData.chat_id; }
        }

        public string contents
        {
            get { return _originData.ment; }
        }

        public int writerId
        {
            get { return _originData.writer_id; }
        }

        public string writerName
        {
            get { return _originData.writer_name; }
        }

        public long writeTime
        {
            get { return _originData.written_time; }
        }

        public MessageParsingType parsingType
        {
            get { return (MessageParsingType)_originData.parsing_type; }
        }

        public string parsingMessage
        {
            get { return _parsedString; }
        }

        public GuildMemberLevel guildMemberLevel
        {
            get { return (GuildMemberLevel)_originData.guild_member_level; }
        }

        public int league
        {
            get { return _originData.league; }
        }

        public long duelId
        {
            get { return _originData.duel_id; }
        }

        public int currentLadderScore
        {
            get { return _originData.ladder_score; }
        }

        public int gainLadderScore
        {
            get { return _originData.reward_ladder_score; }
        }

        public string enemyNickName
        {
            get { return _originData.opponent_nickname; }
        }

        public int receivedCount
        {
            get { return _originData.received_creature_count; }
        }

        public int upgradingCreatureTableNo
        {
            get { return _originData.creature_data_id; }
        }

        public int upgradingCreatureLevel
        {
            get { return _originData.level; }
        }

        public bool isDeleted
        {
            get { return _originData.deleted; }
        }

        ChatData SetChatData(Response.ChatMessage origin, bool isGuildChat = true)
        {
            _originData = origin;
            _parsedString = _originData.parsing_string;
            // written_time is treated as an age in seconds: a value of 120 puts _date two minutes
            // before now, so GetAddedTime starts near two minutes.
            _date = DateTime.Now.AddSeconds(-_originData.written_time);
            // Guild messages keep their server id and only raise guildChatLastOrder; other
            // messages have chat_id overwritten, on the shared message object, with the next local
            // number.
            if (isGuildChat == true)
            {
                if (guildChatLastOrder < _originData.chat_id)
                {
                    guildChatLastOrder = _originData.chat_id;
                }
            }
            else
            {
                _originData.chat_id = ++allChatLastOrder;
            }

            // Templated types fetch their word order and expanded text; if the expansion comes
            // back null or empty, the raw parsing_string stays as parsingMessage.
            if (origin.parsing_type > 1)
            {
                _parsingTypeOrder = TableMessageParser.GetValueList(origin.parsing_type);
                string strMessage = TableMessageParser.GetParsingMessage(origin.parsing_type, _parsedString);
                if (string.IsNullOrEmpty(strMessage) == false)
                {
                    _parsedString = strMessage;
                }
            }
            return this;
        }

        public void SetModifyChat(Response.ChatMessage modifyChat)
        {
            // Only a message with the same chat_id replaces this one; the parsed text and word
            // order are not rebuilt, so parsingMessage keeps the first message's expansion while
            // the other getters read the new one.
            if (modifyChat.chat_id != _originData.chat_id)
            {
                return;
            }
            _originData = modifyChat;
            modifiedChatDataId = modifyChat.chat_id;
        }

        public void ResetDateTime()
        {
            _date = DateTime.Now;
        }

        public TimeSpan GetAddedTime()
        {
            return DateTime.Now.Subtract(_date);
        }

        /// <summary>
        /// Deletes this account's save file when present and clears the guild order, so a later
        /// load finds nothing to read.
        /// </summary>
        public static void RemoveFile()
        {
            string datapath = Application.persistentDataPath + "/" + GSingleton<AccountInfo>.instance.email + "chat.dfd";
            if (System.IO.File.Exists(datapath) == true)
            {
                System.IO.File.Delete(datapath);
            }
            guildChatLastOrder = 0;
        }

        static public bool LoadChatData()
        {
            // Loading fills only an empty in-memory list; otherwise it returns false without
            // reading.
            if (0 < GSingleton<StorageUser>.instance.guildChatList.Count)
                return false;

            string datapath = Application.persistentDataPath + "/" + GSingleton<AccountInfo>.instance.email + "chat.dfd";
            // OpenOrCreate turns a missing file into an empty one, which the length check below
            // answers with false.
            System.IO.FileStream ReadFile = new System.IO.FileStream(datapath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Read);
            if (ReadFile == null)
                return false;
            if (ReadFile.Length <= 0)
            {
                ReadFile.Close();
                return false;
            }

            SortedDictionary<long, ChatData> _tempGuildChatList = GSingleton<StorageUser>.instance.guildChatList;

            System.IO.BinaryReader reader = new System.IO.BinaryReader(ReadFile);
            // The layout mirrors WriteChatData: an Int32 count, then for each entry a ChatMessage
            // and a DateTime, then an Int64 last order. Each ChatData is built as a guild message,
            // and Add throws if two entries share a chat id.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Binder = new ChatFileBinder();
                Response.ChatMessage msg = (Response.ChatMessage)bf.Deserialize(reader.BaseStream);
                var chatData = new ChatData(msg);
                _tempGuildChatList.Add(chatData.chatId, chatData);
                // The saved timestamp replaces the one the constructor derived from written_time,
                // so ages keep counting from the saved time.
                chatData._date = (DateTime)bf.Deserialize(reader.BaseStream);
            }
            long lastOrder = reader.ReadInt64();
            reader.Close();
            ReadFile.Close();

            // The saved order overrides the maximum the constructors just tracked.
            guildChatLastOrder = lastOrder;
            return true;
        }

        static public bool WriteChatData()
        {
            // An empty list is never written, so an existing file is left as it was.
            if (0 >= GSingleton<StorageUser>.instance.guildChatList.Count)
                return false;

            string datapath = Application.persistentDataPath + "/" + GSingleton<AccountInfo>.instance.email + "chat.dfd";
            // FileMode.Create truncates any previous save before writing.
            System.IO.FileStream WriteFile = new System.IO.FileStream(datapath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            if (WriteFile == null)
            {
                WriteFile.Close();
                return false;
            }

            SortedDictionary<long, ChatData> _tempGuildChatList = GSingleton<StorageUser>.instance.guildChatList;

            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(WriteFile);
            writer.Write(_tempGuildChatList.Count);
            // SortedDictionary yields values in ascending chat id, so entries are stored in id
            // order.
            foreach (var chat in _tempGuildChatList.Values)
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                Response.ChatMessage msg = chat.originData;
                bf.Serialize(writer.BaseStream, msg);
                bf.Serialize(writer.BaseStream, chat._date);
            }
            writer.Write(guildChatLastOrder);
            writer.Close();
            WriteFile.Close();
            return true;
        }

        class ChatFileBinder : System.Runtime.Serialization.SerializationBinder
        {
            /// <summary>
            /// Resolves each type named in the stream and returns only types from the ChatMessage
            /// assembly, primitives, enums, arrays, string, DateTime and System.Collections.Generic
            /// types; any other name, or one that does not resolve, throws SerializationException,
            /// which propagates out of LoadChatData and leaves entries already added in the list.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type != null && (type.Assembly == typeof(Response.ChatMessage).Assembly || type.IsPrimitive || type.IsEnum || type.IsArray
                    || type == typeof(string) || type == typeof(DateTime) || type.Namespace == "System.Collections.Generic"))
                {
                    return type;
                }
                throw new System.Runtime.Serialization.SerializationException("Unexpected type in chat file: " + typeName);
            }
        }
    }
}
