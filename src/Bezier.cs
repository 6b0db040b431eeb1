using UnityEngine;

/**
 * Bezier course curve class.
 * Uses Catmul-Rom to interpolate position and direction.
 */

public class Bezier
{	
	
	public Vector3[] pts; // The points of the course curve
	
	public Bezier() {}
	
	public void SetBezier(params Vector3[] pts)
	{
		this.pts = new Vector3[pts.Length];
		System.Array.Copy( pts, this.pts, pts.Length);
	}
	
	// Interp for Catmult Bezier
	public Vector3 Interp(float t) {
		
		// Each section reads four consecutive points, so pts needs at least four; six points give
		// three sections.
		int numSections = pts.Length - 3;
		// Clamping keeps t = 1 in the last section: with three sections, currPt 2 and u 1.
		int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);//begins from 0
		float u = t * numSections - currPt;
		
		Vector3 a = pts[currPt];
		Vector3 b = pts[currPt + 1];
		Vector3 c = pts[currPt + 2];
		Vector3 d = pts[currPt + 3];
		
		return .5f * (
			(-a + 3f * b - 3f * c + d) * (u * u * u) 
			+ (2f * a - 5f * b + 4f * c - d) * (u * u) 
			+ (-a + c) * u 
			+ 2f * b
			);
	}
	
	// Velocity for catmull Bezier
	public Vector3 Velocity(float t)
	{
		int numSections = pts.Length - 3;
		int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
		float u = t * numSections - currPt;
		
		Vector3 a = pts[currPt];
		Vector3 b = pts[currPt + 1];
		Vector3 c = pts[currPt + 2];
		Vector3 d = pts[currPt + 3];
		
		// Derivative with respect to u, not t; multiply by numSections for the rate per t.
		return 1.5f * (-a + 3f * b - 3f * c + d) * (u * u)
			+ (2f * a - 5f * b + 4f * c - d) * u
			+ .5f * c
			- .5f * a;		
		
	}
	
	// Useful in editor for debug
	public void GizmoDraw (float t) /*s'affiche dans l'editeur*/
	{
		Gizmos.color = Color.white;
		Vector3 prevPos = Interp(0f);
		for (int i = 1; i <= 20; i++) 
		{
			float pm = i / 20f;
			Vector3 currPos = Interp(pm);
			Gizmos.DrawLine(currPos, prevPos);
			prevPos = currPos;
		}
		
		Gizmos.color = Color.blue;
		Vector3 pos = Interp(t);
		Gizmos.DrawLine(pos, pos + Velocity(t));
	}
}
