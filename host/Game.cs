using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CnControls;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part at run time: boots the game, runs frames of 1/30 s and hands in the player's
/// input as typed commands. Tests drive the same methods.
/// </summary>
public static class Game
{
	public const float Frame = 1f / 30f;

	// The answers that only the store, the ads or a purchase popup give: send never delivers them.
	static readonly string[] PurchaseAnswers = { "Callback_AdsCharacter", "callback_MoneyCharacter_Result", "Sale_Callback",
		"callback_GoldChar_BUY_YES", "OnCallback_BuySlot", "OnTest_BuyNOAD" };

	/// <summary>
	/// Boots as the game does: Intro (its animation event loads LoadAsync), LoadAsync (loads the
	/// tables, goes on to Ready), then runs one more second so the Ready scene has set itself up.
	/// </summary>
	public static void Boot()
	{
		SceneManager.sceneBuilder = Scenes.Build;
		SceneManager.LoadScene("Intro");
		for (int i = 0; i < 30 * 30 && SceneManager.GetActiveScene().name != "Ready"; i++)
			Engine.Step(Frame);
		Wait(1f);
	}

	public static void Step(int frames = 1)
	{
		for (int i = 0; i < frames; i++) Engine.Step(Frame);
	}

	public static void Wait(float seconds)
	{
		Step(Mathf.RoundToInt(seconds * 30f));
	}

	/// <summary>
	/// Runs one command line; a bad command prints one error line. Names with spaces go in
	/// "double quotes" (show / click / toggle take the rest of the line).
	///   wait S · axis H V · click NAME · type NAME TEXT · toggle NAME · drag NAME DX ·
	///   send NAME MESSAGE [ARG] (ARG: int, float, bool, @NAME for that object's Transform, else
	///   string; never a purchase answer) · spawn CLASS X Z [boss] · activate NAME (as another script would show it) · scene NAME · show NAME · sdk ... · quit
	/// NAME is an object's name, else a tag (e.g. Player).
	/// </summary>
	public static void Run(string line)
	{
		List<string> args = Split(line);
		if (args.Count == 0 || args[0].StartsWith("#")) return;
		Console.WriteLine("> " + line.Trim());
		try
		{
			switch (args[0])
			{
				case "wait": Wait(FloatArg(args, 1)); break;
				case "axis":
					CnInputManager.SetAxis("Horizontal", FloatArg(args, 1));
					CnInputManager.SetAxis("Vertical", FloatArg(args, 2));
					break;
				case "click": Click(Rest(args, 1)); break;
				case "type":
				{
					InputField f = Get<InputField>(Need(args, 1));
					f.text = args.Count > 2 ? string.Join(" ", args.Skip(2)) : "";
					f.onEndEdit.Invoke(f.text);
					break;
				}
				case "toggle":
				{
					Toggle t = Get<Toggle>(Rest(args, 1));
					t.isOn = !t.isOn;
					break;
				}
				case "drag": Drag(Need(args, 1), FloatArg(args, 2)); break;
				case "send":
				{
					GameObject go = FindObject(Need(args, 1));
					if (Array.IndexOf(PurchaseAnswers, Need(args, 2)) >= 0)
						throw new ArgumentException(args[2] + " is answered by the store, the ads or a purchase popup, not sent");
					if (args.Count > 3) go.SendMessage(Need(args, 2), Arg(string.Join(" ", args.Skip(3))), SendMessageOptions.RequireReceiver);
					else go.SendMessage(Need(args, 2), SendMessageOptions.RequireReceiver);
					break;
				}
				case "spawn":
				{
					GameObject enemy = Get<EnemyManager>("EnemyManager").SpawnEnemy(Need(args, 1), new Vector3(FloatArg(args, 2), 0, FloatArg(args, 3)), args.Count > 4 && args[4] == "boss");
					Console.WriteLine("spawned " + enemy.name + " at " + enemy.transform.position);
					break;
				}
				case "activate": FindObject(Rest(args, 1)).SetActive(true); break;
				case "scene":
					SceneManager.LoadScene(Need(args, 1));
					Step();
					break;
				case "show": Show(FindObject(Rest(args, 1))); break;
				case "sdk": JavaSide.Run(args.Skip(1).ToList()); break;
				case "quit": break;
				default: throw new ArgumentException("unknown command " + args[0]);
			}
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Console.WriteLine("error: " + e.Message);
		}
	}

	/// <summary>
	/// The active object of that name; else the first active object with that tag; else an
	/// inactive object of that name among the scene's objects (for show).
	/// </summary>
	public static GameObject FindObject(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go != null) return go;
		try { go = GameObject.FindGameObjectWithTag(name); } catch (Exception) { go = null; }
		if (go != null) return go;
		foreach (GameObject root in Scenes.Roots)
		{
			if (root == null) continue;
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
				if (t.name == name) return t.gameObject;
		}
		throw new ArgumentException("no object " + name);
	}

	static T Get<T>(string name) where T : Component
	{
		T c = FindObject(name).GetComponent<T>();
		if (c == null) throw new ArgumentException(name + " has no " + typeof(T).Name);
		return c;
	}

	static void Click(string name)
	{
		GameObject go = FindObject(name);
		if (!go.activeInHierarchy) throw new ArgumentException(name + " is not active");
		Button b = go.GetComponent<Button>();
		if (b == null) throw new ArgumentException(name + " has no Button");
		if (!b.interactable) { Console.WriteLine(name + " is not interactable"); return; }
		b.onClick.Invoke();
	}

	/// <summary>
	/// Presses on the object, moves the pointer DX pixels over 10 frames (OnMouseDrag each frame
	/// while held) and releases on the last frame (OnMouseUp), as Unity's mouse events would.
	/// </summary>
	static void Drag(string name, float dx)
	{
		GameObject go = FindObject(name);
		const int n = 10;
		Vector3 p = new Vector3(400, 300, 0);
		Input.mousePosition = p;
		go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		Engine.Step(Frame);
		for (int i = 1; i <= n; i++)
		{
			p.x += dx / n;
			Input.mousePosition = p;
			go.SendMessage(i < n ? "OnMouseDrag" : "OnMouseUp", SendMessageOptions.DontRequireReceiver);
			Engine.Step(Frame);
		}
	}

	/// <summary>
	/// int, float, bool, "@NAME" (that object's Transform), else the string itself.
	/// </summary>
	static object Arg(string s)
	{
		if (s.StartsWith("@")) return FindObject(s.Substring(1)).transform;
		if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
		if (bool.TryParse(s, out bool b)) return b;
		return s;
	}

	/// <summary>
	/// Prints the object, each component with its public fields, and the texts of its Text
	/// children.
	/// </summary>
	public static void Show(GameObject go)
	{
		Console.WriteLine(go.name + (go.activeInHierarchy ? "" : " (inactive)") + " tag=" + go.tag + " pos=" + go.transform.position
			+ " rot=" + go.transform.eulerAngles + " children=" + go.transform.childCount);
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c == null || c is Transform) continue;
			var fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
				.Select(f => f.Name + "=" + Value(f.GetValue(c)));
			string off = c is Behaviour b && !b.enabled ? " (disabled)" : "";
			Console.WriteLine("  " + c.GetType().Name + off + ": " + string.Join(" ", fields));
		}
		foreach (Text t in go.GetComponentsInChildren<Text>(true))
			Console.WriteLine("  text " + t.name + ": \"" + t.text + "\"" + (t.gameObject.activeInHierarchy && t.enabled ? "" : " (hidden)"));
	}

	static string Value(object v)
	{
		if (v == null) return "null";
		if (v is UnityEngine.Object o) return o == null ? "null" : o.name;
		if (v is string s) return "\"" + s + "\"";
		if (v is float f) return f.ToString(CultureInfo.InvariantCulture);
		if (v is IDictionary d)
			return "{" + string.Join(" ", d.Keys.Cast<object>().Select(k => k + ":" + Value(d[k]))) + "}";
		if (v is IEnumerable e)
		{
			var items = e.Cast<object>().Select(Value).ToList();
			return "[" + string.Join(",", items.Take(12)) + (items.Count > 12 ? ",…" : "") + "]";
		}
		Type t = v.GetType();
		if (!t.IsPrimitive && !t.IsEnum && t.Namespace == null)
			return "{" + string.Join(" ", t.GetFields().Select(x => x.Name + "=" + Value(x.GetValue(v)))) + "}";
		return Convert.ToString(v, CultureInfo.InvariantCulture);
	}

	static string Need(List<string> args, int i)
	{
		if (args.Count <= i) throw new ArgumentException("missing argument " + i + " of " + args[0]);
		return args[i];
	}

	/// <summary>
	/// The rest of the line from argument i (a name with spaces needs no quotes there).
	/// </summary>
	static string Rest(List<string> args, int i)
	{
		Need(args, i);
		return string.Join(" ", args.Skip(i));
	}

	static float FloatArg(List<string> args, int i)
	{
		return float.Parse(Need(args, i), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Splits on spaces; "double quotes" keep a name with spaces together.
	/// </summary>
	static List<string> Split(string line)
	{
		var list = new List<string>();
		int i = 0;
		while (i < line.Length)
		{
			if (char.IsWhiteSpace(line[i])) { i++; continue; }
			if (line[i] == '"')
			{
				int end = line.IndexOf('"', i + 1);
				if (end < 0) end = line.Length;
				list.Add(line.Substring(i + 1, end - i - 1));
				i = end + 1;
			}
			else
			{
				int start = i;
				while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
				list.Add(line.Substring(start, i - start));
			}
		}
		return list;
	}
}
