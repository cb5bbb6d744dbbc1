using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Battle scene manager (tag GameSceneManager). Offers the player one continue per battle through
/// the continue canvas, which waits hidden; m_btn_continue calls OnClickContinue and the canvas's back
/// button OnClickBack.
/// </summary>
public class csGameSceneManager : MonoBehaviour
{
	public csCanvasContinue m_canvasContinue;
	public Button m_btn_continue;

	[SerializeField]
	private bool m_bContinueUsed = false;
	[SerializeField]
	private bool m_bWaitContinue = false;

	private void Start()
	{
		m_canvasContinue.m_btn_back.onClick.AddListener(OnClickBack);
		m_btn_continue.onClick.AddListener(OnClickContinue);
	}

	/// <summary>
	/// Called when the player dies. The first death of the battle shows the continue canvas, stops
	/// the enemies (ResurrectPlayer lets them go again) and returns true; a later death returns
	/// false.
	/// </summary>
	public bool TryContinue()
	{
		if( m_bContinueUsed )
		{
			print("continue already used.");
			return false;
		}

		if( m_canvasContinue == null )
		{
			Debug.LogWarning("csGameSceneManager : no continue canvas, no continue.");
			return false;
		}

		m_bContinueUsed = true;
		m_bWaitContinue = true;
		csSingleton<CurrentData>.instance.m_bEnemyStop = true;

		// The canvas waits hidden; it must be active to receive the message.
		m_canvasContinue.gameObject.SetActive(true);
		m_canvasContinue.SendMessage("StartContinue");
		return true;
	}

	public void OnClickContinue()
	{
		Answer(true);
	}

	public void OnClickBack()
	{
		Answer(false);
	}

	/// <summary>
	/// The player's answer goes to the waiting hero (ContinueResult) and to the canvas.
	/// </summary>
	private void Answer( bool bContinue )
	{
		if( m_bWaitContinue == false )
			return;
		m_bWaitContinue = false;
		print("continue : " + (bContinue ? "OK" : "NO"));

		GameObject waiter = GameObject.FindGameObjectWithTag("WaitContinue");
		if( waiter )
			waiter.SendMessage("ContinueResult", bContinue);

		m_canvasContinue.SendMessage(bContinue ? "OnContinue_OK" : "OnContinue_NO");
	}
}
