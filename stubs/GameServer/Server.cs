// Stand-in for the game's login, game and arena servers: answers each request with the Response read from a JSON file.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using creatures;
using NorreNor;

namespace GameServer
{
	/// <summary>
	/// `dotnet run --project stubs/GameServer -- PORT ANSWERS_FOLDER`: one 127.0.0.1 port for the
	/// login, game and arena connections, framed as NetClient frames them. Each request is answered
	/// under its own rmi_id with ANSWERS_FOLDER/COMMAND.json (COMMAND a C2S_Command name), or with an
	/// empty Response when there is no such file; then every COMMAND.then.PUSH.json (PUSH an
	/// S2C_Command name or number) follows as a push, in file name order. The text "{port}" (quotes
	/// included) in a file stands for this server's port. Nothing of the game's rules is computed.
	/// </summary>
	public class Server
	{
		static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			Converters = { new JsonStringEnumConverter() },
			UnmappedMemberHandling = JsonUnmappedMemberHandling.Disallow,
			DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
		};

		readonly TcpListener _listener;
		readonly string _folder;
		volatile bool _stopped;
		readonly List<TcpClient> _clients = new List<TcpClient>();
		int _lastHostId = (int)HostIDType.kHostID_Last - 1;

		public int port
		{
			get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
		}

		public Server(int port, string folder)
		{
			_folder = folder;
			_listener = new TcpListener(IPAddress.Loopback, port);
			_listener.Start();
		}

		static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("usage: GameServer PORT ANSWERS_FOLDER");
				return 2;
			}
			var server = new Server(int.Parse(args[0]), args[1]);
			Console.WriteLine("listening on 127.0.0.1:" + server.port + ", answers from " + Path.GetFullPath(args[1]));
			server.Run();
			return 0;
		}

		/// <summary>
		/// Accepts connections until Stop; each one is served on its own thread.
		/// </summary>
		public void Run()
		{
			while (!_stopped)
			{
				TcpClient client;
				try
				{
					client = _listener.AcceptTcpClient();
				}
				catch (Exception) when (_stopped)
				{
					return;
				}
				lock (_clients)
					_clients.Add(client);
				Task.Factory.StartNew(() => Serve(client), TaskCreationOptions.LongRunning);
			}
		}

		/// <summary>
		/// Stops listening and closes every open connection, as a server going down does.
		/// </summary>
		public void Stop()
		{
			_stopped = true;
			_listener.Stop();
			lock (_clients)
				_clients.ForEach(c => c.Close());
		}

		/// <summary>
		/// The join (CONNECT is answered by JOIN_SERVER_COMPLETE with kOk and a new host id),
		/// then every request until the client closes. Heartbeats are swallowed; idle connections
		/// stay open.
		/// </summary>
		void Serve(TcpClient client)
		{
			int hostId = Interlocked.Increment(ref _lastHostId);
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					HeaderPacket header;
					byte[] body;
					while (NetClient.ReadFrame(stream, out header, out body))
					{
						switch (header.rmi_id)
						{
						case (int)Internal.C2SCommand.CONNECT:
							var joined = new byte[8];
							BinaryPrimitives.WriteInt32LittleEndian(new Span<byte>(joined, 0, 4), (int)NorreNor.ErrorCode.kOk);
							BinaryPrimitives.WriteInt32LittleEndian(new Span<byte>(joined, 4, 4), hostId);
							NetClient.WriteFrame(stream, (int)Internal.S2CCommand.JOIN_SERVER_COMPLETE, (int)HostIDType.kHostID_Server, hostId, joined);
							break;
						case (int)Internal.C2SCommand.HEART_BEAT:
						case (int)Internal.C2SCommand.RESPONSE_P2P_MEMBER_JOIN:
							break;
						default:
							Answer(stream, hostId, header.rmi_id, body);
							break;
						}
					}
				}
				catch (Exception e) when (!_stopped)
				{
					Console.Error.WriteLine("client " + hostId + ": " + e.Message);
				}
			}
		}

		void Answer(Stream stream, int hostId, int rmiId, byte[] body)
		{
			Request request = Request.Deserialize(body);
			// Every name the id has (C2S_Command may hold aliases), then the bare number.
			string[] names = typeof(C2S_Command).GetFields(BindingFlags.Public | BindingFlags.Static)
				.Where(f => (int)f.GetValue(null) == rmiId).Select(f => f.Name).Append(rmiId.ToString()).ToArray();
			string file = names.Select(n => Path.Combine(_folder, n + ".json")).FirstOrDefault(File.Exists);
			Console.WriteLine("client " + hostId + ": " + names[0] + " " + JsonSerializer.Serialize(request, Options) + " <- " + (file == null ? "(empty)" : Path.GetFileName(file)));
			NetClient.WriteFrame(stream, rmiId, (int)HostIDType.kHostID_Server, hostId, file == null ? new byte[0] : Read(file));
			foreach (string push in names.SelectMany(n => Directory.GetFiles(_folder, n + ".then.*.json")).OrderBy(f => f, StringComparer.Ordinal))
			{
				string pushName = Path.GetFileNameWithoutExtension(push);
				pushName = pushName.Substring(pushName.IndexOf(".then.") + ".then.".Length);
				S2C_Command pushId;
				if (!Enum.TryParse(pushName, out pushId))
					throw new InvalidDataException("not an S2C_Command: " + pushName);
				Console.WriteLine("client " + hostId + ": push " + Path.GetFileName(push));
				NetClient.WriteFrame(stream, (int)pushId, (int)HostIDType.kHostID_Server, hostId, Read(push));
			}
		}

		byte[] Read(string file)
		{
			string json = File.ReadAllText(file).Replace("\"{port}\"", port.ToString());
			return Response.SerializeToBytes(JsonSerializer.Deserialize<Response>(json, Options));
		}
	}
}
