/*
 * Moves this object along a Catmull-Rom curve through the scene's air waypoints over totalTime
 * seconds, emitting particles while it travels. Init builds the curve and starts movement. Run
 * restarts it from time zero with emission on. Update advances it each frame and turns emission
 * off when the time runs out.
 */
using UnityEngine;

public class AirPathTrail : MonoBehaviour {
	Transform _transform;
	
	public float totalTime = 20.0f;
	
	bool runAnimation = false;
	
	Vector3 p0;
	Vector3 p1;
	Vector3 p2;
	Vector3 p3;
	
	float time = 0.0f;

	Bezier bezier = new Bezier();
	
	// Use this for initialization
	void Start () 
	{
		_transform = transform;

	}

	void Update () 
	{
		// Until Init or Run sets the flag, the object stays where it is.
		if(!runAnimation)
		{
			return;
		}
		
		// The position is taken before time advances, so the last frame that moves uses a fraction
		// just under 1.
		_transform.position = bezier.Interp(time/totalTime);
		time += Time.deltaTime;
		
		if(time >= totalTime)
		{
			runAnimation = false;
			particleEmitter.emit = false;
		}		
	}
	
	public void Run()
	{
		time = 0.0f;
		runAnimation = true;
		particleEmitter.emit = true;
	}

	public void Init()
	{
		// The first and last waypoints are repeated so the curve begins and ends on them. For
		// example, 3 waypoints give 5 points and Bezier.Interp uses 5-3 = 2 sections. Interp needs
		// at least four points, so at least two waypoints.
		Vector3[] pts = new Vector3[SceneManager.Instance.airWayPoints.Length+2];
		
		pts[0] = SceneManager.Instance.airWayPoints[0].position;
		
		for(int i = 0; i < SceneManager.Instance.airWayPoints.Length; ++i)
		{
			pts[i+1] = SceneManager.Instance.airWayPoints[i].position;
		}

		pts[pts.Length-1] = SceneManager.Instance.airWayPoints[SceneManager.Instance.airWayPoints.Length-1].position;
		bezier.SetBezier(pts);

		runAnimation = true;
	}

}
