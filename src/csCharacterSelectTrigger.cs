using UnityEngine;

/// <summary>
/// The ring's trigger in front of the camera (csCharacterSetter.m_myCollider, enabled once the heroes
/// exist): the hero that comes into it is entered, the one that leaves it is exited.
/// </summary>
public class csCharacterSelectTrigger : MonoBehaviour
{
	public csCharacterSetter m_setter;

	void OnTriggerEnter(Collider c)
	{
		m_setter.SetEnterCharacter(c.transform);
	}

	void OnTriggerExit(Collider c)
	{
		m_setter.ExitCharacter(c.transform);
	}
}
