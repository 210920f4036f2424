using System.Threading.Tasks;
using creatures;
using UnityEngine;
using Xunit;
using static Creatures.Tests.LoginTests;

namespace Creatures.Tests
{
	/// <summary>
	/// The game's handlers when the servers go down in the lobby and come back: a request made
	/// meanwhile waits, the client logs in again once, and the request's answer shows.
	/// </summary>
	[Collection("Engine")]
	public class ReconnectTests : ServerTest
	{
		[Fact]
		public void AMailRequestDuringAnOutageReconnectsOnceAndTheMailsShow()
		{
			OpenTitle();
			GuestLogin();
			WaitForLobby();
			int port = _server.port;
			_server.Stop();
			PlayerLoop.Run(0.5f);

			int logins = 0;
			NetSingleton<LoginNetHandlder_Clone>.instance.SetNotifyDelegate((rmiId, msg) =>
			{
				if (rmiId == (int)C2S_Command.LOGIN)
					logins++;
				return false;
			});
			PlayerLoop.Click(Lobby + "03_ContentView/01_MainUIView/11_EnterMail");
			PlayerLoop.Run(3f);
			var server = new GameServer.Server(port, _answers);
			Task.Factory.StartNew(server.Run, TaskCreationOptions.LongRunning);
			try
			{
				RunUntil(() => PlayerLoop.FindPath(Lobby + "03_ContentView/81_MailListViewer/999_List/MailSimpleInfo(Clone)") != null);
				// Three more seconds of real time, for answers to come back if it went on logging in.
				System.DateTime until = System.DateTime.UtcNow.AddSeconds(3);
				RunUntil(() => System.DateTime.UtcNow > until);
				Assert.Equal(1, logins);
				Assert.True(NetSingleton<GameNetHandler_Clone>.instance.isServerLogin);
				Assert.False(WaitCollider.instance.gameObject.activeSelf);
			}
			finally
			{
				server.Stop();
			}
		}
	}
}
