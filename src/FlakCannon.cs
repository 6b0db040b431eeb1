/*
 * Weapon with no behaviour of its own beyond the base class.
 */
using UnityEngine;

public class FlakCannon : Weapon {
}
