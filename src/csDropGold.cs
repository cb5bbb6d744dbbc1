using UnityEngine;

/// <summary>
/// Gold dropped by an enemy. It lies where the enemy died; the player's touch adds the gold and
/// removes it.
/// </summary>
public class csDropGold : MonoBehaviour
{
	public int m_gold;

	private bool m_bPicked = false;

	public void InitGold( Vector3 pos, string dropName, int gold )
	{
		transform.position = pos;
		m_gold = gold;
	}

	private void OnTriggerEnter( Collider c )
	{
		if( m_bPicked )
			return;
		if( c.isTrigger )
			return;
		if( !c.CompareTag("Player") )
			return;

		m_bPicked = true;
		print("pick gold : " + m_gold);
		// Kind 1 is gold earned in battle, as the rescue of a sidekick over capacity.
		csSingleton<CurrentData>.instance.OnGoldChange(m_gold, 1);
		Destroy(gameObject);
	}
}
