/*
 * Plain data holding a weapon's tunable values. Its defaults differ from Weapon's own, for example
 * fireRate 5.0 here against 5000 there, and an integer turretRotationModifier of 100 against 1.0.
 */
using UnityEngine;

public class WeaponParameters {
	public float damage = 1.0f;

    public float maxDistance = 1000;

    public float minDistance = 0;

    public float areaOfEffect = 0;
	
	public int cost = 0;
	
    public bool canTargetAirUnits = false;

    public float fireRate = 5.0f;

    public float projectileSpeed = 500.0f;

    public bool canTargetGroundUnits = true;

    public int projectileNumber = 3;

    public float projectileFriquency = 0.2f;

    public int turretRotationModifier = 100;
	
    public int upgrade_cost_1 = 0;
    public int upgrade_cost_2 = 0;
    public int upgrade_damage_1 = 0;
    public int upgrade_damage_2 = 0;
    public int upgrade_fire_rate_1 = 0;
    public int upgrade_fire_rate_2 = 0;
}
