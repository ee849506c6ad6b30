/// <summary>
/// Message codes of the wire protocol. A reply carries its request's code unless noted.
/// </summary>
public class BemMsgCodes
{
	public const int CONFIRM_BOX_ERROR_CONNECTION = 1;	// confirm box id

	public const int UPDATE_INFO = 30;
	public const int MISSION_STATUS = 31;
	public const int UPDATE_BALANCE = 32;
	public const int LOGIN = 1000;
	public const int LOGIN_QUICK = 1001;			// reply: LOGIN
	public const int LOGIN_SDK = 1002;				// reply: LOGIN
	public const int LOGOUT = 1003;
	public const int GET_INIT_INFO = 1010;			// reply: GET_INIT_INFO_RESPONSE
	public const int GET_INIT_INFO_RESPONSE = 1011;
	public const int GET_NOTIFY_CONTENT = 1012;
	public const int GET_EVENT_CONTENT = 1013;
	public const int GET_HELP_GAME = 1014;
	public const int GET_LST_BLIND = 1015;
	public const int GET_QUAYINFOR = 1016;
	public const int SERVER_MESSAGE = 1020;
	public const int JOIN_TABLE = 1030;
	public const int MAKE_FRIEND = 1040;
	public const int KICK_PLAYER = 1041;
	public const int SEND_MESSAGE = 1042;
	public const int NAP_THE_CAO = 1043;
	public const int KM_MESSAGE = 1044;
	public const int RESUME_INFO = 1045;
	public const int GET_TOP = 1321;
	public const int GET_TOP_EVENT = 3522;
	public const int GET_MY_EVENT_INFO = 3523;
	public const int HOME_MESSAGE = 3550;
	public const int MORE_CONFIG = 20006;
	public const int TRANSFER_NOTIFY = 23804;
}
