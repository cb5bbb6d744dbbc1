using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test boots the game through the start's own code (Game.Boot: Intro, LoadAsync, Ready) on a
/// fresh engine and its own PlayerPrefs file, and reads the game's log.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter Log = new StringWriter();
	readonly TextWriter m_console = Console.Out;

	protected GameTest()
	{
		Console.SetOut(Log);
		Engine.Reset();
		SRPG_StaticClass.m_buyTest_NoAD = SRPG_StaticClass.m_buyTest_5th = SRPG_StaticClass.m_buyTest_6th = false;
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		Game.Boot();
	}

	/// <summary>
	/// Runs the typed commands and returns what the game printed meanwhile.
	/// </summary>
	protected string Run(params string[] lines)
	{
		int from = Log.GetStringBuilder().Length;
		foreach (string line in lines)
			Game.Run(line);
		return Log.ToString().Substring(from);
	}

	/// <summary>
	/// Sends the message to every enemy of the army (names with spaces quoted).
	/// </summary>
	protected void SendToEnemies(string message)
	{
		foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy"))
			Run("send \"" + e.name + "\" " + message);
	}

	protected static T Find<T>(string name) where T : Component
	{
		return Game.FindObject(name).GetComponent<T>();
	}

	protected static object Field(Component c, string name)
	{
		for (Type t = c.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(c);
		}
		throw new ArgumentException(name);
	}

	protected static string TextOf(string name) { return Find<UnityEngine.UI.Text>(name).text; }
	protected static bool Active(string name) { return Game.FindObject(name).activeInHierarchy; }

	public void Dispose()
	{
		Engine.Reset();
		Console.SetOut(m_console);
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		File.Delete(PlayerPrefs.path);
	}
}
