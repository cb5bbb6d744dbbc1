/*
 * Shows a title and message with yes and no buttons; InitPopup sets the texts and stored answers,
 * and the first answer clicked closes the popup, then runs its action.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Yes / no popup (Prefabs/UI/pfPopup). Either answer runs its action, if any, and closes the popup.
/// </summary>
public class csPopup : MonoBehaviour
{
	public Text m_title;
	public Text m_message;
	public Button m_yesButton;
	public Button m_noButton;

	UnityAction m_yes;
	UnityAction m_no;
	bool m_bListening = false;
	bool m_bClosed = false;

	public void InitPopup(string title, string msg, UnityAction yes, UnityAction no)
	{
		m_title.text = title;
		m_message.text = msg;

		m_yes = yes;
		m_no = no;

		// The flag keeps a second InitPopup call from adding the listeners again, which would make
		// one click call OnYes or OnNo twice.
		if (!m_bListening)
		{
			m_yesButton.onClick.AddListener(OnYes);
			m_noButton.onClick.AddListener(OnNo);
			m_bListening = true;
		}
	}

	public void OnYes()
	{
		if (m_bClosed) return;

		// The action is read before ClosePopup clears both answers, so it still runs after Destroy
		// is requested.
		UnityAction action = m_yes;
		ClosePopup();
		if (action != null) action();
	}

	public void OnNo()
	{
		if (m_bClosed) return;

		UnityAction action = m_no;
		ClosePopup();
		if (action != null) action();
	}

	void ClosePopup()
	{
		m_bClosed = true;
		m_yes = null;
		m_no = null;
		Destroy(gameObject);
	}
}
