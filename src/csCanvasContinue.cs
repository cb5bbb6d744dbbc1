/*
 * Shows a countdown overlay. StartContinue sets the text to 5 and shows the panel. Each full
 * second, Update lowers the number and raises the image alpha by 0.1 from 0.6; at 0 the back
 * button appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class csCanvasContinue : MonoBehaviour
{
	public Text m_text;

	public Image m_image;

	public Button m_btn_back;

	private bool m_bCount;

	private float m_timer;

	private void StartContinue()
	{
		print("start continue");
		m_text.text = "5";
		m_timer = 0f;
		m_image.color = new Color(0f, 0f, 0f, 0.6f);
		base.gameObject.SetActive(true);
		m_bCount = true;
	}

	private void OnContinue_OK()
	{
		m_bCount = false;
		base.gameObject.SetActive(false);
	}

	private void OnContinue_NO()
	{
		m_bCount = false;
	}

	private void Update()
	{
		if (m_bCount)
		{
			m_timer += Time.deltaTime;
			if (m_timer >= 1f)
			{
				m_timer = 0f;
				m_image.color = new Color(0f, 0f, 0f, m_image.color.a + 0.1f);
				// The displayed text is the counter itself, parsed back each second.
				m_text.text = (int.Parse(m_text.text) - 1).ToString();
				if (m_text.text == "0")
				{
					m_bCount = false;
					m_btn_back.gameObject.SetActive(true);
				}
			}
		}
	}
}
