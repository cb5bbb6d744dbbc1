/*
 * Keeps current and maximum point counts for display in m_text.
 */
using UnityEngine;
using UnityEngine.UI;

public class csEnchant_Points : MonoBehaviour
{
    /// <summary>
    /// 보유중인 포인트 표기.
    /// </summary>
    public Text m_text;

    int m_curPoint = 0;
    int m_maxPoint = 0;

    void RefreshPoints()
    {

    }

    void ChangePoint(int cur)
    {
        m_curPoint = cur;
    }

    /// <summary>
    /// True only when the current count is strictly greater than the maximum; both start at 0.
    /// </summary>
    public bool IsPointOver()
    {
        if (m_curPoint > m_maxPoint) return true;
        return false;
    }


}
