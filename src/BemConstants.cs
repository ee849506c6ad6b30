/// <summary>
/// Client-wide constants; the three login types are the values PlayerInfo.mLastLoginType holds.
/// </summary>
public class BemConstants
{
	public const string CLIENT_VERSION = "1.3.2";
	public const string CP_CODE = "1000";
	public const string URL_FB_ERROR = "https://www.facebook.com/help";

	public const int LOCAL_LOGIN_TYPE_NORMAL = 0;
	public const int LOCAL_LOGIN_TYPE_QUICK = 1;
	public const int LOCAL_LOGIN_TYPE_FB = 2;
}
