using UnityEngine;

/// <summary>
/// Knight's max-level skill: a morning star circles its owner for a while and knocks up every
/// enemy it touches (damage code 10001: a quarter of the enemy's max HP plus SetMorningJump).
/// </summary>
public class csMorningStar : MonoBehaviour
{
	public float m_radius = 1.2f;
	public float m_height = 0.3f;
	public float m_angleSpd = 180f; // degrees per second.
	public int m_dmg = 10001;

	private Transform m_owner;
	private Transform m_trans;
	private float m_angle = 0f;
	private float m_timer = 0f;
	private bool m_bStarted = false;

	public void Init_Morning_Star( Transform owner, float duration )
	{
		m_trans = transform;
		m_owner = owner;
		m_timer = duration;
		m_angle = 0f;
		m_bStarted = true;
		Follow();
	}

	private void Update()
	{
		if( !m_bStarted )
			return;

		m_timer -= Time.deltaTime;
		if( m_owner == null || m_timer <= 0f )
		{
			m_bStarted = false;
			Destroy(gameObject);
			return;
		}

		m_angle += m_angleSpd * Time.deltaTime;
		Follow();
	}

	private void Follow()
	{
		if( m_owner == null )
			return;
		float rad = m_angle * Mathf.Deg2Rad;
		m_trans.position = m_owner.position + new Vector3(Mathf.Cos(rad) * m_radius, m_height, Mathf.Sin(rad) * m_radius);
	}

	private void OnTriggerEnter( Collider c )
	{
		if( !m_bStarted )
			return;
		if( c.isTrigger )
			return;
		if( c.CompareTag("Enemy") )
		{
			c.gameObject.SendMessage("GetDamage", m_dmg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
