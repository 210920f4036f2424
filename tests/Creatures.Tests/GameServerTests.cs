using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using creatures;
using NorreNor;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// The server stand-in (stubs/GameServer) answering the game's NetClient from its sample answers.
	/// </summary>
	public class GameServerTests
	{
		/// <summary>
		/// Climbs from the test binaries' folder toward the root until one parent holds
		/// stubs/GameServer/sample, and throws if none does.
		/// </summary>
		static string SampleFolder()
		{
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string sample = System.IO.Path.Combine(dir.FullName, "stubs", "GameServer", "sample");
				if (Directory.Exists(sample))
					return sample;
			}
			throw new DirectoryNotFoundException("stubs/GameServer/sample");
		}

		// The sample's LOGIN and GET_MY_INFO come back under their own rmi_id, LOGIN's server_info
		// naming this server's port; a LOGIN.then push follows; a command with no file gets an
		// empty answer.
		[Fact]
		public void AnswersFromFilesUnderTheRequestsRmiIdThenPushes()
		{
			string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gameserver-" + Guid.NewGuid());
			Directory.CreateDirectory(folder);
			foreach (string file in Directory.GetFiles(SampleFolder(), "*.json"))
				File.Copy(file, System.IO.Path.Combine(folder, System.IO.Path.GetFileName(file)));
			// Written into the copy only, so the sample folder itself never changes.
			File.WriteAllText(System.IO.Path.Combine(folder, "LOGIN.then.SERVER_NOTICE.json"), "{\"server_notice\": [{\"notice_type\": \"POPUP\", \"title\": \"t\", \"content\": \"Hello\"}]}");
			// Port 0 here; the client connects to server.port instead, the port the server
			// actually took.
			var server = new GameServer.Server(0, folder);
			Task.Factory.StartNew(server.Run, TaskCreationOptions.LongRunning);
			var client = new NetClient();
			try
			{
				var recorder = new NetClientTests.Recorder();
				client.event_delegate = recorder;
				client.Connect("127.0.0.1", server.port, "1.0");
				NetClientTests.Pump(client, () => recorder.events.Contains("join kOk"));
				// Attached only once the join has succeeded, so the recorder receives only what
				// comes after it.
				client.AttachStub(recorder);

				var login = new MemoryStream();
				Request.Serialize(login, new Request { serial = 1, version = "1.0", account_info = new Request.Account { email = "guest", sns_id = "guest", sns_type = Request.SnsType.GUEST, device_model = "test", store_code = StoreCode.GOOGLE } });
				Assert.True(client.Send(1, (int)C2S_Command.LOGIN, EncryptionMode.kNone, login));
				NetClientTests.Pump(client, () => recorder.messages.Count == 2);
				Assert.Equal(((int)C2S_Command.LOGIN, (int)S2C_Command.SERVER_NOTICE), (recorder.messages[0].rmi_id, recorder.messages[1].rmi_id));
				Response.ServerInfo info = Response.Deserialize(recorder.messages[0].buffer).server_info;
				Assert.Equal(("127.0.0.1", server.port, 1001, true), (info.server_ip, info.server_port, info.user_id, info.has_user_info));
				Assert.Equal("Hello", Response.Deserialize(recorder.messages[1].buffer).server_notice[0].content);

				Assert.True(client.Send(1, (int)C2S_Command.GET_MY_INFO, EncryptionMode.kNone, new MemoryStream()));
				// Both requests go out before pumping, and their answers are expected in the same
				// order, at indexes 2 and 3.
				Assert.True(client.Send(1, (int)C2S_Command.COUPON_CHECK, EncryptionMode.kNone, new MemoryStream()));
				NetClientTests.Pump(client, () => recorder.messages.Count == 4);
				Assert.Equal((int)C2S_Command.GET_MY_INFO, recorder.messages[2].rmi_id);
				Response.MyInfo myInfo = Response.Deserialize(recorder.messages[2].buffer).my_info;
				Assert.Equal(("Tamer", 4, 104), (myInfo.nickname, myInfo.creature_list.Count, myInfo.creature_list[3].creature_data_id));
				// No answer file exists for this command, so its buffer is empty.
				Assert.Equal(((int)C2S_Command.COUPON_CHECK, 0), (recorder.messages[3].rmi_id, recorder.messages[3].buffer.Length));
			}
			finally
			{
				client.Disconnect();
				server.Stop();
				Directory.Delete(folder, true);
			}
		}
	}
}
