using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Runs the game on the engine stand-in: the saved data in ./data (or the folder given), http through
/// the proxy in the environment variable PROMO_PROXY, else the promo server's http://127.0.0.1:8765,
/// the first scene, frames until the lobby is open, then one typed line at a time from the input:
///   send &lt;object path&gt; &lt;message&gt; [argument]   SendMessage, as NGUI delivers a click: OnClick and OnPress
///                                                not to an object whose collider is off, another message
///                                                not when its argument is such a button, nothing to an
///                                                object outside the last opened window; but a release
///                                                (OnPress false) always to the object that took the press
///   key escape                                   releases the Escape key
///   wait &lt;seconds&gt;                              runs that many seconds of frames
/// After each line it prints the game's state; it quits at the end of the input or when the game quits.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.DataFolder = Path.GetFullPath(args.Length > 0 ? args[0] : "data");
		string proxy = Environment.GetEnvironmentVariable("PROMO_PROXY");
		Engine.HttpProxy = string.IsNullOrEmpty(proxy) ? "http://127.0.0.1:8765" : proxy;
		bool lobby = false;
		ScreenManager.OnScreenIsLoaded += screen => lobby |= screen == EScreen.lobby;
		SceneBuilder.Build();
		for (int i = 0; i < 100 && !lobby; i++)
		{
			Engine.Frame();
		}
		Console.WriteLine(State());
		string line;
		GameObject pressed = null;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length >= 3 && words[0] == "send")
			{
				GameObject go = Find(words[1]);
				if (go == null)
				{
					Console.WriteLine("No object " + words[1]);
				}
				else
				{
					object argument = words.Length > 3 ? Argument(go, words[2], words[3]) : null;
					bool release = words[2] == "OnPress" && false.Equals(argument) && go == pressed;
					// NGUI delivers OnClick and OnPress to the object under the pointer; any other message stands
					// for a button's onClick list, so only a button given as its argument must take clicks.
					string clicked = words[1];
					Collider collider = go.GetComponent<Collider>();
					if (words[2] != "OnClick" && words[2] != "OnPress")
					{
						GameObject button = argument is Component ? ((Component)argument).gameObject : argument as GameObject;
						collider = button != null ? button.GetComponent<Collider>() : null;
						clicked = words.Length > 3 ? words[3] : clicked;
					}
					// Windows are modal: the last opened one's shadow covers everything outside it.
					WindowBase window = UnityEngine.Object.FindSceneObjectsOfType(typeof(WindowBase)).Cast<WindowBase>().LastOrDefault();
					Transform inside = go.transform;
					while (window != null && inside != null && inside != window.transform)
					{
						inside = inside.parent;
					}
					if (inside == null && !release)
					{
						Console.WriteLine(words[1] + " is behind " + window.name.Replace("(Clone)", ""));
						continue;
					}
					if (collider != null && !collider.enabled && !release)
					{
						Console.WriteLine(clicked + " takes no clicks");
						continue;
					}
					if (words[2] == "OnPress")
					{
						pressed = true.Equals(argument) ? go : null;
					}
					go.SendMessage(words[2], argument);
					Engine.Frame();
				}
			}
			else if (words.Length == 2 && words[0] == "key" && words[1] == "escape")
			{
				Engine.ReleaseKey(KeyCode.Escape);
				Engine.Frame();
			}
			else if (words.Length == 2 && words[0] == "wait")
			{
				Engine.Run(float.Parse(words[1]));
			}
			else if (words.Length > 0)
			{
				Console.WriteLine("Lines: send <object path> <message> [argument] | key escape | wait <seconds>");
				continue;
			}
			Console.WriteLine(State());
		}
		Application.Quit();
		PlayerPrefs.Save();
	}

	/// <summary>An active object by path: the first name anywhere in the scene, the rest below it.</summary>
	static GameObject Find(string path)
	{
		string[] names = path.Split('/', 2);
		GameObject go = GameObject.Find(names[0]);
		if (go == null || names.Length == 1)
		{
			return go;
		}
		Transform child = go.transform.Find(names[1]);
		return child != null ? child.gameObject : null;
	}

	/// <summary>
	/// The argument as the handler of that name on the object takes it: text, a number, true/false,
	/// or else the object at that path (or its component of the handler's type).
	/// </summary>
	static object Argument(GameObject go, string message, string text)
	{
		Type type = typeof(string);
		foreach (MonoBehaviour behaviour in go.GetComponentsInChildren<MonoBehaviour>(true).Where(b => b.gameObject == go))
		{
			for (Type t = behaviour.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == 1);
				if (method != null)
				{
					type = method.GetParameters()[0].ParameterType;
				}
			}
		}
		if (type == typeof(string))
		{
			return text;
		}
		if (type == typeof(bool))
		{
			return bool.Parse(text);
		}
		if (type.IsPrimitive)
		{
			return Convert.ChangeType(double.Parse(text), type);
		}
		GameObject target = Find(text);
		if (target == null || type == typeof(GameObject))
		{
			return target;
		}
		return target.GetComponent(type);
	}

	static string State()
	{
		ScreenBase screen = ScreenManager.get_current_screen();
		Player player = World.player;
		string windows = string.Join("+", UnityEngine.Object.FindSceneObjectsOfType(typeof(WindowBase)).Cast<WindowBase>().Select(w => w.name.Replace("(Clone)", "")));
		if (windows.Length == 0)
		{
			windows = "none";
		}
		return string.Format("[screen {0}, windows {1}, coins {2:0.##}, crystals {3}, level {4}, experience {5:0.##}, bet {6:0.##}, lines {7}, free spins {8}]",
			screen != null ? screen.GetScreenType().ToString() : "none", windows, player.get_monets(),
			player.get_crystals_count(), player.get_level(), player.get_experience(), player.get_last_bet(), player.get_last_bet_lines(),
			player.get_free_spins_count());
	}
}
