/*
 * Shows or hides a no-use marker child when a broadcast index matches m_index.
 */
using UnityEngine;
using UnityEngine.UI;

public class csEnchant_PosButton : MonoBehaviour
{
    GameObject m_noUse;
    public int m_index;
    public Text m_label;
    private void Awake()
    {
        // Uses the child whose name contains no; if several do, the last one wins, and if none
        // does, m_noUse stays null.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name.Contains("no"))
            {
                m_noUse = transform.GetChild(i).gameObject;
                m_noUse.SetActive(false); // 사용하는 상태로...
            }
        }
    }

    /// <summary>
    /// Called by name through BroadcastMessage, so the name and the int parameter must stay as they
    /// are.
    /// </summary>
    void TurnOnState (int index )
    {
        if(index == m_index)
        {
            m_noUse.SetActive(false);
        }
        
    }

    void TurnOffState(int index)
    {
        if (index == m_index)
        {
            m_noUse.SetActive(true);
        }

    }
}
