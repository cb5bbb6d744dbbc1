using System;
using UnityEngine;

/// <summary>
/// One saved formation: whether it is left out of the rotation, and its slots.
/// </summary>
[Serializable]
public struct _skPos
{
	public bool bDontUse;
	public _position[] pos;
}

/// <summary>
/// One formation slot: where it sits round the hero, and how many enchant steps each stat has.
/// </summary>
[Serializable]
public struct _position
{
	public Vector3 position;
	public Vector3 rotation;
	public int stepHp;
	public int stepAtk;
	public int stepAngle;
	public int stepSpd;
	public int stepAtkSpd;
}
