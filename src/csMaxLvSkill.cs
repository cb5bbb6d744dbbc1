using UnityEngine;

/// <summary>
/// Keeps the max-level skill of the character's class (만렙스킬 column of the player table).
/// </summary>
public class csMaxLvSkill : MonoBehaviour
{
	public string m_className = string.Empty;
	public string m_skillName = string.Empty;

	public void LoadSkill( string className )
	{
		m_className = className;
		m_skillName = string.Empty;

		trPlayersStat table = csSingleton<TableManager>.instance.m_playerStat;
		if( table == null )
		{
			Debug.LogWarning("csMaxLvSkill : player table is not loaded.");
			return;
		}

		trPlayersStat.Row row = table.Find_클래스(className);
		if( row == null )
		{
			Debug.LogWarning("csMaxLvSkill : no class " + className);
			return;
		}
		m_skillName = row.만렙스킬;
	}
}
