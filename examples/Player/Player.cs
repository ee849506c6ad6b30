// The host: starts the stand-in engine on a scene, reads commands from standard input, and after
// each one runs frames for about half a second and prints the screen.
using System;
using System.Globalization;
using UnityEngine;

public static class Player
{
	public static void Main(string[] args)
	{
		Engine.LoadScene(args.Length > 0 ? args[0] : "SceneLogin");
		Engine.RunFor(0.5f);
		Console.Write(Engine.Screen());
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			try
			{
				Run(line);
			}
			catch (ArgumentException e)
			{
				Console.WriteLine(e.Message);
			}
			Console.Write(Engine.Screen());
		}
	}

	/// One command: click PATH, type PATH TEXT, back, wait SECONDS, send PATH METHOD TEXT,
	/// load SCENE, drag PATH DX; then half a second of frames.
	public static void Run(string line)
	{
		string[] words = line.Trim().Split(' ');
		string rest = line.Trim().Substring(words[0].Length).Trim();
		float wait = 0.5f;
		switch (words[0])
		{
			case "click": Engine.Click(rest); break;
			case "back": Engine.Back(); break;
			case "wait": wait = float.Parse(rest, CultureInfo.InvariantCulture); break;
			case "load": Engine.LoadScene(rest); break;
			case "type":
			case "send":
			case "drag":
				// The path may hold spaces; the words after it are known by their count.
				int tail = words[0] == "send" ? 2 : 1;
				string[] parts = rest.Split(' ');
				string path = null;
				for (int n = 1; n <= parts.Length - tail && path == null; n++)
				{
					string candidate = string.Join(" ", parts, 0, n);
					if (Engine.FindOrNull(candidate) != null) path = candidate;
				}
				if (path == null) throw new ArgumentException("No active object at the start of: " + rest);
				string after = rest.Substring(path.Length).Trim();
				if (words[0] == "type") Engine.Type(path, after);
				else if (words[0] == "drag") Engine.Drag(path, float.Parse(after, CultureInfo.InvariantCulture));
				else Engine.Send(path, after.Split(' ')[0], after.Substring(after.Split(' ')[0].Length).Trim());
				break;
			default: throw new ArgumentException("Unknown command: " + words[0]);
		}
		Engine.RunFor(wait);
	}
}
