/// <summary>
/// Plain data classes with public fields and constructors that only copy their arguments.
/// </summary>
public class ServerMessage
{
	public string title;
	public string content;

	public ServerMessage(string title, string content)
	{
		this.title = title;
		this.content = content;
	}
}

public class NewsInfo
{
	public string title;
	public string content;
	/// <summary>
	/// Cleared by CellNews.Read, which writes through to the same object that other holders see.
	/// </summary>
	public bool isRead;
	public bool isEvent;

	public NewsInfo(string title, string content, bool isRead, bool isEvent)
	{
		this.title = title;
		this.content = content;
		this.isRead = isRead;
		this.isEvent = isEvent;
	}
}

public class ActionItem
{
	public int actionId;
	public string actionName;
	/// <summary>
	/// Untyped extra data; the constructor leaves it null.
	/// </summary>
	public object mTag;

	public ActionItem(int actionId, string actionName)
	{
		this.actionId = actionId;
		this.actionName = actionName;
	}
}

public class GameInfo
{
	public string code;
	public string spritename;
	public int id;

	public GameInfo(string code, string spritename, int id)
	{
		this.code = code;
		this.spritename = spritename;
		this.id = id;
	}
}

/// <summary>
/// A player seated at a table.
/// </summary>
public class BasePlayer
{
	/// <summary>
	/// Strings start empty so labels can show them without a null check.
	/// </summary>
	public string username = string.Empty;
	public string screenName = string.Empty;
	public long balance;
	public long balanceChip;
	public int vipLevel;
	public int gender;
}
