using UnityEngine;

/// <summary>
/// Rogue 02's max-level skill: a mirror image beside its owner (0 left, 1 right) that shoots the
/// owner's shot at the owner's target for the skill's time. Its stats are a copy of the owner's
/// under the class name "rogue's mirror", which gains no experience.
/// </summary>
public class csRogueSkill_Mirrors : MonoBehaviour
{
	public float m_duration = 7f;
	public float m_sideDist = 1f;

	private csPlayerAI m_owner;
	private csCharStats m_stats;
	private Transform m_trans;
	private bool m_bStarted = false;

	public void InitMirrors( csPlayerAI owner, csCharStats stats, int side )
	{
		m_trans = transform;
		m_owner = owner;

		m_trans.localPosition = ( side == 0 ? Vector3.left : Vector3.right ) * m_sideDist;
		m_trans.localEulerAngles = Vector3.zero;

		m_stats = GetComponent<csCharStats>();

		m_stats.m_classname = "rogue's mirror";
		m_stats.m_level = stats.m_level;
		m_stats.m_maxHp = stats.m_maxHp;
		m_stats.m_curHp = stats.m_maxHp;
		m_stats.m_dmg = stats.m_dmg;
		m_stats.m_atkCooltime = stats.m_atkCooltime;
		m_stats.m_curAtkCooltime = 0f;
		m_stats.m_range_dist = stats.m_range_dist;
		m_stats.m_range_angle = stats.m_range_angle;
		m_stats.m_atk_prefabName = stats.m_atk_prefabName;
		m_stats.m_atk_effectName = stats.m_atk_effectName;

		m_bStarted = true;
		print("rogue's mirror " + side + " : " + owner.name);
		Destroy(gameObject, m_duration);
	}

	private void Update()
	{
		if( !m_bStarted )
			return;

		if( m_owner == null )
		{
			m_bStarted = false;
			Destroy(gameObject);
			return;
		}

		m_stats.m_curAtkCooltime -= Time.deltaTime;

		Transform target = m_owner.GetCurTarget();
		if( target == null || target.CompareTag("Untagged") )
			return;

		m_trans.LookAt(target);
		m_trans.eulerAngles = new Vector3(0f, m_trans.eulerAngles.y, 0f);

		if( m_stats.m_curAtkCooltime > 0f )
			return;
		m_stats.m_curAtkCooltime = m_stats.m_atkCooltime;
		MakeShot(target);
	}

	private void MakeShot( Transform target )
	{
		GameObject prefab = Resources.Load("Prefabs/Effect_01/Bullet/" + m_stats.m_atk_prefabName) as GameObject;
		if( prefab == null )
		{
			print(m_stats.m_atk_prefabName + " is null");
			return;
		}

		GameObject eff = GameObject.Instantiate(prefab);
		eff.transform.position = m_trans.position + new Vector3(0f, 0.2f, 0f);
		eff.GetComponent<csWeaponEffect>().ShotToTarget(gameObject, target, m_stats.m_dmg, m_stats.m_atk_effectName, false);
	}
}
