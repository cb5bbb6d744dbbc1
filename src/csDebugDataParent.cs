/*
 * Builds a debug text panel from the Player-tagged object's csCharStats and the global stat
 * multipliers in CurrentData; the panel hides itself on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class csDebugDataParent : MonoBehaviour
{
    /// <summary>
    /// debug 상단UI 내용 정의
    /// </summary>
    public Text m_text;

    private void Start()
    {
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        // Cancels any pending Invoke calls on this behaviour, such as a scheduled UpdateData.
        CancelInvoke();
    }

    private void UpdateData()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        // With no Player-tagged object, returns and leaves the text as it was.
        if (player == null) return;
        csCharStats stat = player.GetComponent<csCharStats>();

        string str1 = "주인공의 현재 레벨 : " + stat.m_level;
        string str2 = "기본공격력 : " + stat.m_ori_dmg + "\n장비공격력 : " + stat.m_item_atk;
        string str3 =
            "경험치 계수 : " + csSingleton<CurrentData>.instance.globalStat_xpPercent +
            "\n공격력 계수 : " + csSingleton<CurrentData>.instance.globalStat_atkPercent +
            "\nmaxHP 계수 : " + csSingleton<CurrentData>.instance.globalStat_maxHpPercent +
            "\n골드 보정 : " + csSingleton<CurrentData>.instance.globalStat_goldPercent +
            "\n체력 리젠 : " + csSingleton<CurrentData>.instance.globalStat_hpTickHeal;
        string str4 = "최종 공격력 : " + stat.m_dmg + "\n최종 max체력 : " + stat.m_maxHp + "\n";

        // Sections are level, base and equipment attack, global multipliers, then final attack and
        // max HP, separated by blank lines.
        m_text.text = str1 + "\n\n" + str2 + "\n\n" + str3 + "\n\n" + str4;
    }
}
