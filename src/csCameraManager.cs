/*
 * Copies the main camera's field of view, rotation and position onto the UI camera at startup.
 * Each LateUpdate then keeps the rig at its starting height, lined up with the target's x and 17.9
 * units behind its z, unless following is stopped.
 */
using UnityEngine;

public class csCameraManager : MonoBehaviour
{
	public Transform m_target;

	public Camera m_mainCam;

	public Camera m_UICam;

	public Camera m_watchSkillCam;

	public Collider m_camCollider;

	public Transform m_tran;

	public bool m_bStopFollow;

	private bool m_bSwitch;

	public float m_y;

	private void Awake()
	{
		m_UICam.fieldOfView = m_mainCam.fieldOfView;
		m_UICam.transform.localRotation = m_mainCam.transform.localRotation;
		m_UICam.transform.localPosition = m_mainCam.transform.localPosition;
		m_tran = base.transform;
		m_y = m_tran.localPosition.y;
	}

	private void SetTarget(Transform t)
	{
		m_target = t;
	}

	public void MoveToEnemy(Transform enemy, Transform fire)
	{
	}

	private void LateUpdate()
	{
		if (m_target && !m_bStopFollow)
		{
			m_tran.localPosition = new Vector3(m_target.transform.position.x, m_y, m_target.transform.position.z - 17.9f);
		}
	}
}
