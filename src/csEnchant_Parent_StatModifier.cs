/*
 * Passes position data to every child csEnchant_StatModifier and relays their step changes to
 * csEnchant_PosManager.
 */
using UnityEngine;

public class csEnchant_Parent_StatModifier : MonoBehaviour
{
    csEnchant_PosManager m_manager;

    public void SetPosManager(csEnchant_PosManager posMgr)
    {
        m_manager = posMgr;
    }

    public void InitStatModifier(_position posData, int index)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<csEnchant_StatModifier>().InitStat(posData, index);
        }
    }

    public void OnStepChanged(float v, int index, string statName)
    {
        //v는 간단한 호출값... index는 mgr의 몇번 position값인가
        //mgr에가서 해당포지션 데이터를 메모리단에서 일단 변경.. 하면 됨.

        m_manager.OnStepChanged((int)v, index, statName);
    }
    
    public void ClearStatModifier()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<csEnchant_StatModifier>().ClearStat();
        }
    }
}
