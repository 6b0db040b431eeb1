/*
 * Marks a spot that can hold a turret and keeps its weapon.
 */
using UnityEngine;

public class TurretPlace : MonoBehaviour
{
	public bool hasTurret;
	public Weapon currentWeapon;
}
