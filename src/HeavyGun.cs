/*
 * Burst-firing gun: each fire-rate cycle releases projectileNumber shots spaced
 * projectileFriquency seconds apart. Losing orientation cancels the burst in progress.
 */
using UnityEngine;

public class HeavyGun : Weapon {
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
        // The cooldown counts from the start of the burst: fireRate 5000 starts a burst every 5 s,
        // for example shots at 0, 0.2 and 0.4 s when three are set.
        if (Time.time > nextFireTime && isOriented)
        {
            burstOn = true;
            nextFireTime = Time.time + fireRate / 1000.0f;
        }

        if (burstOn && Time.time > lastBurstTime + projectileFriquency)
        {
            // The spawn repeats the base shot because base.Fire is not called, so playAnimation is
            // never set here.
            GameObject instance = (GameObject)Instantiate(projectile, projectileSpawnPosition.position, Quaternion.identity);
            Projectile projScript = instance.GetComponent<Projectile>();
            projScript.Init(damage, projectileSpeed, areaOfEffect);
            instance.transform.forward = weaponBreech.transform.forward;
            instance.rigidbody.AddForce(weaponBreech.transform.forward * projectileSpeed, ForceMode.VelocityChange);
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
}
