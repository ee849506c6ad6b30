// Stand-in for the game server: a plain server on 127.0.0.1 that keeps accounts and content in
// data.json and answers each request of the game's protocol from them and from the request.
// Scratch cards are billing: it answers that a card is not accepted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using bem.proto;

public class Account
{
	public string password = "";
	public string device = "";
	public Dictionary<string, int> games = new Dictionary<string, int>();
	public Dictionary<string, long> scores = new Dictionary<string, long>();
	public List<string> inbox = new List<string>();
	public User user = new User();
}

public class ServerData
{
	public List<Account> accounts = new List<Account>();
	public InitInfoResponse init = new InitInfoResponse();
	public LoginResponse login = new LoginResponse();
	public LstCommonVectorValue blinds = new LstCommonVectorValue();
	public LstCommonVectorValue wheel = new LstCommonVectorValue();
	public List<string> notices = new List<string>();
	public List<string> events = new List<string>();
	public List<string> missions = new List<string>();
	public CommonVectorValue homeMessages = new CommonVectorValue();
	public CommonVectorValue moreConfig = new CommonVectorValue();
	public Dictionary<string, string> help = new Dictionary<string, string>();
}

public class GameServer
{
	public ServerData data;
	private readonly string mDir;
	private TcpListener mListener;
	private readonly List<TcpClient> mClients = new List<TcpClient>();
	private readonly Dictionary<TcpClient, Account> mLoggedIn = new Dictionary<TcpClient, Account>();
	// The client's VIP tiers from low to high (BemUtil.GetNextVipLevel).
	private static readonly int[] VipTiers = { 0, 3, 2, 1, 4, 5, 6 };

	public GameServer(string dataFile)
	{
		mDir = Path.GetDirectoryName(Path.GetFullPath(dataFile));
		data = JsonSerializer.Deserialize<ServerData>(File.ReadAllText(dataFile), new JsonSerializerOptions { IncludeFields = true });
	}

	public static void Main(string[] args)
	{
		ServerManager.GetInstance().LoadDefaultServer();
		GameServer gs = new GameServer(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "data.json"));
		Console.WriteLine("Game server stand-in on 127.0.0.1:" + gs.Start(ServerManager.GetInstance().port));
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Listens on 127.0.0.1 (port 0: a free one) and returns the port.</summary>
	public int Start(int port)
	{
		mListener = new TcpListener(IPAddress.Loopback, port);
		mListener.Start();
		new Thread(() => {
			try {
				while (true) {
					TcpClient client = mListener.AcceptTcpClient();
					lock (mClients) mClients.Add(client);
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			} catch (SocketException) { }
		}) { IsBackground = true }.Start();
		return ((IPEndPoint)mListener.LocalEndpoint).Port;
	}

	public void Stop()
	{
		mListener.Stop();
		lock (mClients) mClients.ForEach(c => c.Close());
	}

	private void Serve(TcpClient client)
	{
		NetworkStream stream = client.GetStream();
		try {
			int code;
			byte[] body;
			while (BemSession.ReadFrame(stream, out code, out body)) {
				lock (data) Handle(client, stream, code, body);
			}
		} catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
		lock (data) mLoggedIn.Remove(client);
	}

	private void Handle(TcpClient client, Stream stream, int code, byte[] body)
	{
		bool textBody = code == BemMsgCodes.LOGIN_QUICK || code == BemMsgCodes.GET_HELP_GAME || code == BemMsgCodes.GET_TOP;
		CommonVectorValue request = textBody ? null : (CommonVectorValue)BemSession.Decode(typeof(CommonVectorValue), body);
		string text = textBody ? ((CommonString)BemSession.Decode(typeof(CommonString), body)).value : null;
		Account account;
		mLoggedIn.TryGetValue(client, out account);
		if (account == null && (code == BemMsgCodes.UPDATE_BALANCE || code == BemMsgCodes.UPDATE_INFO || code == BemMsgCodes.GET_MY_EVENT_INFO || code == BemMsgCodes.SEND_MESSAGE)) {
			return;
		}
		switch (code) {
		case BemMsgCodes.GET_INIT_INFO:
			BemSession.WriteFrame(stream, BemMsgCodes.GET_INIT_INFO_RESPONSE, data.init);
			break;
		case BemMsgCodes.LOGIN:
			account = data.accounts.FirstOrDefault(a => a.user.username == request.lstStringValue[0]);
			if (account == null || account.password != request.lstStringValue[1]) {
				Message(stream, "Sai tên đăng nhập hoặc mật khẩu");
				return;
			}
			Login(client, stream, account);
			break;
		case BemMsgCodes.LOGIN_QUICK:
			account = data.accounts.FirstOrDefault(a => a.device == text);
			if (account == null) {
				account = NewAccount("guest" + (data.accounts.Count + 1), Guid.NewGuid().ToString("N").Substring(0, 8));
				account.device = text;
			}
			Login(client, stream, account);
			break;
		case BemMsgCodes.LOGIN_SDK:
			// The sign-in stand-in accepts the token; a new user gets an account.
			string sdkUser = request.lstStringValue[0];
			Login(client, stream, data.accounts.FirstOrDefault(a => a.user.username == sdkUser) ?? NewAccount(sdkUser, request.lstStringValue[1]));
			break;
		case BemMsgCodes.LOGOUT:
			mLoggedIn.Remove(client);
			break;
		case BemMsgCodes.GET_LST_BLIND:
			BemSession.WriteFrame(stream, code, data.blinds);
			break;
		case BemMsgCodes.GET_QUAYINFOR:
			BemSession.WriteFrame(stream, code, data.wheel);
			break;
		case BemMsgCodes.GET_EVENT_CONTENT:
			BemSession.WriteFrame(stream, code, BemSession.Strings(data.events.ToArray()));
			break;
		case BemMsgCodes.GET_HELP_GAME:
			string help;
			data.help.TryGetValue(text, out help);
			BemSession.WriteFrame(stream, code, new CommonString { value = help ?? string.Empty });
			break;
		case BemMsgCodes.UPDATE_BALANCE:
			BemSession.WriteFrame(stream, code, BemSession.Ints(account.user.balance, account.user.balancevip));
			break;
		case BemMsgCodes.MORE_CONFIG:
			// Indices 2 and 3 count the missions [name, description, reward] and events [title, content].
			data.moreConfig.lstIntValue[2] = data.missions.Count / 3;
			data.moreConfig.lstIntValue[3] = data.events.Count / 2;
			BemSession.WriteFrame(stream, code, data.moreConfig);
			break;
		case BemMsgCodes.HOME_MESSAGE:
			BemSession.WriteFrame(stream, code, data.homeMessages);
			break;
		case BemMsgCodes.MISSION_STATUS:
			BemSession.WriteFrame(stream, code, BemSession.Strings(data.missions.ToArray()));
			break;
		case BemMsgCodes.UPDATE_INFO:
			account.user.gender = (int)request.lstIntValue[0];
			account.user.screenName = request.lstStringValue[0];
			BemSession.WriteFrame(stream, code, null);
			break;
		case BemMsgCodes.GET_TOP:
			IEnumerable<Account> top = text == "rich" ? data.accounts.OrderByDescending(a => a.user.balance)
				: text == "vip" ? data.accounts.Where(a => a.user.god > 0).OrderByDescending(a => Array.IndexOf(VipTiers, a.user.god))
				: data.accounts.Where(a => a.games.ContainsKey(text)).OrderByDescending(a => a.games[text]);
			GameTopUser board = TopUsers(text, top, null);
			if (text != "rich" && text != "vip") {
				board.lstUser.ForEach(u => u.level = data.accounts.First(a => a.user.username == u.username).games[text]);
			}
			BemSession.WriteFrame(stream, code, board);
			break;
		case BemMsgCodes.GET_TOP_EVENT:
			string eventId = request.lstIntValue[0] + string.Empty;
			BemSession.WriteFrame(stream, code, TopUsers(eventId, data.accounts.Where(a => a.scores.ContainsKey(eventId)).OrderByDescending(a => a.scores[eventId]), eventId));
			break;
		case BemMsgCodes.GET_MY_EVENT_INFO:
			long score;
			account.scores.TryGetValue(request.lstIntValue[0] + string.Empty, out score);
			BemSession.WriteFrame(stream, code, BemSession.Ints(score));
			break;
		case BemMsgCodes.MAKE_FRIEND:
			Message(stream, "Đã gửi lời mời kết bạn tới " + request.lstStringValue[0]);
			break;
		case BemMsgCodes.KICK_PLAYER:
			Message(stream, "Đã mời " + request.lstStringValue[0] + " ra khỏi bàn");
			break;
		case BemMsgCodes.SEND_MESSAGE:
			Account to = data.accounts.FirstOrDefault(a => a.user.username == request.lstStringValue[0]);
			if (to == null) {
				Message(stream, "Không tìm thấy người chơi " + request.lstStringValue[0]);
				return;
			}
			to.inbox.Add(account.user.username + ": " + request.lstStringValue[1] + " - " + request.lstStringValue[2]);
			Message(stream, "Đã gửi tin nhắn tới " + to.user.username);
			break;
		case BemMsgCodes.NAP_THE_CAO:
			Message(stream, "Thẻ không hợp lệ hoặc đã được sử dụng");
			break;
		}
	}

	private Account NewAccount(string username, string password)
	{
		Account account = new Account { password = password };
		account.user.username = username;
		account.user.balance = 10000;
		account.user.experience = "0";
		data.accounts.Add(account);
		return account;
	}

	private void Message(Stream stream, string message)
	{
		BemSession.WriteFrame(stream, BemMsgCodes.SERVER_MESSAGE, new CommonString { value = message });
	}

	private void Login(TcpClient client, Stream stream, Account account)
	{
		mLoggedIn[client] = account;
		LoginResponse response = data.login;
		response.user = ToUser(account, null);
		response.user.userStatus = account.password;
		BemSession.WriteFrame(stream, BemMsgCodes.LOGIN, response);
		BemSession.WriteFrame(stream, BemMsgCodes.GET_NOTIFY_CONTENT, BemSession.Strings(data.notices.ToArray()));
	}

	/// <summary>The account as the game sees it: avatar as a file:// URL beside the data, online state.</summary>
	private User ToUser(Account account, string eventId)
	{
		User u = BemSession.Decode(typeof(User), Serialize(account.user)) as User;
		if (u.imgAvatar != string.Empty) {
			u.imgAvatar = new Uri(Path.Combine(mDir, u.imgAvatar)).AbsoluteUri;
		}
		u.online = mLoggedIn.ContainsValue(account) ? 1 : 0;
		if (eventId != null) {
			u.score = account.scores[eventId];
		}
		return u;
	}

	private static byte[] Serialize(object message)
	{
		MemoryStream ms = new MemoryStream();
		ProtoBuf.Serializer.NonGeneric.Serialize(ms, message);
		return ms.ToArray();
	}

	private GameTopUser TopUsers(string gameName, IEnumerable<Account> accounts, string eventId)
	{
		GameTopUser top = new GameTopUser { gameName = gameName };
		top.lstUser.AddRange(accounts.Select(a => ToUser(a, eventId)));
		return top;
	}
}
