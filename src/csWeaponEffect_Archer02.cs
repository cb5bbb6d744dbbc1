/*
 * Archer projectile that can fly through walls and attach a buff prefab to its aimed target.
 * ShotToTarget stores the target before running the base setup. With m_bIgnoreWall set, background
 * hits are skipped, and OnTriggerExit sends a second GetDamage as the shot leaves an enemy.
 * Archer02MaxSkillOn turns on both wall-ignoring and penetration.
 */
using UnityEngine;

public class csWeaponEffect_Archer02 : csWeaponEffect
{
    Transform m_target;
    public string m_buffName = string.Empty;
    
    public override void ShotToTarget(GameObject owner, Transform t, int dmg, string effectName, bool bEnemy)
    {
        m_target = t;
        base.ShotToTarget(owner, t, dmg, effectName, bEnemy);
    }

    private void OnTriggerExit(Collider c)
    {
        if (m_bIgnoreWall)
        {
            if (c.isTrigger)
            {
                return;
            }

            if (c.CompareTag(m_enemyTag) || c.CompareTag(m_enemyTag2) || c.CompareTag(m_enemyTag3))
            {
                c.gameObject.SendMessage("GetDamage", m_dmg, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    protected override void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("BackgroundObject") && !m_bIgnoreWall)
        {
            if (m_owner && !m_bPenetration)
            {
                m_owner.SendMessage("ShotHitBackgroundObject", true, SendMessageOptions.DontRequireReceiver);
            }
            ShowEffectAndDestroy();
            return;
        }

        if (c.isTrigger)
        {
            return;
        }

        if (c.CompareTag(m_enemyTag) || c.CompareTag(m_enemyTag2) || c.CompareTag(m_enemyTag3))
        {
            if (m_owner && !m_bPenetration)
            {
                m_owner.SendMessage("ShotHitBackgroundObject", false, SendMessageOptions.DontRequireReceiver);
            }
            c.gameObject.SendMessage("GetDamage", m_dmg, SendMessageOptions.DontRequireReceiver);
            // The buff goes on the stored aimed target, not on the collider that was hit.
            AttachBuffToTarget();

            ShowEffectAndDestroy();
        }
    }

    protected override void AttachBuffToTarget(Transform _target = null)
    {
        // Without a buff name or a stored target, this only logs warnings and spawns nothing.
        if (m_buffName == string.Empty || m_target == null)
        {
            if (_target != null)
            {
                Debug.LogWarning("Warning #8AAS - " + _target.name);
            }
            Debug.LogWarning("Warning #8AAS..." + m_buffName);
            return;
        }

        GameObject go = Instantiate(Resources.Load("Prefabs/Buff_Debuff/" + m_buffName)) as GameObject;
        go.transform.SetParent(m_target);
        go.transform.localPosition = Vector3.zero;
    }

    public void Archer02MaxSkillOn()
    {
        m_bIgnoreWall = true;
        m_bPenetration = true;
    }
}
