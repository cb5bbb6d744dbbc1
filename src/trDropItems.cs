/*
 * Reads a CSV text asset into a list of nine-column Row records held in rowList and lets callers
 * fetch rows by position or by the exact text of any column. Load has to run before the readers
 * see data; IsLoaded reports whether it has completed at least once. Every finder walks the whole
 * list in stored order, so lookups cost time proportional to the row count.
 */
using System.Collections.Generic;
using UnityEngine;

public class trDropItems
{
    /// <summary>
    /// Set only at the end of Load, so a Load that throws partway does not set it; a value from an
    /// earlier successful load stays.
    /// </summary>
    private bool isLoaded;
    private List<Row> rowList = new List<Row>();

    public trDropItems()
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
                   row.index = grid[i][0]; 
                   row.name = grid[i][1]; 
                   row.prefabName = grid[i][2]; 
                   row.category = grid[i][3]; 
                   row.target = grid[i][4]; 
                   row.valueType = grid[i][5]; 
                   row.value1 = grid[i][6]; 
                   row.value2 = grid[i][7]; 
                   row.value3 = grid[i][8]; 
            rowList.Add(row);
        }
        isLoaded = true;
    }
    public int NumRows()
    {
        return rowList.Count;
    }

    /// <summary>
    /// A negative i is not caught here and makes the List indexer throw.
    /// </summary>
    public Row GetAt(int i)
    {
        if (rowList.Count <= i)
            return null;
        return rowList[i];
    }

    public Row Find_index(string find)
    {
        return rowList.Find(x => x.index == find);
    }
    /// <summary>
    /// Always returns a new list, empty rather than null when nothing matches.
    /// </summary>
    public List<Row> FindAll_index(string find)
    {
        return rowList.FindAll(x => x.index == find);
    }
    public Row Find_name(string find)
    {
        return rowList.Find(x => x.name == find);
    }
    public List<Row> FindAll_name(string find)
    {
        return rowList.FindAll(x => x.name == find);
    }
    public Row Find_prefabName(string find)
    {
        return rowList.Find(x => x.prefabName == find);
    }
    public List<Row> FindAll_prefabName(string find)
    {
        return rowList.FindAll(x => x.prefabName == find);
    }
    public Row Find_category(string find)
    {
        return rowList.Find(x => x.category == find);
    }
    public List<Row> FindAll_category(string find)
    {
        return rowList.FindAll(x => x.category == find);
    }
    public Row Find_target(string find)
    {
        return rowList.Find(x => x.target == find);
    }
    public List<Row> FindAll_target(string find)
    {
        return rowList.FindAll(x => x.target == find);
    }
    public Row Find_valueType(string find)
    {
        return rowList.Find(x => x.valueType == find);
    }
    public List<Row> FindAll_valueType(string find)
    {
        return rowList.FindAll(x => x.valueType == find);
    }
    public Row Find_value1(string find)
    {
        return rowList.Find(x => x.value1 == find);
    }
    public List<Row> FindAll_value1(string find)
    {
        return rowList.FindAll(x => x.value1 == find);
    }
    public Row Find_value2(string find)
    {
        return rowList.Find(x => x.value2 == find);
    }
    public List<Row> FindAll_value2(string find)
    {
        return rowList.FindAll(x => x.value2 == find);
    }
    public Row Find_value3(string find)
    {
        return rowList.Find(x => x.value3 == find);
    }
    public List<Row> FindAll_value3(string find)
    {
        return rowList.FindAll(x => x.value3 == find);
    }

    /// <summary>
    /// All cells stay strings exactly as parsed; callers convert value1 to value3 themselves.
    /// </summary>
    public class Row
    {
        public string index;
        public string name;
        public string prefabName;
        public string category;
        public string target;
        public string valueType;
        public string value1;
        public string value2;
        public string value3;
    }

}
