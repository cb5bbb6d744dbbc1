/*
 * Reads a nineteen-column CSV text asset into Row objects, one per data line, and offers
 * exact-text lookups on every column. Load has to be called first: it empties the list, parses the
 * asset, drops the first grid row and assigns cells 0 through 18 to the Row fields in order. Every
 * Find_ and FindAll_ method scans that single list, so lookups see exactly what the last Load left
 * there. No value is converted from text.
 */
using System.Collections.Generic;
using UnityEngine;

public class trPlayersStat
{
  /// <summary>
  /// Field order mirrors the CSV column order. Moving or inserting a field without changing the
  /// indices in Load would put cells in the wrong fields.
  /// </summary>
  public class Row
  {
		public string 레벨;
		public string 클래스;
		public string 이름;
		public string 체력;
		public string 공격력;
		public string 공격쿨타임;
		public string 이동속도;
		public string 공격길이;
		public string 공격범위;
		public string 겉모습프리팹;
		public string 발사체프리팹;
		public string 발사체타격효과;
		public string 아군힐;
		public string 만렙스킬;
		public string 변형공격타입;
		public string 공격타입값;
		public string 필요레벨업경험치;
		public string 리저브1;
		public string 리저브2;
  }

	/// <summary>
	/// Becomes true only after a Load runs to completion, and stays true from then on.
	/// </summary>
	private bool isLoaded = false;
	/// <summary>
	/// Created once and never reassigned, only cleared by Load. A reference taken from GetRowList
	/// therefore stays the same object across reloads and shows the new rows.
	/// </summary>
	private List<Row> rowList = new List<Row>{};

	public trPlayersStat()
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
		// Emptying the list first keeps a second Load from doubling the rows.
		this.rowList.Clear();

		string[][] grid = CsvParser2.Parse(csv.text);
		// i starts at 1, so with a file of 4 lines the grid has 4 rows and 3 Row objects are
		// built.
		for (int i = 1; i < grid.Length; i++) {
			Row row = new Row();
			row.레벨 = grid[i][0];
			row.클래스 = grid[i][1];
			row.이름 = grid[i][2];
			row.체력 = grid[i][3];
			row.공격력 = grid[i][4];
			row.공격쿨타임 = grid[i][5];
			row.이동속도 = grid[i][6];
			row.공격길이 = grid[i][7];
			row.공격범위 = grid[i][8];
			row.겉모습프리팹 = grid[i][9];
			row.발사체프리팹 = grid[i][10];
			row.발사체타격효과 = grid[i][11];
			row.아군힐 = grid[i][12];
			row.만렙스킬 = grid[i][13];
			row.변형공격타입 = grid[i][14];
			row.공격타입값 = grid[i][15];
			row.필요레벨업경험치 = grid[i][16];
			row.리저브1 = grid[i][17];
			// Index 18 is the highest read, so every data row needs at least 19 cells or this loop
			// throws partway through.
			row.리저브2 = grid[i][18];

			this.rowList.Add(row);
		}

		// Not reached when a short row throws, so IsLoaded then keeps its earlier value.
		this.isLoaded = true;
	}

  public int NumRows()
  {
    return this.rowList.Count;
  }

  public Row GetAt(int i)
  {
    // Guards only against indices that are too large: with 10 rows, GetAt(10) returns null while
    // GetAt(-1) throws.
    if(this.rowList.Count <= i)
      return null;
    return this.rowList[i];
  }

  public Row Find_레벨(string find)
  {
    // When several rows share a 레벨 value, only the earliest in the file is returned. FindAll_레벨
    // returns every one of them.
    return this.rowList.Find(x => x.레벨 == find);
  }

	public List<Row> FindAll_레벨(string find)
	{
		// The result is a separate list, empty when no row matches.
		return this.rowList.FindAll(x => x.레벨 == find);
	}

  public Row Find_클래스(string find)
  {
    // The match is on the exact text, so a different spelling or extra space in the CSV cell finds
    // nothing and null comes back.
    return this.rowList.Find(x => x.클래스 == find);
  }

	public List<Row> FindAll_클래스(string find)
	{
		return this.rowList.FindAll(x => x.클래스 == find);
	}

  public Row Find_이름(string find)
  {
    return this.rowList.Find(x => x.이름 == find);
  }

	public List<Row> FindAll_이름(string find)
	{
		return this.rowList.FindAll(x => x.이름 == find);
	}

  public Row Find_체력(string find)
  {
    // 체력 is compared as text, so "50" and "050" are different values here.
    return this.rowList.Find(x => x.체력 == find);
  }

	public List<Row> FindAll_체력(string find)
	{
		return this.rowList.FindAll(x => x.체력 == find);
	}

  public Row Find_공격력(string find)
  {
    return this.rowList.Find(x => x.공격력 == find);
  }

	public List<Row> FindAll_공격력(string find)
	{
		return this.rowList.FindAll(x => x.공격력 == find);
	}

  public Row Find_공격쿨타임(string find)
  {
    return this.rowList.Find(x => x.공격쿨타임 == find);
  }

	public List<Row> FindAll_공격쿨타임(string find)
	{
		return this.rowList.FindAll(x => x.공격쿨타임 == find);
	}

  public Row Find_이동속도(string find)
  {
    return this.rowList.Find(x => x.이동속도 == find);
  }

	public List<Row> FindAll_이동속도(string find)
	{
		return this.rowList.FindAll(x => x.이동속도 == find);
	}

  public Row Find_공격길이(string find)
  {
    return this.rowList.Find(x => x.공격길이 == find);
  }

	public List<Row> FindAll_공격길이(string find)
	{
		return this.rowList.FindAll(x => x.공격길이 == find);
	}

  public Row Find_공격범위(string find)
  {
    return this.rowList.Find(x => x.공격범위 == find);
  }

	public List<Row> FindAll_공격범위(string find)
	{
		return this.rowList.FindAll(x => x.공격범위 == find);
	}

  public Row Find_겉모습프리팹(string find)
  {
    return this.rowList.Find(x => x.겉모습프리팹 == find);
  }

	public List<Row> FindAll_겉모습프리팹(string find)
	{
		return this.rowList.FindAll(x => x.겉모습프리팹 == find);
	}

  public Row Find_발사체프리팹(string find)
  {
    return this.rowList.Find(x => x.발사체프리팹 == find);
  }

	public List<Row> FindAll_발사체프리팹(string find)
	{
		return this.rowList.FindAll(x => x.발사체프리팹 == find);
	}

  public Row Find_발사체타격효과(string find)
  {
    return this.rowList.Find(x => x.발사체타격효과 == find);
  }

	public List<Row> FindAll_발사체타격효과(string find)
	{
		return this.rowList.FindAll(x => x.발사체타격효과 == find);
	}

  public Row Find_아군힐(string find)
  {
    return this.rowList.Find(x => x.아군힐 == find);
  }

	public List<Row> FindAll_아군힐(string find)
	{
		return this.rowList.FindAll(x => x.아군힐 == find);
	}

  public Row Find_만렙스킬(string find)
  {
    return this.rowList.Find(x => x.만렙스킬 == find);
  }

	public List<Row> FindAll_만렙스킬(string find)
	{
		return this.rowList.FindAll(x => x.만렙스킬 == find);
	}

  public Row Find_변형공격타입(string find)
  {
    return this.rowList.Find(x => x.변형공격타입 == find);
  }

	public List<Row> FindAll_변형공격타입(string find)
	{
		return this.rowList.FindAll(x => x.변형공격타입 == find);
	}

  public Row Find_공격타입값(string find)
  {
    return this.rowList.Find(x => x.공격타입값 == find);
  }

	public List<Row> FindAll_공격타입값(string find)
	{
		return this.rowList.FindAll(x => x.공격타입값 == find);
	}

  public Row Find_필요레벨업경험치(string find)
  {
    // Compared as text rather than as a number, so no ordering or range query is possible through
    // these methods.
    return this.rowList.Find(x => x.필요레벨업경험치 == find);
  }

	public List<Row> FindAll_필요레벨업경험치(string find)
	{
		return this.rowList.FindAll(x => x.필요레벨업경험치 == find);
	}

  public Row Find_리저브1(string find)
  {
    return this.rowList.Find(x => x.리저브1 == find);
  }

	public List<Row> FindAll_리저브1(string find)
	{
		return this.rowList.FindAll(x => x.리저브1 == find);
	}

  public Row Find_리저브2(string find)
  {
    return this.rowList.Find(x => x.리저브2 == find);
  }

	public List<Row> FindAll_리저브2(string find)
	{
		// Walks every row on each call, like all the lookups in this class.
		return this.rowList.FindAll(x => x.리저브2 == find);
	}

}
