/*
 * Loads a ten-column CSV text asset into Row objects and answers string lookups on any one column.
 * Load clears the list, parses csv.text, skips the first grid row and copies each cell by position
 * into a Row. IsLoaded reports whether a Load has finished. The Find_ and FindAll_ methods all
 * read the same list linearly, returning the first match or every match.
 */
using System.Collections.Generic;
using UnityEngine;

public class trOperationWave
{
  /// <summary>
  /// Fields are filled from column positions 0 to 9 in declaration order, all as unconverted
  /// strings.
  /// </summary>
  public class Row
  {
		public string OperationCode;
		public string Timeline;
		public string Action;
		public string GenIndex;
		public string GenType;
		public string GenTerm;
		public string GenBundle;
		public string EndGenCount;
		public string MaxGen;
		public string Target_Prime;
  }

	/// <summary>
	/// Set to true at the end of Load and never reset.
	/// </summary>
	private bool isLoaded = false;
	private List<Row> rowList = new List<Row>{};

	public trOperationWave()
	{
	}

	public bool IsLoaded()
	{
		return this.isLoaded;
	}

	public List<Row> GetRowList()
	{
		// Returns the live list, not a copy. A caller that adds or removes entries changes what
		// every lookup sees, and the next Load clears that caller's list too.
		return this.rowList;
	}

	public void Load(TextAsset csv)
	{
		this.rowList.Clear();

		string[][] grid = CsvParser2.Parse(csv.text);
		// A data row with fewer than ten cells throws IndexOutOfRangeException before isLoaded is
		// set. Cells past the tenth are ignored.
		for (int i = 1; i < grid.Length; i++) {
			Row row = new Row();
			row.OperationCode = grid[i][0];
			row.Timeline = grid[i][1];
			row.Action = grid[i][2];
			row.GenIndex = grid[i][3];
			row.GenType = grid[i][4];
			row.GenTerm = grid[i][5];
			row.GenBundle = grid[i][6];
			row.EndGenCount = grid[i][7];
			row.MaxGen = grid[i][8];
			row.Target_Prime = grid[i][9];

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
    // An index equal to or above Count gives null. A negative index is not caught and throws from
    // the list.
    if(this.rowList.Count <= i)
      return null;
    return this.rowList[i];
  }

  public Row Find_OperationCode(string find)
  {
    // String == compares by value and ordinal, so matching is case-sensitive and ignores no
    // spaces.
    return this.rowList.Find(x => x.OperationCode == find);
  }

	public List<Row> FindAll_OperationCode(string find)
	{
		return this.rowList.FindAll(x => x.OperationCode == find);
	}

  public Row Find_Timeline(string find)
  {
    return this.rowList.Find(x => x.Timeline == find);
  }

	public List<Row> FindAll_Timeline(string find)
	{
		return this.rowList.FindAll(x => x.Timeline == find);
	}

  public Row Find_Action(string find)
  {
    return this.rowList.Find(x => x.Action == find);
  }

	public List<Row> FindAll_Action(string find)
	{
		return this.rowList.FindAll(x => x.Action == find);
	}

  public Row Find_GenIndex(string find)
  {
    return this.rowList.Find(x => x.GenIndex == find);
  }

	public List<Row> FindAll_GenIndex(string find)
	{
		return this.rowList.FindAll(x => x.GenIndex == find);
	}

  public Row Find_GenType(string find)
  {
    return this.rowList.Find(x => x.GenType == find);
  }

	public List<Row> FindAll_GenType(string find)
	{
		return this.rowList.FindAll(x => x.GenType == find);
	}

  public Row Find_GenTerm(string find)
  {
    return this.rowList.Find(x => x.GenTerm == find);
  }

	public List<Row> FindAll_GenTerm(string find)
	{
		return this.rowList.FindAll(x => x.GenTerm == find);
	}

  public Row Find_GenBundle(string find)
  {
    return this.rowList.Find(x => x.GenBundle == find);
  }

	public List<Row> FindAll_GenBundle(string find)
	{
		return this.rowList.FindAll(x => x.GenBundle == find);
	}

  public Row Find_EndGenCount(string find)
  {
    return this.rowList.Find(x => x.EndGenCount == find);
  }

	public List<Row> FindAll_EndGenCount(string find)
	{
		return this.rowList.FindAll(x => x.EndGenCount == find);
	}

  public Row Find_MaxGen(string find)
  {
    return this.rowList.Find(x => x.MaxGen == find);
  }

	public List<Row> FindAll_MaxGen(string find)
	{
		return this.rowList.FindAll(x => x.MaxGen == find);
	}

  public Row Find_Target_Prime(string find)
  {
    return this.rowList.Find(x => x.Target_Prime == find);
  }

	public List<Row> FindAll_Target_Prime(string find)
	{
		// Gives back a fresh list, which is empty rather than null when no row's Target_Prime
		// equals find.
		return this.rowList.FindAll(x => x.Target_Prime == find);
	}

}
