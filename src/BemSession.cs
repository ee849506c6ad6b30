/*
 * Connect starts a background thread that opens the TCP connection and then reads frames until the
 * stream ends or fails. It decodes each body into the class BodyType names for its code and queues
 * it. The main thread takes events one at a time with PollEvent. Requests go out on the caller's
 * thread through Send, which writes under a lock and drops the request while not connected. The
 * reader thread sets both flags false when it ends, which lets BaseScene try again. WriteFrame,
 * ReadFrame and Decode are static and take any stream, and GameServer uses them too.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using bem.proto;

/// <summary>
/// TCP client of the game server. A frame is a 4-byte big-endian length of the rest, a 4-byte
/// big-endian code and a protobuf body. A reader thread queues each received frame as a KEvent
/// for the main thread.
/// </summary>
public class BemSession
{
	public bool mConnected;
	public bool mConnecting;
	private NetworkStream mStream;
	/// <summary>
	/// Thread-safe queue: the reader thread adds to it and PollEvent on the main thread takes from
	/// it.
	/// </summary>
	private readonly ConcurrentQueue<KEvent> mEvents = new ConcurrentQueue<KEvent>();
	private readonly object mWriteLock = new object();
	private string mHost;
	private int mPort;

	/// <summary>
	/// Starts one try in the background; mConnected turns true once it is through.
	/// </summary>
	public void Connect(string host, int port)
	{
		// Set before the thread starts, so a caller that checks mConnecting right after sees the
		// attempt under way.
		mConnecting = true;
		mHost = host;
		mPort = port;
		// Each call starts a new thread and a new TcpClient; BaseScene calls it only while the
		// session is neither connected nor connecting.
		Thread thread = new Thread(Receive);
		thread.IsBackground = true;
		thread.Start();
	}

	private void Receive()
	{
		try {
			TcpClient client = new TcpClient();
			// Blocks this thread until connected or failed; a failure goes to the catch and leaves
			// both flags false.
			client.Connect(mHost, mPort);
			mStream = client.GetStream();
			mConnecting = false;
			mConnected = true;
			int code;
			byte[] body;
			// Loops until ReadFrame returns false at end of stream; an exception while decoding
			// also ends the connection through the catch.
			while (ReadFrame(mStream, out code, out body)) {
				mEvents.Enqueue(new KEvent(code, Decode(BodyType(code), body)));
			}
		} catch (Exception e) {
			Debug.Log("---- connection: " + e.Message);
		}
		// Reached on every way out, so the main thread can start a new attempt; events already
		// queued stay in the queue.
		mConnecting = false;
		mConnected = false;
	}

	public KEvent PollEvent()
	{
		KEvent kEvent;
		// Gives null when the queue is empty, which ends the drain loop in BaseScene.Update.
		return mEvents.TryDequeue(out kEvent) ? kEvent : null;
	}

	/// <summary>
	/// Must agree with the casts in OnDispatch: a code not listed here is decoded as
	/// CommonVectorValue. LOGIN_QUICK and LOGIN_SDK get their replies under LOGIN, so only LOGIN
	/// needs a case.
	/// </summary>
	private static Type BodyType(int code)
	{
		switch (code) {
		case BemMsgCodes.LOGIN: return typeof(LoginResponse);
		case BemMsgCodes.GET_INIT_INFO_RESPONSE: return typeof(InitInfoResponse);
		case BemMsgCodes.GET_QUAYINFOR:
		case BemMsgCodes.GET_LST_BLIND: return typeof(LstCommonVectorValue);
		case BemMsgCodes.JOIN_TABLE: return typeof(JoinTableResponse);
		case BemMsgCodes.GET_HELP_GAME:
		case BemMsgCodes.SERVER_MESSAGE: return typeof(CommonString);
		case BemMsgCodes.GET_TOP:
		case BemMsgCodes.GET_TOP_EVENT: return typeof(GameTopUser);
		default: return typeof(CommonVectorValue);
		}
	}

	public static object Decode(Type type, byte[] body)
	{
		return ProtoBuf.Meta.RuntimeTypeModel.Default.Deserialize(new MemoryStream(body), null, type);
	}

	public static void WriteFrame(Stream stream, int code, object body)
	{
		MemoryStream payload = new MemoryStream();
		if (body != null) {
			// A null body gives a frame with an empty payload, which is how requests without
			// arguments are sent.
			ProtoBuf.Serializer.NonGeneric.Serialize(payload, body);
		}
		// Eight header bytes plus the body. For example, a 10-byte body gives an 18-byte frame
		// whose length field is 14, which counts the code and the body but not the field itself.
		byte[] frame = new byte[8 + payload.Length];
		WriteInt(frame, 0, (int)payload.Length + 4);
		WriteInt(frame, 4, code);
		payload.ToArray().CopyTo(frame, 8);
		stream.Write(frame, 0, frame.Length);
	}

	public static bool ReadFrame(Stream stream, out int code, out byte[] body)
	{
		code = 0;
		body = null;
		byte[] header = new byte[8];
		if (!ReadFully(stream, header)) {
			return false;
		}
		code = ReadInt(header, 4);
		// The length field includes the 4-byte code, so the body is 4 bytes shorter: 14 gives 10
		// bytes, and 4 gives an empty body.
		body = new byte[ReadInt(header, 0) - 4];
		return ReadFully(stream, body);
	}

	private static bool ReadFully(Stream stream, byte[] buffer)
	{
		// Stream.Read can return fewer bytes than asked for, so it loops until the buffer is full;
		// 0 means the other side closed.
		for (int read = 0, n; read < buffer.Length; read += n) {
			n = stream.Read(buffer, read, buffer.Length - read);
			if (n <= 0) {
				return false;
			}
		}
		return true;
	}

	private static void WriteInt(byte[] buffer, int offset, int value)
	{
		for (int i = 0; i < 4; i++) {
			// Big-endian, most significant byte first: for example, 14 becomes 00 00 00 0E.
			buffer[offset + i] = (byte)(value >> (24 - 8 * i));
		}
	}

	private static int ReadInt(byte[] buffer, int offset)
	{
		// The inverse of WriteInt; the bytes are unsigned, so each shifted byte fills only its own
		// place.
		return buffer[offset] << 24 | buffer[offset + 1] << 16 | buffer[offset + 2] << 8 | buffer[offset + 3];
	}

	private void Send(int code, object body)
	{
		// A request made while disconnected is lost and not queued; nothing here resends it.
		if (!mConnected) {
			Debug.Log("---- not connected, dropped request " + code);
			return;
		}
		try {
			// The lock keeps frames from two calling threads from interleaving on the stream.
			lock (mWriteLock) {
				WriteFrame(mStream, code, body);
			}
		} catch (Exception e) {
			Debug.Log("---- send failed: " + e.Message);
			// Marks the session down, so later Sends are dropped.
			mConnected = false;
		}
	}

	/// <summary>
	/// Strings(a, b) puts a and b into lstStringValue in that order, and the server reads them by
	/// index.
	/// </summary>
	public static CommonVectorValue Strings(params string[] values)
	{
		CommonVectorValue v = new CommonVectorValue();
		v.lstStringValue.AddRange(values);
		return v;
	}

	public static CommonVectorValue Ints(params long[] values)
	{
		CommonVectorValue v = new CommonVectorValue();
		v.lstIntValue.AddRange(values);
		return v;
	}

	private static CommonString Text(string value)
	{
		CommonString s = new CommonString();
		s.value = value;
		return s;
	}

	public void RequestInitConfig()
	{
		Send(BemMsgCodes.GET_INIT_INFO, null);
	}

	/// <summary>
	/// Username at index 0, password at index 1.
	/// </summary>
	public void LoginNormal(string usn, string pwd)
	{
		Send(BemMsgCodes.LOGIN, Strings(usn, pwd));
	}

	public void LoginQuick(string deviceId)
	{
		Send(BemMsgCodes.LOGIN_QUICK, Text(deviceId));
	}

	public void LoginBySdk(string usn, string token)
	{
		Send(BemMsgCodes.LOGIN_SDK, Strings(usn, token));
	}

	public void Logout()
	{
		Send(BemMsgCodes.LOGOUT, null);
	}

	public void GetLstBlind()
	{
		Send(BemMsgCodes.GET_LST_BLIND, null);
	}

	public void GetQuayInfo()
	{
		Send(BemMsgCodes.GET_QUAYINFOR, null);
	}

	/// <summary>
	/// Sends GET_EVENT_CONTENT.
	/// </summary>
	public void GetNotifyContent()
	{
		Send(BemMsgCodes.GET_EVENT_CONTENT, null);
	}

	public void RequestHelp(string gameCode)
	{
		Send(BemMsgCodes.GET_HELP_GAME, Text(gameCode));
	}

	public void UpdateBalance()
	{
		Send(BemMsgCodes.UPDATE_BALANCE, null);
	}

	public void GetMoreConfig()
	{
		Send(BemMsgCodes.MORE_CONFIG, null);
	}

	public void GetHomeMessage()
	{
		Send(BemMsgCodes.HOME_MESSAGE, null);
	}

	public void RequestMissionStatus()
	{
		Send(BemMsgCodes.MISSION_STATUS, null);
	}

	public void RequestKmMessage()
	{
		Send(BemMsgCodes.KM_MESSAGE, null);
	}

	public void RequestResumeInfo()
	{
		Send(BemMsgCodes.RESUME_INFO, null);
	}

	public void UpdateGender(int gender, string screenName)
	{
		// Gender goes in lstIntValue[0] and the screen name in lstStringValue[0] of the same
		// message.
		CommonVectorValue v = Ints(gender);
		v.lstStringValue.Add(screenName);
		Send(BemMsgCodes.UPDATE_INFO, v);
	}

	public void RequestTopRich()
	{
		RequestTopLevel("rich");
	}

	public void RequestTopVip()
	{
		RequestTopLevel("vip");
	}

	/// <summary>
	/// One request code serves the per-game boards as well as the "rich" and "vip" boards; the text
	/// chooses the board.
	/// </summary>
	public void RequestTopLevel(string gameCode)
	{
		Send(BemMsgCodes.GET_TOP, Text(gameCode));
	}

	public void GetTopEvent(int eventId)
	{
		Send(BemMsgCodes.GET_TOP_EVENT, Ints(eventId));
	}

	public void GetMyEventInfo(int eventId)
	{
		Send(BemMsgCodes.GET_MY_EVENT_INFO, Ints(eventId));
	}

	public void MakeFriend(string username)
	{
		Send(BemMsgCodes.MAKE_FRIEND, Strings(username));
	}

	public void KickPlayer(string username)
	{
		Send(BemMsgCodes.KICK_PLAYER, Strings(username));
	}

	public void SendMessage(string toUser, string title, string content)
	{
		Send(BemMsgCodes.SEND_MESSAGE, Strings(toUser, title, content));
	}

	public void NapTheCao(string issuer, string code, string serial)
	{
		Send(BemMsgCodes.NAP_THE_CAO, Strings(issuer, code, serial));
	}
}
