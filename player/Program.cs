// The host program: does for the game's scripts what Unity does (builds each scene in code, runs the frame loop, delivers
// taps, keys and the mouse, loads scenes), starts the stand-in services, and reads typed commands, one a line.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Printed once at start-up and again for any unknown command; inside this verbatim string each
	/// doubled quote becomes a single quote character.
	/// </summary>
	const string Help = @"commands:
  tree [path]                 the objects of the scene (or under path) with their components
  show <path>                 an object's active flag, and the texts, sprites and interactable flags of it and its children
  tap <path> <Method> [arg]   call a public method (optional int or string argument) on a component of the object
  run <seconds>               run the game for that much game time
  key <down|up|press> <Key>   a key (e.g. LeftArrow, RightArrow, UpArrow)
  mouse <down|up|click> [x y] the mouse button, optionally at a screen position
  load <scene>                load a scene (Game, Minigames, Matchy, Shooty, Stacky, Crossy, Bomby)
  quit
paths: names from the root separated by '/', with #N for the Nth of same-named siblings (e.g. Canvas/Rackets/Content/Item(Clone)#3);
  quote a path that has spaces (e.g. ""Main Camera"")";

	/// <summary>
	/// Each name here is one the load command accepts, paired with the method that builds that
	/// scene; Main calls this before the first LoadScene.
	/// </summary>
	public static void RegisterScenes()
	{
		Host.RegisterScene("Game", GameScene.Build);
		Host.RegisterScene("Minigames", MinigamesScene.Build);
		Host.RegisterScene("Matchy", MinigameScenes.BuildMatchy);
		Host.RegisterScene("Shooty", MinigameScenes.BuildShooty);
		Host.RegisterScene("Stacky", MinigameScenes.BuildStacky);
		Host.RegisterScene("Crossy", MinigameScenes.BuildCrossy);
		Host.RegisterScene("Bomby", MinigameScenes.BuildBomby);
	}

	public static void Main(string[] args)
	{
		// When unset, the variable is pointed at facebook-graph.json beside the executable, so a
		// value given in the environment always takes precedence.
		if (Environment.GetEnvironmentVariable("IG_FACEBOOK_GRAPH") == null)
			Environment.SetEnvironmentVariable("IG_FACEBOOK_GRAPH", Path.Combine(AppContext.BaseDirectory, "facebook-graph.json"));
		// DataServerStandIn is started only when no IG_DATA_SERVER is given, so setting the
		// variable skips it.
		if (Environment.GetEnvironmentVariable("IG_DATA_SERVER") == null)
			DataServerStandIn.Start();
		Host.Log = line => Console.WriteLine("log: " + line);

		RegisterScenes();
		Host.LoadScene("Game");
		// One frame runs after loading, so the Game scene has had a frame before the first command
		// is read.
		Host.Frame();
		Console.WriteLine(Help);

		string line;
		// The loop ends at end of input, or when Execute returns false, which only quit does.
		while ((line = Console.ReadLine()) != null && Execute(line))
		{
		}
	}

	public static bool Execute(string line)
	{
		// A quoted run counts as one word with its quotes stripped, so tap "Main Camera" ShowShop
		// yields the words tap, Main Camera and ShowShop. Blank lines and lines starting with #
		// are skipped without being echoed.
		string[] words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
		if (words.Length == 0 || words[0].StartsWith("#"))
			return true;
		Console.WriteLine("> " + line.Trim());
		// The scene is remembered so that any command that switches scenes, whether load or a
		// tapped method that loads one, gets an extra frame at the end.
		string scene = Host.ActiveScene;
		try
		{
			switch (words[0])
			{
			case "quit":
				return false;
			case "tree":
				if (words.Length > 1)
					Tree(Find(words[1]), "");
				else
					foreach (GameObject root in Host.Roots)
						Tree(root, "");
				break;
			case "show":
				Show(Find(words[1]), "");
				break;
			case "tap":
				// Every word after the method name is joined with single spaces into one argument,
				// so tap X M a b passes "a b".
				Tap(Find(words[1]), words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
				Host.Frame();
				break;
			case "run":
				Host.Run(float.Parse(words[1]));
				break;
			case "key":
				// An unknown key name makes Enum.Parse throw, and the catch below reports it. down
				// and up each send one event and one frame; press sends a down, a frame, an up and
				// a frame, so scripts see the key held for a frame before it is released.
				KeyCode key = Enum.Parse<KeyCode>(words[2]);
				if (words[1] != "up")
					Host.KeyDown(key);
				if (words[1] == "press")
					Host.Frame();
				if (words[1] != "down")
					Host.KeyUp(key);
				Host.Frame();
				break;
			case "mouse":
				// The position changes only when both x and y are given; otherwise the previous
				// mouse position stays.
				if (words.Length > 3)
					Host.SetMousePosition(new Vector3(float.Parse(words[2]), float.Parse(words[3]), 0));
				if (words[1] != "up")
					Host.MouseDown(0);
				if (words[1] == "click")
					Host.Frame();
				if (words[1] != "down")
					Host.MouseUp(0);
				Host.Frame();
				break;
			case "load":
				Host.LoadScene(words[1]);
				break;
			default:
				Console.WriteLine(Help);
				break;
			}
		}
		catch (Exception e)
		{
			// Reflection wraps an exception thrown by the invoked method in
			// TargetInvocationException, so the inner message is shown instead. A missing word
			// surfaces here as an index error.
			Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
		}
		if (Host.ActiveScene != scene)
			Host.Frame();
		return true;
	}

	/// <summary>
	/// Each segment is matched against the previous match's direct children, starting from the
	/// scene roots. #N is 1-based, so Content/Item(Clone)#3 picks the third child named
	/// Item(Clone). The first segment that matches nothing throws.
	/// </summary>
	public static GameObject Find(string path)
	{
		GameObject found = null;
		foreach (string part in path.Split('/'))
		{
			string[] name = part.Split('#');
			int nth = name.Length > 1 ? int.Parse(name[1]) : 1;
			var candidates = found == null ? Host.Roots.AsEnumerable() : found.transform.Cast<Transform>().Select(t => t.gameObject);
			found = candidates.Where(o => o.name == name[0]).Skip(nth - 1).FirstOrDefault();
			if (found == null)
				throw new ArgumentException("no object " + path);
		}
		return found;
	}

	/// <summary>
	/// Adds the #N suffix only when siblings share a name, using the same 1-based count Find
	/// parses, so a printed label can be pasted into a path.
	/// </summary>
	static string Label(Transform parent, GameObject obj)
	{
		var siblings = parent == null ? Host.Roots.AsEnumerable() : parent.Cast<Transform>().Select(t => t.gameObject);
		var same = siblings.Where(o => o.name == obj.name).ToList();
		return same.Count > 1 ? obj.name + "#" + (same.IndexOf(obj) + 1) : obj.name;
	}

	static void Tree(GameObject obj, string indent)
	{
		// Transform is left out because every object has one.
		string components = string.Join(", ", obj.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name));
		Console.WriteLine(indent + Label(obj.transform.parent, obj) + (components.Length > 0 ? " [" + components + "]" : "") + (obj.activeSelf ? "" : " (inactive)"));
		foreach (Transform child in obj.transform)
			Tree(child.gameObject, indent + "  ");
	}

	static void Show(GameObject obj, string indent)
	{
		string values = obj.activeSelf ? "" : " (inactive)";
		foreach (Component c in obj.GetComponents<Component>())
		{
			if (c is TextMeshProUGUI tmp) values += " text=\"" + tmp.text + "\"";
			if (c is Text text) values += " text=\"" + text.text + "\"";
			if (c is Image image && image.sprite != null) values += " sprite=" + image.sprite.name;
			if (c is Button button) values += " interactable=" + button.interactable;
		}
		Console.WriteLine(indent + Label(obj.transform.parent, obj) + values);
		foreach (Transform child in obj.transform)
			Show(child.gameObject, indent + "  ");
	}

	/// <summary>
	/// A Button that is not interactable blocks the call, as it would block a real tap. Otherwise
	/// the components are searched in order, and the first public method with that name and with
	/// zero parameters (no argument) or one (an argument) is invoked.
	/// </summary>
	static void Tap(GameObject obj, string method, string arg)
	{
		Button button = obj.GetComponent<Button>();
		if (button != null && !button.interactable)
		{
			Console.WriteLine(obj.name + " is not interactable");
			return;
		}
		foreach (MonoBehaviour behaviour in obj.GetComponents<MonoBehaviour>())
		{
			MethodInfo info = behaviour.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1));
			if (info == null)
				continue;
			object[] parameters = arg == null ? null : new object[] { Convert(arg, info.GetParameters()[0].ParameterType) };
			info.Invoke(behaviour, parameters);
			return;
		}
		throw new ArgumentException("no public method " + method + " on " + obj.name);
	}

	static object Convert(string arg, Type type)
	{
		// An enum is parsed by member name; anything else goes through ChangeType, so "3" becomes
		// an int for a method such as BuyPowerup(int).
		return type.IsEnum ? Enum.Parse(type, arg) : System.Convert.ChangeType(arg, type);
	}
}
