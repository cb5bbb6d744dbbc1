using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// World-space HP bar. It follows its owner from above and shows the current and max HP in its
/// Text child. The owner destroys the bar when it goes.
/// </summary>
public class csHpBar : MonoBehaviour
{
	public Text m_text;
	public Vector3 m_offset = new Vector3(0f, 1.2f, 0f);

	private Transform m_owner;
	private Transform m_trans;

	private void Awake()
	{
		m_trans = transform;
		if( m_text == null )
			m_text = GetComponentInChildren<Text>();
	}

	public void SetMyOwner( Transform owner )
	{
		m_owner = owner;
		FollowOwner();
	}

	/// <summary>
	/// HP can go below zero on a killing blow; the bar shows it as 0.
	/// </summary>
	public void OnChangeBar2( int cur, int max, int dmg )
	{
		if( m_text )
			m_text.text = Mathf.Max(0, cur) + "/" + max;
	}

	private void LateUpdate()
	{
		FollowOwner();
	}

	private void FollowOwner()
	{
		if( m_owner == null )
			return;
		if( m_trans == null )
			m_trans = transform;
		m_trans.position = m_owner.position + m_offset;
	}
}
