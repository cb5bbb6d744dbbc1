/*
 * Drives an Animator through bool parameters. Most DoAnimation_ methods first clear every state
 * bool through CancelAllAnimation and then raise one. ChangeAnimation swaps only the bool named in
 * m_lastAniName. Attacks store a callback that OnAttack runs; OnAttackDone counts down rapid shots
 * and resets speed when they are used up.
 */
using System;
using UnityEngine;

public class csAnimator : MonoBehaviour
{
	/// <summary>
	/// Name of the bool last raised by ChangeAnimation; it is also restored by
	/// StopAnimation_Attack.
	/// </summary>
	public string m_lastAniName = "idle";

	private Animator m_anim;

	private Action m_onAttack;

	/// <summary>
	/// Shots left in a rapid attack; while it is above zero, OnAttack keeps the callback for the
	/// next shot.
	/// </summary>
	private int m_rapid;

	public AudioClip 공격효과음;

	public AudioClip 랜덤_공격효과음_기합같은거;

	public bool m_skillCasting;

	public bool m_bEnemy;

	private void Awake()
	{
		// Without an Animator this object destroys itself, since every method uses m_anim.
		m_anim = gameObject.GetComponent<Animator>();
		if (m_anim == null)
		{
			print("error #A0001");
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void DoAnimation_Stun(bool bValue = true)
	{
		CancelAllAnimation();
		m_anim.SetBool("stun", bValue);
	}

	public void DoAnimation_Die()
	{
		CancelAllAnimation();
		m_anim.SetBool("die", true);
	}

	public void DoAnimation_Sit()
	{
		CancelAllAnimation();
		m_anim.SetBool("sit", true);
	}

	public void DoAnimation_Stand()
	{
		CancelAllAnimation();
		m_anim.SetBool("stand", true);
	}

	public void DoAnimation_Resurrect()
	{
		CancelAllAnimation();
		m_anim.SetBool("die", false);
		m_anim.SetBool("idle", true);
	}

	public void DoAnimation_Victory()
	{
		CancelAllAnimation();
		m_anim.SetBool("victory", true);
	}

	public void StopAnimation_Attack()
	{
		m_anim.speed = 1f;
		m_anim.SetBool("attack", false);
		m_anim.SetBool(m_lastAniName, true);
	}

	private void CancelAllAnimation()
	{
		m_anim.SetBool("idle", false);
		m_anim.SetBool("attack", false);
		m_anim.SetBool("run", false);
		m_anim.SetBool("stun", false);
		m_anim.SetBool("die", false);
		// For enemies, sit, stand and victory are left untouched.
		if (!m_bEnemy)
		{
			m_anim.SetBool("sit", false);
			m_anim.SetBool("stand", false);
			m_anim.SetBool("victory", false);
		}
	}

	public void ChangeAnimation(string aniName)
	{
		// Does nothing when the name is unchanged; the bools set by the DoAnimation_ methods are
		// not cleared here.
		if (m_lastAniName != aniName)
		{
			m_anim.speed = 1f;
			m_anim.SetBool(m_lastAniName, false);
			m_anim.SetBool(aniName, true);
			m_lastAniName = aniName;
		}
	}

	public void DoAnimation_Attack(Action onAttack, float atkSpd, int rapidShot = 0)
	{
		CancelAllAnimation();
		// Slower attack speed plays faster, e.g. atkSpd 0.5 gives speed 2.5, and 1 or more gives
		// 1; a rapid shot overrides this with 4.
		if (atkSpd < 1f)
		{
			m_anim.speed = 3f - atkSpd;
		}
		else
		{
			m_anim.speed = 1f;
		}
		if (rapidShot > 0)
		{
			m_rapid = rapidShot;
			m_anim.speed = 4f;
		}
		m_anim.SetBool("attack", true);
		m_onAttack = onAttack;
	}

	public void DoAnimation_20LvSkill()
	{
		m_skillCasting = true;
		CancelAllAnimation();
		m_anim.SetBool("skill", true);
	}

	public void OnSkillDone()
	{
		print("on skill done :" + base.name);
		m_skillCasting = false;
		m_anim.speed = 1f;
		m_anim.SetBool("skill", false);
		m_anim.SetBool("idle", true);
		// Resetting to idle keeps the next ChangeAnimation clearing the right bool.
		m_lastAniName = "idle";
	}

	public void OnAttack()
	{
		if (공격효과음)
		{
			csSingleton<DeviceManager>.instance.PlaySound(공격효과음);
		}
		// Range(0, 10) returns 0 to 9, so only 9 passes: a 1 in 10 chance.
		if ((UnityEngine.Random.Range(0, 10) > 8) && 랜덤_공격효과음_기합같은거)
		{
			csSingleton<DeviceManager>.instance.PlaySound(랜덤_공격효과음_기합같은거);
		}
		if (m_onAttack != null)
		{
			m_onAttack();
		}
		if (m_rapid <= 0)
		{
			m_onAttack = null;
		}
	}

	public void OnAttackDone()
	{
		// E.g. with rapidShot 3, the callback survives three OnAttackDone calls before m_rapid
		// reaches 0 and the attack bool drops.
		m_rapid--;
		if (m_rapid <= 0)
		{
			m_anim.speed = 1f;
			m_anim.SetBool("attack", false);
			m_rapid = 0;
		}
	}

	public void OnDamaged()
	{
	}

	private void StopDamage()
	{
	}
}
