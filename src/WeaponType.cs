/*
 * Lists the weapon kinds, marked serializable so Unity can store a chosen value.
 */
using UnityEngine;

[System.Serializable]
public enum WeaponType
{
	Rifle,
	ShotGun,
	Hand,
	Pistol,
	Grenade,
	launcher
}
