/*
 * BaseScene reads this lazily created singleton before connecting. mConfigLoaded stays false, and
 * no connection is tried, until LoadDefaultServer has run.
 */
using System;

/// <summary>
/// The game server's address, from the setting BEM_SERVER ("host:port").
/// </summary>
public class ServerManager
{
	private static ServerManager instance;

	public bool mConfigLoaded;
	public string host;
	public int port;

	public static ServerManager GetInstance()
	{
		if (instance == null) {
			instance = new ServerManager();
		}
		return instance;
	}

	public void LoadDefaultServer()
	{
		string server = Environment.GetEnvironmentVariable("BEM_SERVER");
		if (server == null) {
			server = "127.0.0.1:8800";
		}
		host = server.Substring(0, server.LastIndexOf(':'));
		port = int.Parse(server.Substring(server.LastIndexOf(':') + 1));
		mConfigLoaded = true;
	}
}
