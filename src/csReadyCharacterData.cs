using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the entered hero's class, level, HP and attack, read from the player table at its level.
/// </summary>
public class csReadyCharacterData : MonoBehaviour
{
	public Text m_className;
	public Text m_level;
	public Text m_hp;
	public Text m_atk;

	/// <summary>
	/// index is the hero's slot in CurrentData.m_charInfo; -1 (no hero entered) clears the texts.
	/// </summary>
	public void SetCharacterData(int index, Transform hero)
	{
		if (index < 0 || index >= csSingleton<CurrentData>.instance.m_charInfo.Length)
		{
			SetTexts(string.Empty, string.Empty, string.Empty, string.Empty);
			return;
		}

		string className = csSingleton<CurrentData>.instance.m_charInfo[index].className;
		int level = csSingleton<CurrentData>.instance.m_charInfo[index].level;

		trPlayersStat.Row row = csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(className).Find(x => x.레벨.Equals(level.ToString()));

		if (row == null)
		{
			Debug.LogWarning("csReadyCharacterData : no stat row " + className + " Lv " + level.ToString());
			SetTexts(className, level.ToString(), string.Empty, string.Empty);
			return;
		}

		SetTexts(className, level.ToString(), row.체력, row.공격력);
	}

	void SetTexts(string className, string level, string hp, string atk)
	{
		if (m_className) m_className.text = className;
		if (m_level) m_level.text = level;
		if (m_hp) m_hp.text = hp;
		if (m_atk) m_atk.text = atk;
	}
}
