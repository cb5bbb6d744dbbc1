/*
 * Turns the toggle states of the child objects into a position selection and broadcasts use or
 * no-use state to the position buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class csEnchant_FormationGroup : MonoBehaviour
{
    public csEnchant_PosManager m_posManager;
    public void OnToggleChanged()
    {
        // Picks the first child whose Toggle is on; if none is on, nothing is selected. Every
        // child needs a Toggle.
        int tIndex = -1;
        for(int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<Toggle>().isOn) { tIndex = i; break; }
        }
        if(tIndex != -1)
            m_posManager.OnSelected(tIndex);
    }

    public void OnCheckedNoUse(int index, bool bUse)
    {
        // bUse true sends TurnOffState, which shows the matching button's no-use marker; false
        // sends TurnOnState, which hides it.
        if (bUse) BroadcastMessage("TurnOffState", index, SendMessageOptions.DontRequireReceiver); //Dont == 메세지를 받을 놈있으면 받으라는?
        else BroadcastMessage("TurnOnState", index, SendMessageOptions.DontRequireReceiver);
    }
}
