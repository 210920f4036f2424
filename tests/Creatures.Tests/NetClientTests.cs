/*
 * Runs the client against a loopback TCP listener that plays the server: the test reads and writes
 * raw frames with the client's static ReadFrame and WriteFrame, while Recorder collects what the
 * client reports. Client events and delivered replies only surface when Pump drives FrameMove. A
 * second test checks that two identically seeded random generators draw the same sequence and
 * count their draws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using creatures;
using NorreNor;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// NorreNor's client against a socket on 127.0.0.1, and its shared random numbers.
	/// </summary>
	public class NetClientTests
	{
		/// <summary>
		/// The client's event sink and its message stub at once. Only join, leave and
		/// unprocessed-RMI events are logged. Every message is kept and reported as processed by
		/// returning true.
		/// </summary>
		internal class Recorder : INetClientEvent, IRmiStub
		{
			public List<string> events = new List<string>();
			public List<ReceivedMessage> messages = new List<ReceivedMessage>();
			public void OnJoinServerComplete(NorreNor.ErrorCode error_code) { events.Add("join " + error_code); }
			public void OnLeaveServer(string error_info) { events.Add("leave"); }
			public void OnError(string error_info) { }
			public void OnWarning(string error_info) { }
			public void OnInfomation(string error_info) { }
			public void OnException(string error_info) { }
			public void OnNoRmiProcessed(int rmi_id) { events.Add("unprocessed " + rmi_id); }
			public bool ProcessReceivedMessage(ReceivedMessage msg) { messages.Add(msg); return true; }
		}

		/// <summary>
		/// The condition is checked before each frame, so this returns at once if it already holds.
		/// Otherwise it calls FrameMove every 5 ms and fails after 5 s.
		/// </summary>
		internal static void Pump(NetClient client, Func<bool> done)
		{
			var watch = Stopwatch.StartNew();
			while (!done())
			{
				Assert.True(watch.ElapsedMilliseconds < 5000, "timed out");
				client.FrameMove();
				Thread.Sleep(5);
			}
		}

		// Join, a request out, its reply in, the server closing: every event comes from FrameMove.
		[Fact]
		public void JoinsSendsAndDeliversRepliesFromFrameMove()
		{
			// Port 0 lets the OS pick a free port, read back from LocalEndpoint on the Connect
			// line.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var client = new NetClient();
			var recorder = new Recorder();
			client.event_delegate = recorder;

			client.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, "proto-1");
			Assert.Equal(ConnectionState.kConnecting, client.connection_state);
			using (TcpClient server = listener.AcceptTcpClient())
			{
				NetworkStream stream = server.GetStream();
				HeaderPacket header;
				byte[] body;
				Assert.True(NetClient.ReadFrame(stream, out header, out body));
				Assert.Equal((int)Internal.C2SCommand.CONNECT, header.rmi_id);
				Assert.Equal("proto-1", Encoding.UTF8.GetString(body));
				// Sender 1 and receiver 2 come back swapped on the client's LOGIN frame below. The
				// sleep and empty check show that a received frame raises nothing until FrameMove
				// runs.
				NetClient.WriteFrame(stream, (int)Internal.S2CCommand.JOIN_SERVER_COMPLETE, 1, 2, new byte[] { 0, 0, 0, 0, 2, 0, 0, 0 });
				Thread.Sleep(50);
				Assert.Empty(recorder.events);

				Pump(client, () => recorder.events.Count > 0);
				Assert.Equal(new[] { "join kOk" }, recorder.events);
				Assert.Equal(ConnectionState.kConnected, client.connection_state);
				// Attached after the join, so the LOGIN reply reaches ProcessReceivedMessage.
				client.AttachStub(recorder);

				var request = new MemoryStream();
				Request.Serialize(request, new Request { serial = 1, version = "1.0" });
				Assert.True(client.Send(1, (int)C2S_Command.LOGIN, EncryptionMode.kNone, request));
				Assert.True(NetClient.ReadFrame(stream, out header, out body));
				Assert.Equal(((int)C2S_Command.LOGIN, 2, 1, body.Length), (header.rmi_id, header.sender, header.receiver, header.size));
				Assert.Equal("1.0", Request.Deserialize(body).version);

				byte[] reply = Response.SerializeToBytes(new Response { server_info = new Response.ServerInfo { server_ip = "127.0.0.1", server_port = 9 } });
				NetClient.WriteFrame(stream, (int)C2S_Command.LOGIN, 1, 2, reply);
				Pump(client, () => recorder.messages.Count > 0);
				Assert.Equal((int)C2S_Command.LOGIN, recorder.messages[0].rmi_id);
				Assert.Equal(9, Response.Deserialize(recorder.messages[0].buffer).server_info.server_port);
			}
			// Leaving the using block closes the server's socket, which the client reports as its
			// second event, "leave".
			Pump(client, () => recorder.events.Count > 1);
			Assert.Equal("leave", recorder.events[1]);
			Assert.Equal(ConnectionState.kDisconnected, client.connection_state);
			listener.Stop();
		}

		// Both duel clients seeded alike draw alike; the draw count lets a rejoining one catch up.
		[Fact]
		public void RandomRepeatsItsSequenceForTheSameSeed()
		{
			var a = new NorreNor.Random();
			var b = new NorreNor.Random();
			a.SetSeed(12345UL);
			b.SetSeed(12345UL);
			var drawn = new List<uint>();
			// All 50 draws land in 10..19, so the upper bound 20 is never drawn.
			for (int i = 0; i < 50; i++)
			{
				uint value = a.NextRand(10u, 20u);
				Assert.InRange(value, 10u, 19u);
				drawn.Add(value);
				Assert.Equal(value, b.NextRand(10u, 20u));
			}
			Assert.Equal(50, a.sync_count_);
			// Rules out a constant sequence passing the equality checks.
			Assert.True(drawn.Exists(v => v != drawn[0]));

			b.SetSeed(12346UL);
			// The zero array only supplies 50 slots; ConvertAll draws 50 values from b in order.
			Assert.NotEqual(drawn, new List<uint>(new uint[50]).ConvertAll(v => b.NextRand(10u, 20u)));
		}
	}
}
