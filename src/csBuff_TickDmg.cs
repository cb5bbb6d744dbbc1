/*
 * Deals m_dmg to the parent's csCharBaseBehavior every m_tickTime seconds from the start, with a
 * hit effect each tick. For example, m_endTickTime 3 with m_tickTime 1 gives 3 ticks.
 */
using UnityEngine;

public class csBuff_TickDmg : csBuff
{
	protected override void Start()
	{
		InvokeRepeating("OnProcess", 0f, m_tickTime);
	}

	protected override void OnProcess()
	{
		base.transform.parent.gameObject.GetComponent<csCharBaseBehavior>().GetDamage(m_dmg);
		GameObject hitEffect = Object.Instantiate(Resources.Load("Prefabs/Effect_01/Bullet_hit/" + m_dmgEffectName)) as GameObject;
		hitEffect.transform.position = base.transform.position;
		m_endTickTime -= m_tickTime;
		if (m_endTickTime <= 0f)
		{
			CancelInvoke();
			Object.Destroy(base.gameObject, 0.05f);
		}
	}
}
