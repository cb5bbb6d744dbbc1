/*
 * Projectile that damages colliders carrying the tag passed to InitBomb and spawns a hit effect
 * chosen by name. Without InitBomb the tag stays empty and collisions do nothing. Bomber drops it
 * to height 0 after 0.02 seconds and destroys it 2 seconds later, and a BackgroundObject hit
 * destroys it immediately.
 */
using UnityEngine;
using System.Collections;

public class csShockwaveBomb : MonoBehaviour
{
	private int 	m_dmg;
	private string	m_effect;
	/// <summary>
	/// When true, the bomb survives a hit and can damage several targets.
	/// </summary>
	public bool 	m_bAlwayDeal = true;
	private string	m_enemyTag = string.Empty;
	
	public void InitBomb(string enemyTag, int dmg, string effectName)
	{
		m_enemyTag = enemyTag;
		m_dmg = dmg;
		m_effect = effectName;
		StartCoroutine(Bomber());
	}
	
	private IEnumerator Bomber(){
		yield return new WaitForSeconds(0.02f);
		transform.position = new Vector3 (transform.position.x,0,transform.position.z);
		yield return new WaitForSeconds(2f);
		
		Destroy(gameObject);
	}
	
	private void OnCollisionEnter(Collision c){
		if (c.collider.CompareTag("BackgroundObject")){
			Destroy(gameObject);
			return;
		}

		if (c.collider.isTrigger)
			return;
		
		if (m_enemyTag == string.Empty)
			return;

		if (c.collider.CompareTag(m_enemyTag)){
			
			c.gameObject.SendMessage("GetDamage", m_dmg, SendMessageOptions.DontRequireReceiver);
			GameObject eff = Instantiate(Resources.Load("Prefabs/Effect_01/Bullet_hit/" + m_effect)) as GameObject;
			eff.transform.position = transform.position;
			
			if (!m_bAlwayDeal)	Destroy(gameObject);
		}
	}
}
