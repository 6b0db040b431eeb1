/*
 * One entry of a group: a unit type, its spawn time and a spawned flag.
 */
using UnityEngine;

public class GroupUnit 
{
	public UnitUtils.UnitType unitType;
	public float spawnTime;
	
	public bool isSpawned;
}
