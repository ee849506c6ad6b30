/*
 * protobuf-net serializes these message classes by the tag numbers in ProtoMember. BemSession
 * picks the class for a received body by its message code, and request bodies are built from the
 * same classes. Compatibility with the server rests on the tag numbers, not on field names or
 * order. A reader skips tags it does not know, while a changed number makes that field decode into
 * the wrong member or not at all. CommonVectorValue is generic: its lists of numbers and strings
 * mean whatever the message code gives them.
 */
using System.Collections.Generic;
using ProtoBuf;

// The bem.proto messages (protobuf-net): string members start "" and lists empty, as generated code does.
namespace bem.proto
{
	[ProtoContract]
	public class User
	{
		[ProtoMember(1)] public string username = "";
		[ProtoMember(2)] public string screenName = "";
		[ProtoMember(3)] public string name = "";
		[ProtoMember(4)] public long balance;
		[ProtoMember(5)] public long balancevip;
		[ProtoMember(6)] public int gender;
		[ProtoMember(7)] public string imgAvatar = "";
		[ProtoMember(8)] public string session = "";
		/// <summary>
		/// CellTopVip turns this into the VIP title it shows.
		/// </summary>
		[ProtoMember(9)] public int god;
		[ProtoMember(10)] public int level;
		[ProtoMember(11)] public string experience = "";
		[ProtoMember(12)] public string userStatus = "";
		[ProtoMember(13)] public string gameName = "";
		[ProtoMember(14)] public int online;
		/// <summary>
		/// Shown by CellPlayerTopEvent as the row's points.
		/// </summary>
		[ProtoMember(15)] public long score;
	}

	[ProtoContract]
	public class SmsSyntax
	{
		[ProtoMember(1)] public string serviceCode = "";
		[ProtoMember(2)] public int serviceNumber;
		[ProtoMember(3)] public long tag;
	}

	[ProtoContract]
	public class Version
	{
		[ProtoMember(1)] public string versionRcmUpdate = "";
		[ProtoMember(2)] public string versionForceUpdate = "";
		[ProtoMember(3)] public string msgRcmUpdate = "";
		[ProtoMember(4)] public string msgForceUpdate = "";
		[ProtoMember(5)] public string wap = "";
	}

	[ProtoContract]
	public class LoginResponse
	{
		/// <summary>
		/// A message member stays null when the reply leaves it out, unlike the lists, which start
		/// empty.
		/// </summary>
		[ProtoMember(1)] public User user;
		[ProtoMember(2)] public bool hasKM;
		[ProtoMember(3)] public int payment;
		[ProtoMember(4)] public List<SmsSyntax> smsNap = new List<SmsSyntax>();
		[ProtoMember(5)] public Version version;
	}

	[ProtoContract]
	public class InitInfoResponse
	{
		[ProtoMember(1)] public SmsSyntax smsRecoverPwd;
		[ProtoMember(2)] public List<string> lstDisableGame = new List<string>();
		[ProtoMember(3)] public string phone = "";
		/// <summary>
		/// One string, which BaseScene saves as it is through CommonPreference.SaveSupportPhones.
		/// </summary>
		[ProtoMember(4)] public string supportPhones = "";
		[ProtoMember(5)] public int topUpType;
		[ProtoMember(6)] public int bitOn;
		[ProtoMember(7)] public List<long> lstCardLegend = new List<long>();
		[ProtoMember(8)] public List<long> lstSmsLegend = new List<long>();
	}

	[ProtoContract]
	public class CommonString
	{
		[ProtoMember(1)] public string value = "";
	}

	[ProtoContract]
	public class CommonVectorValue
	{
		/// <summary>
		/// BemSession decodes any code not named in BodyType into this class, and most requests
		/// pass their arguments in it.
		/// </summary>
		[ProtoMember(1)] public List<long> lstIntValue = new List<long>();
		[ProtoMember(2)] public List<string> lstStringValue = new List<string>();
	}

	[ProtoContract]
	public class LstCommonVectorValue
	{
		/// <summary>
		/// BaseScene reads GET_LST_BLIND as at least two vectors: normal blinds first, then VIP
		/// blinds.
		/// </summary>
		[ProtoMember(1)] public List<CommonVectorValue> lstCommonVector = new List<CommonVectorValue>();
	}

	[ProtoContract]
	public class GameTopUser
	{
		[ProtoMember(1)] public string gameName = "";
		[ProtoMember(2)] public List<User> lstUser = new List<User>();
	}

	[ProtoContract]
	public class JoinTableResponse
	{
		[ProtoMember(1)] public string turn = "";
	}
}
