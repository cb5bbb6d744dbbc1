/*
 * Moves the player from the CnControls joystick axes each frame: input past a small dead zone sets
 * the facing and moves forward at m_stats.m_spd, and otherwise the idle animation plays. Input is
 * skipped while ignored or while a skill is casting. A target from csCharBaseBehavior overrides
 * facing with a yaw-only LookAt, and csSidekickCtrl replaces Update.
 */
using UnityEngine;
using CnControls;

public class csPlayerCtrl : MonoBehaviour {
	protected csAnimator 			m_anim;
	protected csCharStats 			m_stats;
	protected csSidekickPosManager	m_sidekickMgr;
	protected csCharBaseBehavior 	m_charBase;
	protected Transform 			m_tran;
	private bool m_bIgnoreInput;
	
	void Awake () {
		m_tran = transform;
		m_anim = gameObject.GetComponent<csAnimator>();
		m_stats = gameObject.GetComponent<csCharStats>();
		m_charBase = gameObject.GetComponent<csCharBaseBehavior>();
	}
	
	private void IgnorePlayerInput(bool bValue){
		m_bIgnoreInput = bValue;
	}

	private void SetSidekickPosManager(csSidekickPosManager mgr){
		m_sidekickMgr = mgr;
	}

	private void ChangeSidekickPos(){
		m_sidekickMgr.ChangePos();
	}

	protected virtual void Update () {
		if (m_bIgnoreInput)
			return;
		
		if (m_anim.m_skillCasting)
			return;
		
		Vector3 dir = new Vector3 ( CnInputManager.GetAxis ("Horizontal"), CnInputManager.GetAxis ("Vertical") );
		// A squared length of 0.001 means an axis length of about 0.03; smaller input counts as
		// idle.
		if ( dir.sqrMagnitude > 0.001f ) {
			// Stick Y maps to world Z.
			Vector3 heading = new Vector3(dir.x, 0, dir.y); 
			heading.Normalize();
			
			m_anim.ChangeAnimation("run");
			
			m_tran.forward = heading;
			// Because heading is normalized, the character moves m_spd units per second.
			m_tran.Translate ( new Vector3 (0, 0, m_stats.m_spd * heading.magnitude * Time.deltaTime) );
		}
		else{
			m_anim.ChangeAnimation("idle");
		}
		
		if (m_charBase.GetCurTarget() != null){
			m_tran.LookAt(m_charBase.GetCurTarget());
			m_tran.eulerAngles = new Vector3(0, m_tran.eulerAngles.y, 0);
		}

		if (Input.GetKeyDown(KeyCode.F3)){
			Debug.Log("f3");
		}
	}
}
