/*
 * Base projectile. ShotToTarget aims the shot, picks the tags it may hit, plays the shot sound and
 * starts ThrowShot, which moves it forward until m_destroyTime passes. OnTriggerEnter spawns a hit
 * effect on background objects and on non-trigger colliders with an enemy tag. Enemy hits also get
 * a GetDamage message and optional knockback. For non-penetrating shots, the owner is told through
 * ShotHitBackgroundObject whether the hit was background (true) or a target (false).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csWeaponEffect : MonoBehaviour
{
    public AudioClip m_sndShot;
    public AudioClip m_sndCollision;

    public float m_moveSpd;
    public float m_destroyTime;
    [SerializeField]
    protected string m_enemyTag = string.Empty;
    /// <summary>
    /// These stay "NoUse" for player shots. Enemy shots replace them with the sidekick and
    /// evil-object tags.
    /// </summary>
    protected string m_enemyTag2 = "NoUse";
    protected string m_enemyTag3 = "NoUse";


    protected string m_effect;
    protected int m_dmg;
    protected GameObject m_owner;
    protected Transform m_trans;
    protected bool m_bAmIEnemy;

    public bool m_bPenetration;
    public bool m_bIgnoreWall;
    public bool m_bKnockback;

    public virtual void ShotToTarget(GameObject owner, Transform t, int dmg, string effectName, bool bEnemy)
    {
        m_bAmIEnemy = bEnemy;

        m_trans = transform;
        m_owner = owner;
        m_dmg = dmg;
        m_effect = effectName;

        // Aims 0.2 units above the target's pivot.
        Vector3 targetLookat = new Vector3(0f, 0.2f, 0f);
        m_trans.LookAt(t.position + targetLookat);

        // A player shot hits whatever carries the target's own tag.
        m_enemyTag = t.tag;
        gameObject.tag = "Bullet_Player";

        if (m_bAmIEnemy)
        {
            m_enemyTag = "Player";
            m_enemyTag2 = "Sidekick_Rescued";
            m_enemyTag3 = "TheEvilObject";
            gameObject.tag = "Bullet_Enemy";
        }

        if (m_sndShot)
        {
            csSingleton<DeviceManager>.instance.PlaySound(m_sndShot);
        }

        StartCoroutine(ThrowShot());
    }

    protected virtual IEnumerator ThrowShot()
    {
        float timer = 0;

        while (true)
        {
            timer += Time.deltaTime;

            if (timer > m_destroyTime)
            {
                break;
            }

            m_trans.Translate(Vector3.forward * Time.deltaTime * m_moveSpd, Space.Self);

            yield return new WaitForEndOfFrame();
        }

        // If nothing was hit before the lifetime ends, the projectile is removed 0.1 seconds
        // later.
        Destroy(gameObject, .1f);
    }

    protected virtual void ShowEffectAndDestroy()
    {
        GameObject inst = Instantiate(Resources.Load("Prefabs/Effect_01/Bullet_hit/" + m_effect)) as GameObject;
        inst.transform.position = m_trans.position;

        if (m_sndCollision)
        {
            csSingleton<DeviceManager>.instance.PlaySound(m_sndCollision);
        }

        // Penetrating shots survive the effect and can hit again.
        if (!m_bPenetration)
        {
            Destroy(gameObject);
        }
    }

    protected virtual void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("BackgroundObject"))
        {
            if (m_owner && !m_bPenetration)
            {
                m_owner.SendMessage("ShotHitBackgroundObject", true, SendMessageOptions.DontRequireReceiver);
            }
            ShowEffectAndDestroy();
            return;
        }

        // Background objects are handled before this check whether they are triggers or not. Every
        // other trigger collider is ignored.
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

            if (m_bKnockback)
            {
                c.gameObject.GetComponent<Rigidbody>().AddForce(m_trans.forward * 3000);
            }
            ShowEffectAndDestroy();
        }
    }

    protected virtual void AttachBuffToTarget(Transform _target = null)
    {
        print("parent do nothing.");
    }
}
