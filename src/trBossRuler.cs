using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Difficulty rules for enemies: one row per difficulty, with the boss and normal-monster
/// multipliers kept as the raw cell text; callers parse them where they are read.
/// </summary>
public class trBossRuler
{
    private bool isLoaded;
    private List<Row> rowList = new List<Row>();

    public trBossRuler()
    {
    }

    public void Load(TextAsset csv)
    {
        // Reloading replaces the rows instead of adding to them.
        rowList.Clear();

        string[][] grid = CsvParser2.Parse(csv.text);
        // The header row is skipped; each data line needs at least seven cells or the loop throws.
        for (int i = 1; i < grid.Length; i++)
        {
            Row row = new Row();
                   row.난이도 = grid[i][0]; 
                   row.보스_스킬효과치 = grid[i][1]; 
                   row.보스_스킬쿨타임 = grid[i][2]; 
                   row.보스_HP배수 = grid[i][3]; 
                   row.보스_공격력배수 = grid[i][4]; 
                   row.잡몹_HP배수 = grid[i][5]; 
                   row.잡몹_공격력배수 = grid[i][6]; 
            rowList.Add(row);
        }
        isLoaded = true;
    }

    /// <summary>
    /// The difficulty is matched as text, e.g. "0"; null when no row has it.
    /// </summary>
    public Row Find_난이도(string find)
    {
        return rowList.Find(x => x.난이도 == find);
    }

    public class Row
    {
        public string 난이도;
        public string 보스_스킬효과치;
        public string 보스_스킬쿨타임;
        public string 보스_HP배수;
        public string 보스_공격력배수;
        public string 잡몹_HP배수;
        public string 잡몹_공격력배수;
    }

}
