/*
 * Parses a CSV text asset into Row records with twenty string columns and keeps them in rowList
 * for lookup. Load is the only writer: it empties the list, skips the header line and copies cells
 * 0 through 19 by position into the Row fields in declaration order. IsLoaded, NumRows,
 * GetRowList, GetAt and the paired Find_/FindAll_ methods only read that list. The finders share
 * one pattern, a linear scan testing one field with string ==, which is ordinal and
 * case-sensitive, so lookups must pass text exactly as stored.
 */
using System.Collections.Generic;
using UnityEngine;

public class trEnemyStat
{
    private bool isLoaded;
    /// <summary>
    /// Starts empty, so before Load every finder returns null or an empty list and NumRows is 0.
    /// </summary>
    private List<Row> rowList = new List<Row>();

    public trEnemyStat()
    {
    }

    public bool IsLoaded()
    {
        return isLoaded;
    }

    /// <summary>
    /// Returns the same list instance Load fills, so changes a caller makes to it are visible to
    /// every later lookup and are discarded by the next Load.
    /// </summary>
    public List<Row> GetRowList()
    {
        return rowList;
    }

    /// <summary>
    /// Each data line must contain at least twenty cells, or grid[i][19] throws; lines with extra
    /// cells keep only the first twenty. Example: a grid of 4 lines yields 3 rows, from grid[1] to
    /// grid[3].
    /// </summary>
    public void Load(TextAsset csv)
    {
        rowList.Clear();

        string[][] grid = CsvParser2.Parse(csv.text);
        for (int i = 1; i < grid.Length; i++)
        {
            Row row = new Row();
                   row.ClassIndex = grid[i][0]; 
                   row.className = grid[i][1]; 
                   row.체력 = grid[i][2]; 
                   row.공격력 = grid[i][3]; 
                   row.공격쿨타임 = grid[i][4]; 
                   row.이동속도 = grid[i][5]; 
                   row.공격길이 = grid[i][6]; 
                   row.공격범위 = grid[i][7]; 
                   row.겉모습프리팹 = grid[i][8]; 
                   row.발사체프리펩 = grid[i][9]; 
                   row.피격이펙트 = grid[i][10]; 
                   row.STR = grid[i][11]; 
                   row.CON = grid[i][12]; 
                   row.공격타입 = grid[i][13]; 
                   row.공격타입값 = grid[i][14]; 
                   row.기본퇴치골드 = grid[i][15]; 
                   row.기본퇴치경험치 = grid[i][16]; 
                   row.기본퇴치아이템 = grid[i][17]; 
                   row.몬스터설명 = grid[i][18]; 
                   row.보스전용_스킬프리팹 = grid[i][19]; 
            rowList.Add(row);
        }
        // Reached only when every line mapped without error.
        isLoaded = true;
    }
    public int NumRows()
    {
        return rowList.Count;
    }

    /// <summary>
    /// Returns null when i is at or past the end: with 3 rows, GetAt(3) and GetAt(10) are null
    /// while GetAt(2) is the last row.
    /// </summary>
    public Row GetAt(int i)
    {
        if (rowList.Count <= i)
            return null;
        return rowList[i];
    }

    /// <summary>
    /// ClassIndex is stored as text, so Find_ClassIndex("7") does not match a cell "07"; when
    /// several rows share a value, the one nearest the top of the file wins.
    /// </summary>
    public Row Find_ClassIndex(string find)
    {
        return rowList.Find(x => x.ClassIndex == find);
    }
    /// <summary>
    /// Returns a fresh list in file order; modifying it does not change rowList, though the Row
    /// objects are shared.
    /// </summary>
    public List<Row> FindAll_ClassIndex(string find)
    {
        return rowList.FindAll(x => x.ClassIndex == find);
    }
    public Row Find_className(string find)
    {
        return rowList.Find(x => x.className == find);
    }
    public List<Row> FindAll_className(string find)
    {
        return rowList.FindAll(x => x.className == find);
    }
    public Row Find_체력(string find)
    {
        return rowList.Find(x => x.체력 == find);
    }
    public List<Row> FindAll_체력(string find)
    {
        return rowList.FindAll(x => x.체력 == find);
    }
    public Row Find_공격력(string find)
    {
        return rowList.Find(x => x.공격력 == find);
    }
    public List<Row> FindAll_공격력(string find)
    {
        return rowList.FindAll(x => x.공격력 == find);
    }
    public Row Find_공격쿨타임(string find)
    {
        return rowList.Find(x => x.공격쿨타임 == find);
    }
    public List<Row> FindAll_공격쿨타임(string find)
    {
        return rowList.FindAll(x => x.공격쿨타임 == find);
    }
    public Row Find_이동속도(string find)
    {
        return rowList.Find(x => x.이동속도 == find);
    }
    public List<Row> FindAll_이동속도(string find)
    {
        return rowList.FindAll(x => x.이동속도 == find);
    }
    public Row Find_공격길이(string find)
    {
        return rowList.Find(x => x.공격길이 == find);
    }
    public List<Row> FindAll_공격길이(string find)
    {
        return rowList.FindAll(x => x.공격길이 == find);
    }
    public Row Find_공격범위(string find)
    {
        return rowList.Find(x => x.공격범위 == find);
    }
    public List<Row> FindAll_공격범위(string find)
    {
        return rowList.FindAll(x => x.공격범위 == find);
    }
    public Row Find_겉모습프리팹(string find)
    {
        return rowList.Find(x => x.겉모습프리팹 == find);
    }
    public List<Row> FindAll_겉모습프리팹(string find)
    {
        return rowList.FindAll(x => x.겉모습프리팹 == find);
    }
    public Row Find_발사체프리펩(string find)
    {
        return rowList.Find(x => x.발사체프리펩 == find);
    }
    public List<Row> FindAll_발사체프리펩(string find)
    {
        return rowList.FindAll(x => x.발사체프리펩 == find);
    }
    public Row Find_피격이펙트(string find)
    {
        return rowList.Find(x => x.피격이펙트 == find);
    }
    public List<Row> FindAll_피격이펙트(string find)
    {
        return rowList.FindAll(x => x.피격이펙트 == find);
    }
    /// <summary>
    /// STR and CON are also compared as strings, so numeric ranges cannot be queried here; callers
    /// must filter GetRowList for that.
    /// </summary>
    public Row Find_STR(string find)
    {
        return rowList.Find(x => x.STR == find);
    }
    public List<Row> FindAll_STR(string find)
    {
        return rowList.FindAll(x => x.STR == find);
    }
    public Row Find_CON(string find)
    {
        return rowList.Find(x => x.CON == find);
    }
    public List<Row> FindAll_CON(string find)
    {
        return rowList.FindAll(x => x.CON == find);
    }
    public Row Find_공격타입(string find)
    {
        return rowList.Find(x => x.공격타입 == find);
    }
    public List<Row> FindAll_공격타입(string find)
    {
        return rowList.FindAll(x => x.공격타입 == find);
    }
    public Row Find_공격타입값(string find)
    {
        return rowList.Find(x => x.공격타입값 == find);
    }
    public List<Row> FindAll_공격타입값(string find)
    {
        return rowList.FindAll(x => x.공격타입값 == find);
    }
    public Row Find_기본퇴치골드(string find)
    {
        return rowList.Find(x => x.기본퇴치골드 == find);
    }
    public List<Row> FindAll_기본퇴치골드(string find)
    {
        return rowList.FindAll(x => x.기본퇴치골드 == find);
    }
    public Row Find_기본퇴치경험치(string find)
    {
        return rowList.Find(x => x.기본퇴치경험치 == find);
    }
    public List<Row> FindAll_기본퇴치경험치(string find)
    {
        return rowList.FindAll(x => x.기본퇴치경험치 == find);
    }
    public Row Find_기본퇴치아이템(string find)
    {
        return rowList.Find(x => x.기본퇴치아이템 == find);
    }
    public List<Row> FindAll_기본퇴치아이템(string find)
    {
        return rowList.FindAll(x => x.기본퇴치아이템 == find);
    }
    public Row Find_몬스터설명(string find)
    {
        return rowList.Find(x => x.몬스터설명 == find);
    }
    public List<Row> FindAll_몬스터설명(string find)
    {
        return rowList.FindAll(x => x.몬스터설명 == find);
    }
    /// <summary>
    /// The last finder pair follows the same first-match and all-matches rules as those above.
    /// </summary>
    public Row Find_보스전용_스킬프리팹(string find)
    {
        return rowList.Find(x => x.보스전용_스킬프리팹 == find);
    }
    public List<Row> FindAll_보스전용_스킬프리팹(string find)
    {
        return rowList.FindAll(x => x.보스전용_스킬프리팹 == find);
    }

    /// <summary>
    /// A plain holder with public mutable fields; edits to a Row returned by any finder change the
    /// stored table entry.
    /// </summary>
    public class Row
    {
        public string ClassIndex;
        public string className;
        public string 체력;
        public string 공격력;
        public string 공격쿨타임;
        public string 이동속도;
        public string 공격길이;
        public string 공격범위;
        public string 겉모습프리팹;
        public string 발사체프리펩;
        public string 피격이펙트;
        public string STR;
        public string CON;
        public string 공격타입;
        public string 공격타입값;
        public string 기본퇴치골드;
        public string 기본퇴치경험치;
        public string 기본퇴치아이템;
        public string 몬스터설명;
        public string 보스전용_스킬프리팹;
    }

}
