using System.Collections.Generic;

/// <summary>
/// What one scene hands on to the next.
/// </summary>
public class StaticData
{
	public static NewsInfo selectedNews;
	public static List<long> lstblind;
	public static List<long> lstblindvip;
	// Set by the event list scene; the default names the current event.
	public static int eventId = 1;
	public static string eventTime = string.Empty;
}
