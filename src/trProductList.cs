/*
 * Fills a list of Row objects from a ten-column CSV text asset and looks rows up by the exact text
 * of any column. Load clears the list, parses the asset's text, skips the first grid row and
 * copies cells 0 to 9 into each Row by position. IsLoaded turns true once a Load finishes. All
 * Find_ and FindAll_ methods then read that one list in file order.
 */
using System.Collections.Generic;
using UnityEngine;

public class trProductList
{
  /// <summary>
  /// All ten fields are raw strings from the CSV, including price and the value columns, so callers
  /// convert them themselves.
  /// </summary>
  public class Row
  {
		public string index;
		public string price;
		public string productID_google;
		public string productID_IOS;
		public string name;
		public string icon;
		public string spec;
		public string value1;
		public string value2;
		public string value3;
  }

	private bool isLoaded = false;
	private List<Row> rowList = new List<Row>{};

	public trProductList()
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
		this.rowList.Clear();

		// If csv is null, reading csv.text throws before the list has been refilled, leaving it
		// empty.
		string[][] grid = CsvParser2.Parse(csv.text);
		// The first grid row is never turned into a Row. Each later row must have at least ten
		// cells or indexing throws.
		for (int i = 1; i < grid.Length; i++) {
			Row row = new Row();
			row.index = grid[i][0];
			row.price = grid[i][1];
			row.productID_google = grid[i][2];
			row.productID_IOS = grid[i][3];
			row.name = grid[i][4];
			row.icon = grid[i][5];
			row.spec = grid[i][6];
			row.value1 = grid[i][7];
			row.value2 = grid[i][8];
			row.value3 = grid[i][9];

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
    // Returns null for any index at or above Count, and a negative index throws from the list
    // indexer.
    if(this.rowList.Count <= i)
      return null;
    return this.rowList[i];
  }

  public Row Find_index(string find)
  {
    // index is a text column unrelated to GetAt's position. GetAt(0) returns the first data row
    // whatever its index cell holds, while Find_index("0") matches only a cell reading exactly
    // "0".
    return this.rowList.Find(x => x.index == find);
  }

	public List<Row> FindAll_index(string find)
	{
		return this.rowList.FindAll(x => x.index == find);
	}

  public Row Find_price(string find)
  {
    return this.rowList.Find(x => x.price == find);
  }

	public List<Row> FindAll_price(string find)
	{
		return this.rowList.FindAll(x => x.price == find);
	}

  public Row Find_productID_google(string find)
  {
    // Returns the first row whose productID_google equals find exactly, or null.
    return this.rowList.Find(x => x.productID_google == find);
  }

	public List<Row> FindAll_productID_google(string find)
	{
		return this.rowList.FindAll(x => x.productID_google == find);
	}

  public Row Find_productID_IOS(string find)
  {
    return this.rowList.Find(x => x.productID_IOS == find);
  }

	public List<Row> FindAll_productID_IOS(string find)
	{
		return this.rowList.FindAll(x => x.productID_IOS == find);
	}

  public Row Find_name(string find)
  {
    return this.rowList.Find(x => x.name == find);
  }

	public List<Row> FindAll_name(string find)
	{
		return this.rowList.FindAll(x => x.name == find);
	}

  public Row Find_icon(string find)
  {
    return this.rowList.Find(x => x.icon == find);
  }

	public List<Row> FindAll_icon(string find)
	{
		return this.rowList.FindAll(x => x.icon == find);
	}

  public Row Find_spec(string find)
  {
    return this.rowList.Find(x => x.spec == find);
  }

	public List<Row> FindAll_spec(string find)
	{
		return this.rowList.FindAll(x => x.spec == find);
	}

  public Row Find_value1(string find)
  {
    return this.rowList.Find(x => x.value1 == find);
  }

	public List<Row> FindAll_value1(string find)
	{
		return this.rowList.FindAll(x => x.value1 == find);
	}

  public Row Find_value2(string find)
  {
    return this.rowList.Find(x => x.value2 == find);
  }

	public List<Row> FindAll_value2(string find)
	{
		return this.rowList.FindAll(x => x.value2 == find);
	}

  public Row Find_value3(string find)
  {
    return this.rowList.Find(x => x.value3 == find);
  }

	public List<Row> FindAll_value3(string find)
	{
		// Returns a new list, empty when no row matches.
		return this.rowList.FindAll(x => x.value3 == find);
	}

}
