using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests share the engine and BemContext, so they run one at a time, each on fresh settings,
/// a fresh context and (where it starts one) its own server.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json"));
		PlayerPrefs.Reload();
		foreach (Type t in new[] { typeof(BemContext), typeof(ServerManager) })
			t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Engine.Printed.Clear();
		Engine.Errors.Clear();
	}

	protected GameServer server;

	/// The server stand-in on a free port, on the data shipped beside it; BEM_SERVER points at it.
	protected GameServer StartServer()
	{
		server = new GameServer(Path.Combine(AppContext.BaseDirectory, "data.json"));
		Environment.SetEnvironmentVariable("BEM_SERVER", "127.0.0.1:" + server.Start(0));
		return server;
	}

	/// The login screen, then a normal login; frames run until the lobby is loaded and has its config
	/// (at most 3 s, for a login that stays on SceneLogin).
	protected static void Login(string username, string password)
	{
		Run("load SceneLogin", "type TextFieldUsername " + username, "type TextFieldPassword " + password, "click ButtonLogin");
		for (int i = 0; i < 300 && (Application.loadedLevelName != "SceneGames" || BemContext.GetInstance().lstMoreConfig.Count == 0); i++)
			Engine.RunFor(0.01f);
	}

	/// A prefab opened under UI Root, as the rest of the game opens its dialogs.
	protected static T Open<T>(string prefab) where T : class
	{
		return NGUITools.AddChild(Engine.Find("UI Root"), (GameObject)Resources.Load(prefab, typeof(UnityEngine.Object))).GetComponent<T>();
	}

	/// Player commands, each followed by half a second of frames.
	protected static void Run(params string[] commands)
	{
		foreach (string command in commands) Player.Run(command);
	}

	protected static string Screen { get { return Engine.Screen(); } }

	public virtual void Dispose()
	{
		Engine.LoadScene("SceneLogin");
		if (server != null) server.Stop();
		Assert.Empty(Engine.Errors);
	}
}
