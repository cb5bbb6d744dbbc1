using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game texts by key, from the key/text table Tables/게임텍스트 (header row first), read once on
/// the first request.
/// </summary>
public class GameTextManager : csSingleton<GameTextManager>
{
	private const string TABLE_PATH = "Tables/게임텍스트";

	private Dictionary<string, string> m_texts;

	/// <summary>
	/// The text for the key; an unknown key gives the key itself, with a warning.
	/// </summary>
	public string GetTextFromTable(string key)
	{
		if (m_texts == null)
		{
			LoadTable();
		}

		string text;
		if (key != null && m_texts.TryGetValue(key, out text))
		{
			return text;
		}

		Debug.LogWarning("no game text for key : " + key);
		return key;
	}

	private void LoadTable()
	{
		m_texts = new Dictionary<string, string>();

		TextAsset ta = Resources.Load(TABLE_PATH) as TextAsset;
		if (ta == null)
		{
			Debug.LogError("there's no " + TABLE_PATH);
			return;
		}

		string[][] grid = CsvParser2.Parse(ta.text);
		// Row 0 is the header; a row with only a key gets an empty text, and the first of two
		// equal keys wins.
		for (int i = 1; i < grid.Length; i++)
		{
			if (grid[i].Length == 0 || m_texts.ContainsKey(grid[i][0]))
				continue;
			m_texts.Add(grid[i][0], grid[i].Length > 1 ? grid[i][1] : string.Empty);
		}
	}
}
