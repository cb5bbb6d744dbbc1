/*
 * Area spell that does not travel. ShotToTarget sets the owner, damage and tag rules like the
 * base, but skips the aim and the shot sound. ThrowShot snaps to the target, waits m_startDelay
 * and spawns the visual effect, then does one radius-1 sphere check. Each capsule collider in
 * range with an enemy tag gets GetDamage and a buff parented to it. The object is destroyed one
 * second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csWeaponEffect_MagicArea : csWeaponEffect {
    public float m_startDelay;
    public string m_effectPrefabName;

    Transform m_target;
    public string m_buffName = string.Empty;

    public override void ShotToTarget(GameObject owner, Transform t, int dmg, string effectName, bool bEnemy)
    {
        m_target = t;
        m_trans = transform;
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

    protected override System.Collections.IEnumerator ThrowShot()
    {
        m_trans.position = m_target.position;
        float timer = 0;
        // State 1 runs on the frame after the effect spawns, so damage lands one frame after the
        // visual.
        int state = 0; //0 == delay, 1 == OverlapSphere

        while (true)
        {
            timer += Time.deltaTime;

            if (state == 0)
            {
                if (timer > m_startDelay)
                {
                    state = 1;

                    GameObject go = Instantiate(Resources.Load("Prefabs/Effect_01/Bullet/" + m_effectPrefabName)) as GameObject;
                    go.transform.position = m_trans.position;
                    go.transform.eulerAngles = new Vector3(180, 0, 0);
                }
            }
            else if (state == 1)
            {
                Collider[] hits = Physics.OverlapSphere(m_trans.position, 1f);

                for (int i = 0; i < hits.Length; i++)
                {
                    if (hits[i].CompareTag(m_enemyTag) || hits[i].CompareTag(m_enemyTag2) || hits[i].CompareTag(m_enemyTag3))
                    {
                        // An enemy with several capsule colliders in range is damaged once per
                        // capsule.
                        if (hits[i] is CapsuleCollider)
                        {
                            hits[i].gameObject.SendMessage("GetDamage", m_dmg, SendMessageOptions.DontRequireReceiver);
                            AttachBuffToTarget(hits[i].transform);
                        }
                    }
                }

                break;
            }

            yield return null;
        }

        Destroy(gameObject, 1f);
        
    }

    protected override void AttachBuffToTarget(Transform _target = null)
    {
        // The buff goes on the collider that was hit. A missing buff name or target only logs
        // warnings.
        if (m_buffName == string.Empty || _target == null)
        {
            if (_target != null)
            {
                Debug.LogWarning("Warning #8AAS - " + _target.name);
            }

            Debug.LogWarning("Warning #8AAS - " + m_buffName);
            return;
        }

        GameObject go = Instantiate(Resources.Load("Prefabs/Buff_Debuff/" + m_buffName)) as GameObject;
        go.transform.SetParent(_target);
        go.transform.localPosition = Vector3.zero;
    }
}
