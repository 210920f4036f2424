using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace NorreNor
{
	/// <summary>
	/// The client end of one server connection over TCP. Every frame is a HeaderPacket of five
	/// little-endian int32s (size, encryption, rmi_id, sender, receiver), where size is the length
	/// of the body that follows, not counting the header. The join: the client sends CONNECT with
	/// its protocol version (UTF-8) as body; the server answers JOIN_SERVER_COMPLETE with an int32
	/// ErrorCode and the int32 host id it gives the client. The client sends HEART_BEAT (no body)
	/// every HeartBeatSeconds; TIME_OUT (no body) from the server ends the connection.
	/// Connect, Send and Disconnect never call back: the join, the leave, the received messages
	/// and errors are all delivered from FrameMove, on the caller's thread.
	/// </summary>
	public class NetClient : IRmiHost
	{
		public const int HeaderSize = 20;
		public const int HeartBeatSeconds = 10;

		public INetClientEvent event_delegate;
		public ConnectionState connection_state { get; private set; }

		/// <summary>
		/// One socket and what its reading thread has queued for FrameMove. A connection that was
		/// dropped by Disconnect is no longer looked at, so nothing from it is delivered.
		/// </summary>
		class Connection
		{
			public TcpClient client = new TcpClient();
			public NetworkStream stream;
			public ConcurrentQueue<ReceivedMessage> received = new ConcurrentQueue<ReceivedMessage>();
			public volatile string leaveReason;
		}

		Connection _connection;
		int _hostId;
		DateTime _lastHeartBeat;
		List<IRmiStub> _stubs = new List<IRmiStub>();
		ConcurrentQueue<string> _exceptions = new ConcurrentQueue<string>();

		public void Connect(string ip, int port, string protocolVersion)
		{
			Disconnect();
			var connection = new Connection();
			_connection = connection;
			connection_state = ConnectionState.kConnecting;
			Task.Factory.StartNew(() => Run(connection, ip, port, protocolVersion), TaskCreationOptions.LongRunning);
		}

		/// <summary>
		/// The reading thread: connects, sends CONNECT, then queues every frame until the socket
		/// closes; the reason it ended is left for FrameMove.
		/// </summary>
		void Run(Connection connection, string ip, int port, string protocolVersion)
		{
			try
			{
				connection.client.Connect(ip, port);
				connection.stream = connection.client.GetStream();
				lock (connection)
					WriteFrame(connection.stream, (int)Internal.C2SCommand.CONNECT, 0, (int)HostIDType.kHostID_Server, Encoding.UTF8.GetBytes(protocolVersion ?? string.Empty));
				HeaderPacket header;
				byte[] body;
				while (ReadFrame(connection.stream, out header, out body))
					connection.received.Enqueue(new ReceivedMessage { rmi_id = header.rmi_id, buffer = body });
				connection.leaveReason = "closed by server";
			}
			catch (Exception e)
			{
				connection.leaveReason = e.Message;
				if (_connection == connection)
					_exceptions.Enqueue(e.Message);
			}
		}

		/// <summary>
		/// Delivers, in order, what arrived since the last call: the join, each message to the
		/// attached stubs, the leave. Sends a heartbeat when one is due.
		/// </summary>
		public void FrameMove()
		{
			Connection connection = _connection;
			if (connection == null)
				return;
			ReceivedMessage message;
			// What arrives while these are handled waits for the next call, as it would on a phone.
			int count = connection.received.Count;
			while (count-- > 0 && _connection == connection && connection.received.TryDequeue(out message))
				Deliver(message);
			if (_connection != connection)
				return;
			string leaveReason = connection.leaveReason;
			if (leaveReason != null && connection.received.IsEmpty)
			{
				Close();
				if (event_delegate != null)
					event_delegate.OnLeaveServer(leaveReason);
				return;
			}
			if (connection_state == ConnectionState.kConnected && (DateTime.UtcNow - _lastHeartBeat).TotalSeconds >= HeartBeatSeconds)
				SendFrame((int)Internal.C2SCommand.HEART_BEAT, new byte[0]);
		}

		void Deliver(ReceivedMessage message)
		{
			switch (message.rmi_id)
			{
			case (int)Internal.S2CCommand.JOIN_SERVER_COMPLETE:
				var error = ErrorCode.kUnexpected;
				if (message.buffer.Length >= 8)
				{
					error = (ErrorCode)BinaryPrimitives.ReadInt32LittleEndian(new Span<byte>(message.buffer, 0, 4));
					_hostId = BinaryPrimitives.ReadInt32LittleEndian(new Span<byte>(message.buffer, 4, 4));
				}
				if (error == ErrorCode.kOk)
				{
					connection_state = ConnectionState.kConnected;
					_lastHeartBeat = DateTime.UtcNow;
				}
				else
					_connection.leaveReason = "join refused: " + error;
				if (event_delegate != null)
					event_delegate.OnJoinServerComplete(error);
				return;
			case (int)Internal.S2CCommand.TIME_OUT:
				_connection.leaveReason = "timed out";
				return;
			case (int)Internal.S2CCommand.NONE:
			case (int)Internal.S2CCommand.NOTIFY_P2P_MEMBER_JOIN:
			case (int)Internal.S2CCommand.NOTIFY_P2P_MEMBER_LEAVE:
				return;
			}
			foreach (IRmiStub stub in _stubs.ToArray())
			{
				if (stub.ProcessReceivedMessage(message))
					return;
			}
			if (event_delegate != null)
				event_delegate.OnNoRmiProcessed(message.rmi_id);
		}

		/// <summary>
		/// Hands errors of the reading thread to event_delegate.OnException.
		/// </summary>
		public void UpdateExeception()
		{
			string error;
			while (_exceptions.TryDequeue(out error))
			{
				if (event_delegate != null)
					event_delegate.OnException(error);
			}
		}

		public void Disconnect()
		{
			Close();
		}

		void Close()
		{
			connection_state = ConnectionState.kDisconnected;
			Connection connection = _connection;
			_connection = null;
			_hostId = 0;
			if (connection != null)
				connection.client.Close();
		}

		public void AttachStub(IRmiStub stub)
		{
			if (!_stubs.Contains(stub))
				_stubs.Add(stub);
		}

		public void DetachStub(IRmiStub stub)
		{
			_stubs.Remove(stub);
		}

		public void DetachStubAll()
		{
			_stubs.Clear();
		}

		/// <summary>
		/// Sends the whole stream (from its start, wherever its position is) as one frame.
		/// Returns false when not joined or when the write fails; a failed write ends the
		/// connection at the next FrameMove.
		/// </summary>
		public bool Send(int receiver, int rmi_id, EncryptionMode encryption, MemoryStream stream)
		{
			if (connection_state != ConnectionState.kConnected)
				return false;
			return SendFrame(rmi_id, stream.ToArray(), receiver, encryption);
		}

		bool SendFrame(int rmi_id, byte[] body, int receiver = (int)HostIDType.kHostID_Server, EncryptionMode encryption = EncryptionMode.kNone)
		{
			Connection connection = _connection;
			try
			{
				lock (connection)
					WriteFrame(connection.stream, rmi_id, _hostId, receiver, body, encryption);
				_lastHeartBeat = DateTime.UtcNow;
				return true;
			}
			catch (Exception e)
			{
				connection.leaveReason = e.Message;
				return false;
			}
		}

		/// <summary>
		/// Writes one frame: the header, size being the body's length, then the body.
		/// </summary>
		public static void WriteFrame(Stream stream, int rmi_id, int sender, int receiver, byte[] body, EncryptionMode encryption = EncryptionMode.kNone)
		{
			var frame = new byte[HeaderSize + body.Length];
			BinaryPrimitives.WriteInt32LittleEndian(new Span<byte>(frame, 0, 4), body.Length);
			BinaryPrimitives.WriteInt32LittleEndian(new Span<byte>(frame, 4, 4), (int)encryption);
			BinaryPrimitives.WriteInt32LittleEndian(new Span<byte>(frame, 8, 4), rmi_id);
			BinaryPrimitives.WriteInt32LittleEndian(new Span<byte>(frame, 12, 4), sender);
			BinaryPrimitives.WriteInt32LittleEndian(new Span<byte>(frame, 16, 4), receiver);
			Buffer.BlockCopy(body, 0, frame, HeaderSize, body.Length);
			stream.Write(frame, 0, frame.Length);
			stream.Flush();
		}

		/// <summary>
		/// Reads one frame. Returns false when the stream ends before a new frame; a frame cut
		/// short throws EndOfStreamException.
		/// </summary>
		public static bool ReadFrame(Stream stream, out HeaderPacket header, out byte[] body)
		{
			header = new HeaderPacket();
			body = null;
			var head = new byte[HeaderSize];
			if (!ReadFully(stream, head, true))
				return false;
			header.size = BinaryPrimitives.ReadInt32LittleEndian(new Span<byte>(head, 0, 4));
			header.encryption = BinaryPrimitives.ReadInt32LittleEndian(new Span<byte>(head, 4, 4));
			header.rmi_id = BinaryPrimitives.ReadInt32LittleEndian(new Span<byte>(head, 8, 4));
			header.sender = BinaryPrimitives.ReadInt32LittleEndian(new Span<byte>(head, 12, 4));
			header.receiver = BinaryPrimitives.ReadInt32LittleEndian(new Span<byte>(head, 16, 4));
			if (header.size < 0)
				throw new InvalidDataException("Negative frame size");
			body = new byte[header.size];
			ReadFully(stream, body, false);
			return true;
		}

		static bool ReadFully(Stream stream, byte[] buffer, bool mayEnd)
		{
			int read = 0;
			while (read < buffer.Length)
			{
				int r = stream.Read(buffer, read, buffer.Length - read);
				if (r <= 0)
				{
					if (read == 0 && mayEnd)
						return false;
					throw new EndOfStreamException();
				}
				read += r;
			}
			return true;
		}
	}
}
