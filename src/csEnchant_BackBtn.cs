/*
 * Wires this Button's click to the assigned csEnchant_PosManager's OnBackButton, and removes the
 * listeners on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class csEnchant_BackBtn : MonoBehaviour
{
    Button m_button;
    public csEnchant_PosManager m_mgr;

    private void Awake()
    {
        m_button = GetComponent<Button>();
        m_button.onClick.AddListener(OnBackButton);
    }
    private void OnDestroy()
    {
        m_button.onClick.RemoveAllListeners();
    }

	void OnBackButton()
    {
        m_mgr.OnBackButton();
    }
}
