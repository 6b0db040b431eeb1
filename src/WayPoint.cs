/*
 * Editor marker for a path point that draws its icon and a sphere of the shared check distance.
 */
using UnityEngine;

public class WayPoint : MonoBehaviour {
	/// <summary>
	/// Static, not const, so one change applies to every waypoint.
	/// </summary>
	public static float WAY_POINT_CHECK_DISTANCE = 3.5f;
	
	public bool isStartingPoint = false;
	
	public bool isEndPoint = false;
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		if(isStartingPoint)
		{
			Gizmos.DrawIcon(this.transform.position, "way_point_start.png");
		}
		if(isEndPoint)
		{
			Gizmos.DrawIcon(this.transform.position, "way_point_end.png");
		}
		// A point flagged as both start and end draws both icons.
		if(!isStartingPoint && !isEndPoint)
		{
			Gizmos.DrawIcon(this.transform.position, "way_point.png");
		}
		Gizmos.DrawWireSphere(this.transform.position, WayPoint.WAY_POINT_CHECK_DISTANCE);
	}
}
