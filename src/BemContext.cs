/*
 * Lazily created singletons hold the state that outlives a scene. PlayerInfo groups the signed-in
 * player's data and QuayInfo a set of value lists. The instance is created on the first
 * GetInstance call, without locking, and is never replaced. Data stored here therefore lasts until
 * the process ends. BaseScene fills the init fields from GET_INIT_INFO_RESPONSE and adds to
 * totalTransfer.
 */
using System.Collections.Generic;
using UnityEngine;
using bem.proto;

/// <summary>
/// What the game keeps between scenes: the session, the player and the server's settings.
/// </summary>
public class BemContext
{
	private static BemContext instance;

	/// <summary>
	/// One session for the whole game, so a scene change keeps the connection and its queued
	/// events.
	/// </summary>
	public BemSession session = new BemSession();
	public PlayerInfo mInfo = new PlayerInfo();
	public QuayInfo mQuayInfo = new QuayInfo();
	/// <summary>
	/// Set by BaseScene.Start to the scene that started most recently.
	/// </summary>
	public BaseScene mCurrentScence;
	public Texture2D mAvatar;

	public bool isLoadedConfig;
	public SmsSyntax mSyntaxRecoverPwd;
	public List<string> lstDisableGame = new List<string>();
	public string phone = string.Empty;
	public int mTopUpType;
	public int bitOn;
	public List<long> lstCardLegend = new List<long>();
	public List<long> lstSmsLegend = new List<long>();

	public bool isKoinOnSale;
	public int paymentSetting;
	public List<SmsSyntax> lstSmsSyntax = new List<SmsSyntax>();
	public List<ServerMessage> lstServerMsg = new List<ServerMessage>();
	public bool isShowNews;

	public List<long> lstMoreConfig = new List<long>();
	public List<string> lstHomeMsg = new List<string>();
	/// <summary>
	/// Grows with every TRANSFER_NOTIFY that BaseScene.OnDispatch handles.
	/// </summary>
	public long totalTransfer;
	public long receiveTranferRate;
	public string mDomain = string.Empty;
	public string mFacebook = string.Empty;
	public bool isGiftCodeOn;
	public bool isChipClose;
	public bool IsMissionSeen;
	public bool IsEventSeen;

	public static BemContext GetInstance()
	{
		if (instance == null) {
			instance = new BemContext();
		}
		return instance;
	}
}

/// <summary>
/// The player's local data; strings start empty rather than null.
/// </summary>
public class PlayerInfo
{
	public string deviceId = string.Empty;
	public string username = string.Empty;
	public string password = string.Empty;
	/// <summary>
	/// Cleared by BaseScene.LogoutSdk.
	/// </summary>
	public string accessToken = string.Empty;
	/// <summary>
	/// Holds one of the BemConstants LOCAL_LOGIN_TYPE values; BaseScene's Facebook login sets it to
	/// the FB value.
	/// </summary>
	public int mLastLoginType;
	public string screenname = string.Empty;
	public string tmpScreename = string.Empty;
	public int gender;
	public int tmpGender;
	public string imageAvatarName = string.Empty;
	public string userSessionId = string.Empty;
	public long balance;
	public long balanceVip;
	public int vipLevel;
	public int level;
	public string experience = string.Empty;
	public string currentGameCode = string.Empty;

	/// <summary>
	/// Returns the normal balance only, not balanceVip.
	/// </summary>
	public long GetBalance()
	{
		return balance;
	}
}

public class QuayInfo
{
	public List<long> lstValueInside = new List<long>();
	public List<long> lstValueOutside = new List<long>();
	public List<long> lstValueByDateLogin = new List<long>();
	public List<long> lstValueByFriendList = new List<long>();
	public long mQuayTotal;
}
