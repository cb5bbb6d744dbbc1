/*
 * Applies a hold to the parent character through OnStatusEffects for m_duration seconds. It
 * destroys itself at once if refused, otherwise it cancels after the duration.
 */
using UnityEngine;

public class csBuff_CurseHold : csBuff
{
	public float m_duration;

	protected override void Start()
	{
		OnProcess();
	}

	protected override void OnProcess()
	{
		if (!base.transform.parent.gameObject.GetComponent<csCharBaseBehavior>().OnStatusEffects("wizard01", m_duration))
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			Invoke("OnCancelProcess", m_duration);
		}
	}

	public void BossClearThisDebuff()
	{
		// Cancelling first stops the pending OnCancelProcess.
		print("BossClear ThisDebuff");
		CancelInvoke();
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
