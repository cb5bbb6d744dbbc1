using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stat of one formation slot. It must be a direct child of a csEnchant_Parent_StatModifier;
/// statName is HP, ATK, ANGLE, SPD or ATKSPD. The + / - buttons call OnPlus / OnMinus.
/// </summary>
public class csEnchant_StatModifier : MonoBehaviour
{
    public string statName;
    public Text m_text;

    public int m_minStep = 0;
    public int m_maxStep = 10;

    int m_slot = -1; // -1: no slot shown.
    int m_step = 0;

    public void InitStat(_position posData, int slot)
    {
        m_slot = slot;

        switch (statName)
        {
            case "HP": m_step = posData.stepHp; break;
            case "ATK": m_step = posData.stepAtk; break;
            case "ANGLE": m_step = posData.stepAngle; break;
            case "SPD": m_step = posData.stepSpd; break;
            case "ATKSPD": m_step = posData.stepAtkSpd; break;
            default:
                Debug.LogWarning("csEnchant_StatModifier : unknown stat " + statName);
                m_step = 0;
                break;
        }

        RefreshText();
    }

    public void ClearStat()
    {
        m_slot = -1;
        m_step = 0;
        if (m_text) m_text.text = string.Empty;
    }

    public void OnPlus()
    {
        ChangeStep(m_step + 1);
    }

    public void OnMinus()
    {
        ChangeStep(m_step - 1);
    }

    /// <summary>
    /// Keeps the step within m_minStep..m_maxStep and tells the parent the new step.
    /// </summary>
    void ChangeStep(int step)
    {
        if (m_slot < 0) return;

        step = Mathf.Clamp(step, m_minStep, m_maxStep);
        if (step == m_step) return;

        m_step = step;
        RefreshText();

        transform.parent.GetComponent<csEnchant_Parent_StatModifier>().OnStepChanged(m_step, m_slot, statName);
    }

    void RefreshText()
    {
        if (m_text) m_text.text = m_step.ToString();
    }
}
