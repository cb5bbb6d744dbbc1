/*
 * Base for timed effects placed under a character; OnCancelProcess stops pending invokes and
 * destroys the object after 0.05 seconds.
 */
using UnityEngine;

public class csBuff : MonoBehaviour
{
	public float m_tickTime;

	public float m_endTickTime;

	public int m_dmg;

	public string m_dmgEffectName;

	protected virtual void Start()
	{
	}

	protected virtual void OnProcess()
	{
	}

	public virtual void OnCancelProcess()
	{
		CancelInvoke();
		UnityEngine.Object.Destroy(base.gameObject, 0.05f);
	}
}
