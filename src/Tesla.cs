/*
 * Tesla turret that fires bursts like the heavy gun, but each bolt is placed at once at the point
 * where a ray from the muzzle along the breech hits. The bolt's collision there draws the arc. Its
 * aiming uses no lead and counts as oriented as soon as a target exists.
 */
using System;
using UnityEngine;

public class Tesla : Weapon {
    private int burstNumber = 0;
    private float lastBurstTime = 0;
    private bool burstOn = false;

    protected override void Update()
    {
        if (!isOriented)
        {
            burstNumber = 0;
            burstOn = false;
        }
        base.Update();
    }

    protected override void Fire()
    {
        if (Time.time > nextFireTime && isOriented)
        {
            burstOn = true;
            nextFireTime = Time.time + fireRate / 1000.0f;
        }

        if (burstOn && Time.time > lastBurstTime + projectileFriquency)
        {
            GameObject instance = (GameObject)Instantiate(projectile, projectileSpawnPosition.position, Quaternion.identity);
            TeslaProjectile projScript = instance.GetComponent<TeslaProjectile>();
            // Start point of the arc the projectile draws on impact.
            projScript.startPosition = projectileSpawnPosition.position;
			projScript.Init(damage, projectileSpeed, areaOfEffect);
            RaycastHit hit = new RaycastHit();
            // If nothing is hit within maxDistance, the bolt stays at the spawn point with no
            // force applied.
            bool isHit = Physics.Raycast(projScript.startPosition, weaponBreech.transform.forward, out hit, maxDistance, 0x2301);
            if (isHit)
            {
                instance.rigidbody.position = hit.point;
                instance.transform.forward = weaponBreech.transform.forward;
            }
            audio.PlayOneShot(audio.clip, SoundManager.Instance.SoundVolume);
            lastBurstTime = Time.time;
            burstNumber++;
            if (burstNumber >= projectileNumber)
            {
                burstOn = false;
                burstNumber = 0;
            }            
        }
    }
	
	protected override void OrientWeapon()
    {
        isOriented = false;
        if (currentTarget != null)
        {
            Vector3 newForward;

            newForward = (Vector3.up + currentTarget.transform.position) - weaponBase.transform.position;
            newForward.y = 0;
            newForward.Normalize();
            // This yaw step ignores turretRotationModifier.
            weaponBase.transform.forward = Vector3.RotateTowards(
                weaponBase.transform.forward,
                newForward,
                Mathf.Deg2Rad * Weapon.TURRET_ROTATE_SPEED * Time.deltaTime,
                0);

            // The breech snaps straight at the target's current position, without lead or a rate
            // limit, so firing depends only on the cooldown.
            newForward = currentTarget.transform.position - weaponBreech.transform.position;
            newForward.Normalize();
            weaponBreech.transform.forward = newForward;
            isOriented = true;
        }
    }
}
