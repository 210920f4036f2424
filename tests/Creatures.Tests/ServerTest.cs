using System;
using System.IO;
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

		/// <summary>The answers of the sample's overlay folder over the copied ones.</summary>
		protected void Overlay(string folder)
		{
			foreach (string file in Directory.GetFiles(System.IO.Path.Combine(LoginTests.SampleFolder(), folder), "*.json"))
			{
				File.Copy(file, System.IO.Path.Combine(_answers, System.IO.Path.GetFileName(file)), true);
			}
		}

		public virtual void Dispose()
		{
			LoginTests.StopServer(_server, _answers, _dataFolder);
		}
	}
}
