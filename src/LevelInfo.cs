/*
 * Holds one level's state and turret offer: the start treasure, lives, three stars values and
 * level number filled from the level xml by LevelUtils, wave counters, and each turret's cost and
 * availability flag; EnoughMoney compares the current treasure with the chosen turret's cost.
 */
using UnityEngine;

public class LevelInfo {
	public int level;
	public int treasure;
	public int lives;
	public int maxLives;
	public int wave;
	public int maxWave;
	public int stars1;
	public int stars2;
	public int stars3;

	public int heavyGunCost;
	public int cannonCost;
	public int artilleryCost;
	public int teslaCost;
	public int flakCannonCost;

	public bool heavyGunAvailable;
	public bool cannonAvailable;
	public bool flakCannonAvailable;
	public bool artilleryAvailable;
	public bool teslaAvailable;

	public bool EnoughMoney(WeaponUtils.WeaponType weaponType) {
		switch (weaponType) {
		case WeaponUtils.WeaponType.HEAVY_GUN:
			return treasure >= heavyGunCost;
		case WeaponUtils.WeaponType.CANNON:
			return treasure >= cannonCost;
		case WeaponUtils.WeaponType.ARTILLERY:
			return treasure >= artilleryCost;
		case WeaponUtils.WeaponType.TESLA:
			return treasure >= teslaCost;
		case WeaponUtils.WeaponType.FLAK_CANNON:
			return treasure >= flakCannonCost;
		}
		// A weapon type with no case above is never affordable, whatever the treasure.
		return false;
	}
}
