using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stage rows. No code reads a stage column yet, so each row keeps its cells unnamed, in sheet
/// order.
/// </summary>
public class trStageInfo
{
    private bool isLoaded;
    private List<Row> rowList = new List<Row>();

    public trStageInfo()
    {
    }

    public void Load(TextAsset csv)
    {
        // Reloading replaces the rows instead of adding to them.
        rowList.Clear();

        string[][] grid = CsvParser2.Parse(csv.text);
        // The header row is skipped.
        for (int i = 1; i < grid.Length; i++)
        {
            Row row = new Row();
                   row.cells = grid[i]; 
            rowList.Add(row);
        }
        isLoaded = true;
    }

    public class Row
    {
        public string[] cells;
    }

}
