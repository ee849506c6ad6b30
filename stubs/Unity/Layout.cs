// Stand-in for Unity's scenes and prefabs: a text layout (Resources/NAME.txt beside the program)
// lists the objects, one a line, indented two spaces a level, each with its components and their
// members: "Name: Component(member=value, ...) Component"; a leading '-' starts it inactive.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal class Layout
	{
		private class Node
		{
			public string name;
			public bool active = true;
			public List<KeyValuePair<string, List<string[]>>> components = new List<KeyValuePair<string, List<string[]>>>();
			public List<Node> children = new List<Node>();
		}

		private Node root;
		private static Dictionary<string, Type> types = new Dictionary<string, Type>();

		private static string PathOf(string name) { return Path.Combine(AppContext.BaseDirectory, "Resources", name + ".txt"); }
		public static bool Exists(string name) { return File.Exists(PathOf(name)); }

		/// The prefab: a template object outside the scene whose instances are built from the layout.
		public static GameObject Template(string name)
		{
			if (!Exists(name))
			{
				Debug.LogError("Resource '" + name + "' is not in the build");
				return null;
			}
			return new GameObject(name) { template = Parse(File.ReadAllLines(PathOf(name))) };
		}

		private static Layout Parse(string[] lines)
		{
			List<Node> stack = new List<Node>();
			Layout layout = new Layout();
			foreach (string raw in lines)
			{
				if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
				int depth = (raw.Length - raw.TrimStart().Length) / 2;
				string line = raw.Trim();
				Node node = new Node();
				if (line.StartsWith("-")) { node.active = false; line = line.Substring(1); }
				int colon = line.IndexOf(':');
				node.name = (colon < 0 ? line : line.Substring(0, colon)).Trim();
				string rest = colon < 0 ? string.Empty : line.Substring(colon + 1);
				for (int i = 0; i < rest.Length;)
				{
					if (rest[i] == ' ') { i++; continue; }
					int start = i;
					while (i < rest.Length && rest[i] != ' ' && rest[i] != '(') i++;
					string type = rest.Substring(start, i - start);
					List<string[]> args = new List<string[]>();
					if (i < rest.Length && rest[i] == '(')
					{
						int close = rest.IndexOf(')', i);
						foreach (string arg in rest.Substring(i + 1, close - i - 1).Split(','))
						{
							int eq = arg.IndexOf('=');
							if (eq > 0) args.Add(new[] { arg.Substring(0, eq).Trim(), arg.Substring(eq + 1).Trim().Replace("\\n", "\n") });
						}
						i = close + 1;
					}
					node.components.Add(new KeyValuePair<string, List<string[]>>(type, args));
				}
				if (depth == 0) layout.root = node;
				else stack[depth - 1].children.Add(node);
				if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
				stack.Add(node);
			}
			return layout;
		}

		/// Builds a fresh tree from the prefab's layout under parent, named as Unity names clones.
		public static GameObject Instantiate(GameObject prefab, Transform parent, bool clone = true)
		{
			List<KeyValuePair<Component, string[]>> bindings = new List<KeyValuePair<Component, string[]>>();
			// The clone is rebuilt from the parsed text rather than copied from the prefab object,
			// so changes made to the template GameObject at run time never reach its clones,
			// unlike Unity's Instantiate.
			GameObject go = Build(prefab.template.root, parent, bindings);
			if (clone) go.name = prefab.name + "(Clone)";
			foreach (KeyValuePair<Component, string[]> b in bindings) Bind(go, b.Key, b.Value[0], b.Value[1]);
			return go;
		}

		private static GameObject Build(Node node, Transform parent, List<KeyValuePair<Component, string[]>> bindings)
		{
			GameObject go = new GameObject(node.name);
			go.SetActive(node.active);
			go.transform.parent = parent;
			foreach (KeyValuePair<string, List<string[]>> c in node.components)
			{
				Component comp = go.AddComponent(FindType(c.Key));
				foreach (string[] arg in c.Value) bindings.Add(new KeyValuePair<Component, string[]>(comp, arg));
			}
			foreach (Node child in node.children) Build(child, go.transform, bindings);
			return go;
		}

		private static void Bind(GameObject root, Component c, string member, string value)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			FieldInfo field = c.GetType().GetField(member, flags);
			PropertyInfo prop = field == null ? c.GetType().GetProperty(member, flags) : null;
			if (field == null && prop == null) throw new ArgumentException(c.GetType().Name + " has no member " + member);
			Type type = field != null ? field.FieldType : prop.PropertyType;
			object v;
			if (type == typeof(List<EventDelegate>))
			{
				((List<EventDelegate>)(field != null ? field.GetValue(c) : prop.GetValue(c))).Add(new EventDelegate(c.gameObject, value));
				return;
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				Transform t = value == "." ? root.transform : root.transform.Find(value);
				if (t == null) throw new ArgumentException("No object " + value + " under " + root.name);
				v = type == typeof(GameObject) ? (object)t.gameObject : t.gameObject.GetComponent(type);
			}
			else v = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			if (field != null) field.SetValue(c, v); else prop.SetValue(c, v);
		}

		private static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type found)) return found;
			for (int pass = 0; pass < 2 && found == null; pass++)
			{
				if (pass == 1)
					foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
						try { Assembly.LoadFrom(dll); } catch (Exception) { }
				foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					found = asm.GetType(name) ?? asm.GetType("UnityEngine." + name);
					if (found != null && typeof(Component).IsAssignableFrom(found)) break;
					found = null;
				}
			}
			if (found == null) throw new ArgumentException("No component type " + name);
			return types[name] = found;
		}
	}
}
