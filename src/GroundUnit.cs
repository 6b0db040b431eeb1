/*
 * Moves a ground unit along its waypoints while holding it to the terrain. After the base update
 * sets speed and waypoint, it turns toward the target in the horizontal plane. It then casts a
 * downward ray ahead of each control point and places the unit on the line through the two hit
 * points, facing along that line. offsets carries those points between frames.
 */
using UnityEngine;

public class GroundUnit : Unit
{
	public TeslaEffect teslaEffect;
	
	public Vector3 controlPointsV1;
	public Vector3 controlPointsV2;
	
	protected Vector3[] offsets;

    protected override void Awake()
    {
        base.Awake();
        currentSpeed = speed;
		
		isAirUnit = false;
		isGroundUnit = true;
    }
    
	protected override void Start()
	{
		base.Start();
		offsets = new Vector3[3];
	}
	
	protected override void Update()
	{
		base.Update();
		
		if(!isDestoyed && currentWayPoint != null)
		{
			//Move unit towards the current way point along the ground
			Vector3 direction = currentWayPoint.position - unitTransform.position;
			direction.y = 0;
			direction.Normalize();
			unitTransform.forward = Vector3.RotateTowards(unitTransform.forward, direction, 2 * Time.deltaTime, 1f);
			
			RaycastHit hit = new RaycastHit();
			
			// The ray starts 2 units above the control point, moved one frame's travel forward,
			// and reaches 10 units down, testing layer 8 only; on a miss, last frame's point in
			// offsets[0] is used again.
			bool isHit = Physics.Raycast(unitTransform.TransformPoint(controlPointsV1) + unitTransform.forward * currentSpeed * Time.deltaTime + Vector3.up * 2, -Vector3.up, out hit, 10, 1 << 8);
			if(isHit)
			{
				offsets[0] = hit.point;
			}
			
			isHit = Physics.Raycast(unitTransform.TransformPoint(controlPointsV2) + unitTransform.forward * currentSpeed * Time.deltaTime + Vector3.up * 2, -Vector3.up, out hit, 10, 1 << 8);
			if(isHit)
			{
				offsets[1] = hit.point;
			}
			
			// The heading runs from the V2 ground point toward the V1 ground point, so the unit
			// tilts with the slope.
			direction = (offsets[0] - offsets[1]);
			direction.Normalize();
			offsets[2] = unitTransform.position + direction * currentSpeed * Time.deltaTime;
			
			unitTransform.forward = direction;
			
			// Projects the advanced position p onto the line through a and b: t = dot(b-a, p-a) /
			// dot(b-a, b-a), then position = a + t(b-a), which keeps the unit on the ground line.
			unitTransform.position = offsets[0] + Vector3.Dot(offsets[1] - offsets[0], offsets[2] - offsets[0])/Vector3.Dot(offsets[1] - offsets[0], offsets[1] - offsets[0]) * (offsets[1] - offsets[0]);
		}
	}
}
