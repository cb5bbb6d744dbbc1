/*
 * Replaces player input for a rescued sidekick, which follows its assigned slot transform with a
 * NavMeshAgent. StartSidekick must run before Update does anything, since it sets the slot, the
 * leash radius from the slot's SphereCollider, the manager and the agent. Start retags the object
 * "Sidekick_Rescued", applies item effects and counts rescues in PlayerPrefs for achievements.
 */
using UnityEngine;
using CnControls;

public class csSidekickCtrl : csPlayerCtrl {
	private Transform m_myPosition;
	private float m_positionBound;
	private csSidekickPosManager m_mgr;
	private int m_index;

	private UnityEngine.AI.NavMeshAgent m_agent;

	private void Start () {
		GetComponent<CapsuleCollider>().enabled = true;
		GetComponent<csCharBaseBehavior>().ShowHpBar();
		gameObject.tag = "Sidekick_Rescued";
		csSingleton<CurrentData>.instance.ApplyItemEffectToNewSidekick(gameObject);
		// The counter persists across sessions; achievements fire only at exactly 1 and 1000.
		int newValue = PlayerPrefs.GetInt("SR_COUNT_SIDEKICK_RESCUE", 0) + 1;
		PlayerPrefs.SetInt("SR_COUNT_SIDEKICK_RESCUE", newValue);

		if (newValue == 1)
			csSingleton<GPGSMng>.instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_SIDEKICK_FIRST");
		else if (newValue == 1000)
			csSingleton<GPGSMng>.instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_SIDEKICK_1000");
	}

	private void OnEnable(){
		SendMessage("LoadSkill", GetComponent<csCharStats>().m_classname);
	}

	public int GetMyIndex(){
		return m_index;
	}

	private void SidekickHasDie(){
		m_mgr.GetComponent<csSidekickPosManager>().SidekickHasDie(m_index, gameObject);
	}

	public void StartSidekick(Transform myPos, int index){
		m_index = index;
		m_myPosition = myPos;
		m_positionBound = m_myPosition.GetComponent<SphereCollider>().radius;
		m_mgr = m_myPosition.parent.GetComponent<csSidekickPosManager>();
		GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
		m_agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		m_agent.speed = GetComponent<csCharStats>().m_spd;
		transform.name = "sidekick (rescued)";
	}

	protected override void Update () {
		if (csSingleton<CurrentData>.instance.m_bSidekickStop){
			m_agent.enabled = true;
			return;
		}
		
		if (m_anim.m_skillCasting){
			return;
		}
		
		// position manager를 가지고 있지 않으면 무시
		if (!m_myPosition)
			return;
		
		bool bCatchUp = false;

		// It chases when outside the slot radius or when it has no target; with radius 2, a
		// squared distance of 5 is greater than 4, so it chases even while fighting.
		float sqrDist = (m_myPosition.position - m_tran.position).sqrMagnitude;

		// 거리가 너무 멀어지면 추적 시작
		if (sqrDist > m_positionBound * m_positionBound || !m_charBase.GetCurTarget())
			bCatchUp = true;
		
		
		// Within 0.1 units (squared 0.01) it stops and disables the agent so it stays in place.
		if (sqrDist > 0.01f && bCatchUp){
			m_agent.enabled = true;
			m_anim.ChangeAnimation("run");
			m_agent.SetDestination(m_myPosition.position);
		}
		else{
			m_agent.enabled = false;
			m_anim.ChangeAnimation("idle");
		}
		
		// Without a target, it faces the slot's forward direction.
		if (m_charBase.GetCurTarget())
			m_tran.LookAt(m_charBase.GetCurTarget());
		else
			m_tran.LookAt(m_myPosition.position + m_myPosition.forward);
	}
}
