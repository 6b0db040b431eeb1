/*
 * Plain set of starting values for a unit: cost, health, speed and air/ground flags.
 */
using UnityEngine;

public class UnitParameters 
{
	public bool isAirUnit;
	public int cost;
	
	public float health = 1;
	
	public float speed = 1;
	
	public bool isGroundUnit = true;
}
