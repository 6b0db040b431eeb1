/*
 * Plain data for one spawn group of units in a wave.
 */
using UnityEngine;

public class UnitsGroup {
    public int wave = 1;
	public float speed;
	public float spawnTime;
	public bool isSpawned = false;
	public GroupUnit[] units;
}
