/*
 * Turns a CSV text asset into a list of Row objects whose eleven fields are kept as raw, unparsed
 * strings. Load must run before anything else: it parses the text, skips the first grid row and
 * fills the list, and until then IsLoaded is false and every lookup sees an empty list. Each of
 * the eleven Find_ and FindAll_ pairs then scans that one shared list from start to end, comparing
 * exact strings on one column.
 */
using System.Collections.Generic;
using UnityEngine;

public class trMissionObjectTable
{
  /// <summary>
  /// Each field takes the cell at the same column position in the CSV, so the order of the fields
  /// must match the file's columns; values that look numeric, such as HP, stay text.
  /// </summary>
  public class Row
  {
		public string 등장회차;
		public string 해당회차의타워등장횟수;
		public string HP;
		public string 목표영혼;
		public string 초당영혼흡수;
		public string 변동폭_HP_최저;
		public string 변동폭_HP_최고;
		public string 변동폭_목표영혼_최저;
		public string 변동폭_목표영혼_최고;
		public string 변동폭_초당영혼흡수_최저;
		public string 변동폭_초당영혼흡수_최고;
  }

	/// <summary>
	/// Only a Load that finishes sets this, and nothing clears it, so after a later Load throws it
	/// still reads true from the earlier success.
	/// </summary>
	private bool isLoaded = false;
	private List<Row> rowList = new List<Row>{};

	public trMissionObjectTable()
	{
	}

	public bool IsLoaded()
	{
		return this.isLoaded;
	}

	public List<Row> GetRowList()
	{
		return this.rowList;
	}

	public void Load(TextAsset csv)
	{
		// Clearing first makes a reload replace the rows instead of appending. If a short row
		// throws below, the list keeps only the rows parsed before it.
		this.rowList.Clear();

		string[][] grid = CsvParser2.Parse(csv.text);
		// Starting at 1 means the CSV's first line never becomes a Row, so a file with only that
		// line leaves the list empty.
		for (int i = 1; i < grid.Length; i++) {
			Row row = new Row();
			row.등장회차 = grid[i][0];
			row.해당회차의타워등장횟수 = grid[i][1];
			row.HP = grid[i][2];
			row.목표영혼 = grid[i][3];
			row.초당영혼흡수 = grid[i][4];
			row.변동폭_HP_최저 = grid[i][5];
			row.변동폭_HP_최고 = grid[i][6];
			row.변동폭_목표영혼_최저 = grid[i][7];
			row.변동폭_목표영혼_최고 = grid[i][8];
			row.변동폭_초당영혼흡수_최저 = grid[i][9];
			row.변동폭_초당영혼흡수_최고 = grid[i][10];

			this.rowList.Add(row);
		}

		this.isLoaded = true;
	}

  public int NumRows()
  {
    return this.rowList.Count;
  }

  public Row GetAt(int i)
  {
    // Only the upper bound is checked: on 5 rows GetAt(5) returns null, but GetAt(-1) reaches the
    // list indexer and throws.
    if(this.rowList.Count <= i)
      return null;
    return this.rowList[i];
  }

  public Row Find_등장회차(string find)
  {
    // Uses exact, case-sensitive string equality on the raw text, so "100" does not match "100.0".
    // Returns the first match in file order, or null when none matches.
    return this.rowList.Find(x => x.등장회차 == find);
  }

	public List<Row> FindAll_등장회차(string find)
	{
		// Returns a new list, empty when nothing matches, so callers may change it without
		// touching the table.
		return this.rowList.FindAll(x => x.등장회차 == find);
	}

  public Row Find_해당회차의타워등장횟수(string find)
  {
    return this.rowList.Find(x => x.해당회차의타워등장횟수 == find);
  }

	public List<Row> FindAll_해당회차의타워등장횟수(string find)
	{
		return this.rowList.FindAll(x => x.해당회차의타워등장횟수 == find);
	}

  public Row Find_HP(string find)
  {
    return this.rowList.Find(x => x.HP == find);
  }

	public List<Row> FindAll_HP(string find)
	{
		return this.rowList.FindAll(x => x.HP == find);
	}

  public Row Find_목표영혼(string find)
  {
    return this.rowList.Find(x => x.목표영혼 == find);
  }

	public List<Row> FindAll_목표영혼(string find)
	{
		return this.rowList.FindAll(x => x.목표영혼 == find);
	}

  public Row Find_초당영혼흡수(string find)
  {
    return this.rowList.Find(x => x.초당영혼흡수 == find);
  }

	public List<Row> FindAll_초당영혼흡수(string find)
	{
		return this.rowList.FindAll(x => x.초당영혼흡수 == find);
	}

  public Row Find_변동폭_HP_최저(string find)
  {
    return this.rowList.Find(x => x.변동폭_HP_최저 == find);
  }

	public List<Row> FindAll_변동폭_HP_최저(string find)
	{
		return this.rowList.FindAll(x => x.변동폭_HP_최저 == find);
	}

  public Row Find_변동폭_HP_최고(string find)
  {
    return this.rowList.Find(x => x.변동폭_HP_최고 == find);
  }

	public List<Row> FindAll_변동폭_HP_최고(string find)
	{
		return this.rowList.FindAll(x => x.변동폭_HP_최고 == find);
	}

  public Row Find_변동폭_목표영혼_최저(string find)
  {
    return this.rowList.Find(x => x.변동폭_목표영혼_최저 == find);
  }

	public List<Row> FindAll_변동폭_목표영혼_최저(string find)
	{
		return this.rowList.FindAll(x => x.변동폭_목표영혼_최저 == find);
	}

  public Row Find_변동폭_목표영혼_최고(string find)
  {
    return this.rowList.Find(x => x.변동폭_목표영혼_최고 == find);
  }

	public List<Row> FindAll_변동폭_목표영혼_최고(string find)
	{
		return this.rowList.FindAll(x => x.변동폭_목표영혼_최고 == find);
	}

  public Row Find_변동폭_초당영혼흡수_최저(string find)
  {
    return this.rowList.Find(x => x.변동폭_초당영혼흡수_최저 == find);
  }

	public List<Row> FindAll_변동폭_초당영혼흡수_최저(string find)
	{
		return this.rowList.FindAll(x => x.변동폭_초당영혼흡수_최저 == find);
	}

  public Row Find_변동폭_초당영혼흡수_최고(string find)
  {
    return this.rowList.Find(x => x.변동폭_초당영혼흡수_최고 == find);
  }

	public List<Row> FindAll_변동폭_초당영혼흡수_최고(string find)
	{
		// Like every lookup here, this walks the whole list on each call.
		return this.rowList.FindAll(x => x.변동폭_초당영혼흡수_최고 == find);
	}

}
