/*
 * Saves one guild chat entry through ChatData's cache, empties the in-memory list, then loads it
 * back and checks the message.
 */
using System;
using creatures;
using UnityEngine;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// The guild chat kept on the phone between starts (ChatData's BinaryFormatter cache).
	/// </summary>
	[Collection("Engine")]
	public class ChatCacheTests
	{
		[Fact]
		public void GuildChatCacheWritesAndLoads()
		{
			PlayerLoop.Reset();
			// A new folder for each run, so no cache file from another run gets loaded.
			PlayerLoop.SetDataFolder(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "chat-cache-" + Guid.NewGuid().ToString("N")));
			var list = GSingleton<StorageUser>.instance.guildChatList;
			list.Clear();
			var chat = new ChatData(new Response.ChatMessage { chat_id = 7, writer_name = "Rival", ment = "hi", written_time = 1 });
			list.Add(chat.chatId, chat);
			Assert.True(ChatData.WriteChatData());
			// Emptied first, so entry 7 can only come back from the written file.
			list.Clear();
			Assert.True(ChatData.LoadChatData());
			Assert.Equal("hi", list[7].originData.ment);
		}
	}
}
