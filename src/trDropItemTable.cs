/*
 * Parses a CSV text asset into Row records of five string columns and offers per-column lookups.
 * Load must run first: it rebuilds rowList, which IsLoaded, GetRowList, GetAt and the finders all
 * read. No column is converted to a number, so every search compares raw text.
 */
using System.Collections.Generic;
using UnityEngine;

public class trDropItemTable
{
    private bool isLoaded;
    private List<Row> rowList = new List<Row>();

    public trDropItemTable()
    {
    }

    public bool IsLoaded()
    {
        return isLoaded;
    }

    /// <summary>
    /// Hands out the live list, so a caller's Add or Remove changes what every finder sees.
    /// </summary>
    public List<Row> GetRowList()
    {
        return rowList;
    }

    /// <summary>
    /// The header line at grid index 0 is skipped, so a file with only a header yields zero rows
    /// yet still sets isLoaded. Columns map by position 0 to 4, so reordering the file's columns
    /// silently shifts values between fields.
    /// </summary>
    public void Load(TextAsset csv)
    {
        rowList.Clear();

        string[][] grid = CsvParser2.Parse(csv.text);
        for (int i = 1; i < grid.Length; i++)
        {
            Row row = new Row();
                   row.index = grid[i][0]; 
                   row.codeName = grid[i][1]; 
                   row.dropIndexes = grid[i][2]; 
                   row.maxDropCount = grid[i][3]; 
                   row.드랍확률만분율 = grid[i][4]; 
            rowList.Add(row);
        }
        isLoaded = true;
    }
    public int NumRows()
    {
        return rowList.Count;
    }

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
    public List<Row> FindAll_index(string find)
    {
        return rowList.FindAll(x => x.index == find);
    }
    public Row Find_codeName(string find)
    {
        return rowList.Find(x => x.codeName == find);
    }
    public List<Row> FindAll_codeName(string find)
    {
        return rowList.FindAll(x => x.codeName == find);
    }
    public Row Find_dropIndexes(string find)
    {
        return rowList.Find(x => x.dropIndexes == find);
    }
    public List<Row> FindAll_dropIndexes(string find)
    {
        return rowList.FindAll(x => x.dropIndexes == find);
    }
    /// <summary>
    /// Matching is textual: a cell of "05" is not found by "5".
    /// </summary>
    public Row Find_maxDropCount(string find)
    {
        return rowList.Find(x => x.maxDropCount == find);
    }
    public List<Row> FindAll_maxDropCount(string find)
    {
        return rowList.FindAll(x => x.maxDropCount == find);
    }
    public Row Find_드랍확률만분율(string find)
    {
        return rowList.Find(x => x.드랍확률만분율 == find);
    }
    public List<Row> FindAll_드랍확률만분율(string find)
    {
        return rowList.FindAll(x => x.드랍확률만분율 == find);
    }

    public class Row
    {
        public string index;
        public string codeName;
        public string dropIndexes;
        public string maxDropCount;
        public string 드랍확률만분율;
    }

}
