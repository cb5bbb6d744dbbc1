/*
 * Archer projectile that keeps all of the base behavior.
 */
using UnityEngine;

public class csWeaponEffect_Archer01 : csWeaponEffect
{
    //archer
}
