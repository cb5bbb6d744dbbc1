using UnityEngine;
using EZ_Pooling;

/// <summary>
/// Battle pool user (tag PoolManager): spawns the caged sidekicks' prisons and the souls of dead
/// units through the EZ pool, and shows the prison-break effect.
/// </summary>
public class csPool_User : MonoBehaviour
{
	public Transform m_prisonPrefab;
	public Transform m_soulPrefab;
	public GameObject m_prisonBreakEffect;

	private void Awake()
	{
		if( m_prisonPrefab == null )
			m_prisonPrefab = LoadPrefab("Prefabs/Pool/pfPrison");
		if( m_soulPrefab == null )
			m_soulPrefab = LoadPrefab("Prefabs/Pool/pfDieSoul");
		if( m_prisonBreakEffect == null )
		{
			Transform t = LoadPrefab("Prefabs/Pool/pfPrisonBreak");
			if( t )
				m_prisonBreakEffect = t.gameObject;
		}
	}

	private Transform LoadPrefab( string path )
	{
		GameObject go = Resources.Load(path) as GameObject;
		if( go == null )
		{
			Debug.LogError("csPool_User : no prefab " + path);
			return null;
		}
		return go.transform;
	}

	public Transform InstallAndGetPrison( Vector3 pos )
	{
		if( m_prisonPrefab == null )
			return null;
		return EZ_PoolManager.Spawn(m_prisonPrefab, pos, Quaternion.identity);
	}

	private void OnPrisonBreak( Vector3 pos )
	{
		if( m_prisonBreakEffect == null )
			return;
		GameObject effect = GameObject.Instantiate(m_prisonBreakEffect);
		effect.transform.position = pos;
	}

	/// <summary>
	/// The soul returns itself to the pool (csDieSoul).
	/// </summary>
	private void OnUnitDie( Transform unit )
	{
		if( unit == null || m_soulPrefab == null )
			return;
		EZ_PoolManager.Spawn(m_soulPrefab, unit.position, Quaternion.identity);
	}
}
