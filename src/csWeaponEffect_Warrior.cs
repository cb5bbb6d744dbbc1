using UnityEngine;

/// <summary>
/// The warrior's shot. During the warrior's max-level skill it passes walls.
/// </summary>
public class csWeaponEffect_Warrior : csWeaponEffect
{
    public void IgnoreWall()
    {
        m_bIgnoreWall = true;
    }

    protected override void OnTriggerEnter(Collider c)
    {
        if (m_bIgnoreWall && c.CompareTag("BackgroundObject"))
        {
            return;
        }

        base.OnTriggerEnter(c);
    }
}
