using System;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// Runs each test of the class against the server stand-in on a copy of the sample answers, from
	/// a new data folder (LoginTests.StartServer and StopServer).
	/// </summary>
	public abstract class ServerTest : IDisposable
	{
		protected readonly string _dataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lobby-data-" + Guid.NewGuid().ToString("N"));
		protected readonly string _answers = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lobby-answers-" + Guid.NewGuid().ToString("N"));
		protected readonly GameServer.Server _server;

		protected ServerTest()
		{
			_server = LoginTests.StartServer(_answers, _dataFolder);
		}

		public virtual void Dispose()
		{
			LoginTests.StopServer(_server, _answers, _dataFolder);
		}
	}
}
