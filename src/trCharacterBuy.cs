/*
 * Turns a CSV text asset into a list of four-field Row records and serves lookups over it. Load
 * fills the shared rowList and sets isLoaded; GetAt and the Find_ and FindAll_ methods then scan
 * that list linearly with exact string equality.
 */
using System.Collections.Generic;
using UnityEngine;

public class trCharacterBuy
{
    private bool isLoaded;
    private List<Row> rowList = new List<Row>();

    public trCharacterBuy()
    {
    }

    public bool IsLoaded()
    {
        return isLoaded;
    }

    public List<Row> GetRowList()
    {
        return rowList;
    }

    public void Load(TextAsset csv)
    {
        rowList.Clear();

        string[][] grid = CsvParser2.Parse(csv.text);
        for (int i = 1; i < grid.Length; i++)
        {
            Row row = new Row();
                   row.클래스 = grid[i][0]; 
                   row.정의 = grid[i][1]; 
                   row.id_and = grid[i][2]; 
                   row.id_ios = grid[i][3]; 
            rowList.Add(row);
        }
        isLoaded = true;
    }
    public int NumRows()
    {
        return rowList.Count;
    }

    /// <summary>
    /// Only the upper bound is checked: with 2 rows, GetAt(2) returns null.
    /// </summary>
    public Row GetAt(int i)
    {
        if (rowList.Count <= i)
            return null;
        return rowList[i];
    }

    /// <summary>
    /// Returns the first match in file order, or null.
    /// </summary>
    public Row Find_클래스(string find)
    {
        return rowList.Find(x => x.클래스 == find);
    }
    public List<Row> FindAll_클래스(string find)
    {
        return rowList.FindAll(x => x.클래스 == find);
    }
    public Row Find_정의(string find)
    {
        return rowList.Find(x => x.정의 == find);
    }
    public List<Row> FindAll_정의(string find)
    {
        return rowList.FindAll(x => x.정의 == find);
    }
    public Row Find_id_and(string find)
    {
        return rowList.Find(x => x.id_and == find);
    }
    public List<Row> FindAll_id_and(string find)
    {
        return rowList.FindAll(x => x.id_and == find);
    }
    public Row Find_id_ios(string find)
    {
        return rowList.Find(x => x.id_ios == find);
    }
    public List<Row> FindAll_id_ios(string find)
    {
        return rowList.FindAll(x => x.id_ios == find);
    }

    public class Row
    {
        public string 클래스;
        public string 정의;
        public string id_and;
        public string id_ios;
    }

}
