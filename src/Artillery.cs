/*
 * Artillery turret that leads its target and lobs shells along a ballistic arc. OrientWeapon
 * predicts the target's position, and GetAngles solves the launch pitch for that point from
 * projectileSpeed and gravity. The inherited update loop calls Fire once the yaw lines up, and
 * each spawned shell plays the barrel animation.
 */
using System;
using UnityEngine;

public class Artillery : Weapon {
    public GameObject barrel;

    protected override void Fire()
    {
        // base.Fire sets playAnimation only on a frame that spawned a shell, so the animation runs
        // once per shot.
        base.Fire();
        if (playAnimation)
        {
            barrel.animation.Play();
        }
    }
	
	protected override void OrientWeapon()
    {
		isOriented = false;
		if(currentTarget != null)
		{
			float angleRadPos = 0;
			float angleRadNeg = 0;
			
			float timeToTarget = PredictTime();
			
			Vector3 predictedTarget = Vector3.up + (currentTarget.transform.position + (currentTarget.transform.forward * currentTarget.CurrentSpeed * timeToTarget));
			
			bool canHit = this.GetAngles(predictedTarget, ref angleRadPos, ref angleRadNeg);
			
			if (canHit ) {
	            Vector3 weaponBreechPosition = weaponBreech.transform.position;
	            Vector3 newForward = predictedTarget - weaponBreechPosition;
	            newForward.y = 0;
	            newForward.Normalize();
	            weaponBase.transform.forward = Vector3.RotateTowards(	weaponBase.transform.forward,
	                                                                newForward,
	                                                                Mathf.Deg2Rad * turretRotationModifier * Weapon.TURRET_ROTATE_SPEED * Time.deltaTime,
	                                                                0);
				Vector3 breechAngles = weaponBreech.transform.eulerAngles;
				// Pitch moves at the plain turret speed, not scaled by turretRotationModifier like
				// the yaw, and it uses the high-arc solution.
				breechAngles.x = Mathf.MoveTowardsAngle(breechAngles.x, (angleRadPos * Mathf.Rad2Deg), Weapon.TURRET_ROTATE_SPEED * Time.deltaTime );
				weaponBreech.transform.eulerAngles = breechAngles;
				
				
				// Readiness is judged on yaw alone, so Fire can run while the breech is still
				// pitching.
				if(Vector3.Angle(weaponBase.transform.forward, newForward) <= Weapon.TARGETTING_ERROR)
				{
					isOriented = true;
				}
	        }
		}
	}
	
	/// <summary>
	/// Solves tan θ = (v² ± √(v⁴ − g(gx² + 2yv²)))/(gx), with x the horizontal range and y the
	/// breech height above the target. It returns false when the root is negative, meaning out of
	/// reach at this speed. g is the negative gravity y, so the angles come out negative, which in
	/// Unity tilts forward upward. Example with v=20, g=−10, x=20, y=0: the root is √120000≈346.4,
	/// which gives atan(−3.73)≈−75° for the high arc and atan(−0.268)≈−15°.
	/// </summary>
	private bool GetAngles(Vector3 targetPosition, ref float angleRadPos, ref float angleRadNeg) {
        bool canHit = false;
        Vector3 weaponBreechPosition = weaponBreech.transform.position;
        float y = weaponBreechPosition.y - targetPosition.y;
        targetPosition.y = 0;
        weaponBreechPosition.y = 0;
        float x = (targetPosition - weaponBreechPosition).magnitude;
        float v = projectileSpeed;
        float g = Physics.gravity.y;
        float squareRootSection = v * v * v * v - g * (g * x * x + 2 * y * v * v);
        if (squareRootSection < 0) {
            canHit = false;
        } else {
            squareRootSection = Mathf.Sqrt(squareRootSection);
            angleRadPos = Mathf.Atan((v * v + squareRootSection) / (g * x));
            angleRadNeg = Mathf.Atan((v * v - squareRootSection) / (g * x));
            canHit = true;
        }
        return canHit;
    }


}
