/*
 * Standard weapon that also plays its barrel animation after each shot.
 */
using UnityEngine;

public class Cannon : Weapon {
    public GameObject barrel;

    protected override void Fire()
    {
        base.Fire();
        if (playAnimation)
        {
            barrel.animation.Play();
        }
    }
}
