/*
 * Spread-shot projectile. With m_bMainshot set, ShotToTarget spawns m_nWay copies from the mirror
 * prefab at this position, fires each at the target and turns each to a fanned direction. It then
 * restores its own aim and flies like the base shot. csWeaponEffect_Rogue02 adds nothing to the
 * base.
 */
using UnityEngine;

public class csWeaponEffect_Rogue01 : csWeaponEffect
{
    public int m_nWay;
    public int m_angle;
    public bool m_bMainshot;
    public string m_mirrorPrefabName;

    public override void ShotToTarget(GameObject owner, Transform t, int dmg, string effectName, bool bEnemy)
    {
        m_trans = transform;

        // An empty or null name falls back to the default bullet path. Any other name is prefixed
        // with the bullet folder.
        if (m_mirrorPrefabName == string.Empty || m_mirrorPrefabName == null)
        {
            m_mirrorPrefabName = "Prefabs/Effect_01/Bullet/archer_Default01";
        }
        else
        {
            m_mirrorPrefabName = "Prefabs/Effect_01/Bullet/" + m_mirrorPrefabName;
        }

        if (m_bMainshot)
        {
            Vector3 targetLookat = new Vector3(0f, 0.2f, 0f);
            m_trans.LookAt(t.position + targetLookat);


            for (int i = 0; i < m_nWay; i++)
            {
                GameObject go = Instantiate(Resources.Load(m_mirrorPrefabName)) as GameObject;
                go.transform.position = m_trans.position;
                go.GetComponent<csWeaponEffect>().ShotToTarget(owner, t, dmg, effectName, bEnemy);

                float angle = 0;

                // Rotations accumulate on this transform, alternating sides with growing steps.
                // Example: with m_angle 10, the turns are +10, -20, +30 and -40, giving headings
                // of 10, -10, 20 and -20 from the aim.
                if (i % 2 == 0)
                {
                    angle = (i + 1) * m_angle;
                }
                else
                {
                    angle = (i + 1) * -m_angle;
                }

                m_trans.Rotate(0, angle, 0);
                // Overwrites the aim set by the copy's own ShotToTarget, so the copy flies along
                // this fanned direction.
                go.transform.forward = m_trans.forward;
            }

            // Restores this projectile's aim at the target after the fan.
            m_trans.LookAt(t.position + targetLookat);
        }

        m_owner = owner;
        m_dmg = dmg;
        m_effect = effectName;
        m_bAmIEnemy = bEnemy;

        m_enemyTag = t.tag;
        gameObject.tag = "Bullet_Player";

        if (m_bAmIEnemy)
        {
            m_enemyTag = "Player";
            m_enemyTag2 = "Sidekick_Rescued";
            m_enemyTag3 = "TheEvilObject";
            gameObject.tag = "Bullet_Enemy";
        }
        
        StartCoroutine(ThrowShot());
    }
}


public class csWeaponEffect_Rogue02 : csWeaponEffect
{
}
