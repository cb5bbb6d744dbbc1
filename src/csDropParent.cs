using UnityEngine;

/// <summary>
/// An item dropped by an enemy. It lies where the enemy died; the player's touch applies the item
/// (drop item table row) to the player and the rescued sidekicks, records it for sidekicks rescued
/// later, and removes it.
/// </summary>
public class csDropParent : MonoBehaviour
{
	public string m_dropItemIndex = string.Empty;

	private trDropItems.Row m_item;
	private bool m_bPicked = false;

	public void InitRewardItem( Vector3 pos, string dropItemIndex )
	{
		transform.position = pos;
		m_dropItemIndex = dropItemIndex;
		m_item = csSingleton<TableManager>.instance.m_dropItems.Find_index(dropItemIndex);
		if( m_item == null )
		{
			Debug.LogWarning("there's no drop item : " + dropItemIndex);
			Destroy(gameObject);
		}
	}

	private void OnTriggerEnter( Collider c )
	{
		if( m_bPicked || m_item == null )
			return;
		// Only the player's body picks it up, not its attack range.
		if( c.isTrigger )
			return;
		if( !c.CompareTag("Player") )
			return;

		m_bPicked = true;
		int value = int.Parse(m_item.value1);
		print("pick item : " + m_item.name + " (" + m_item.category + " " + value + ")");

		c.gameObject.GetComponent<csCharStats>().AddorRemoveItemEffect(m_item.category, m_item.target, value);

		GameObject[] sidekicks = GameObject.FindGameObjectsWithTag("Sidekick_Rescued");
		for(int i = 0; i < sidekicks.Length; i++)
		{
			// A taunt decoy enemy also wears this tag.
			if( sidekicks[i].GetComponent<csEnemyAI>() != null )
				continue;
			csCharStats stats = sidekicks[i].GetComponent<csCharStats>();
			if( stats )
				stats.AddorRemoveItemEffect(m_item.category, m_item.target, value);
		}

		csSingleton<CurrentData>.instance.m_pickedItems.Add(m_item);

		Destroy(gameObject);
	}
}
