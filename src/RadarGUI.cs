/*
 * Draws a scrolling timeline of upcoming unit spawns. InitRadar creates one mark for each unit in
 * each of SceneManager's unit groups and places it inside marksGroup at x = (group spawn time +
 * unit spawn time) * PIXELS_PER_SECOND. Air units sit above the line and all other units below it.
 * While waves run, Update moves marksGroup left at the same rate from levelStartTime, so each mark
 * reaches the group's origin at its spawn time. About once a second, marks whose combined x falls
 * outside -100 to 450 are deactivated. InitRadar needs the unit groups to be filled before it is
 * called.
 */
using UnityEngine;
using System.Collections.Generic;

public class RadarGUI : MonoBehaviour 
{	
	/// <summary>
	/// The same scale places the marks and moves the group, which keeps the two in step.
	/// </summary>
	public const float PIXELS_PER_SECOND = 21f;
	/// <summary>
	/// Air marks go to +15 on y and all other marks to -15.
	/// </summary>
	public const float VERTICAL_PIXELS_POSITION = 15f;
	
	/// <summary>
	/// GetUnitMark indexes this array from 0 to 20, so it needs at least 21 prefabs in that
	/// method's order: AIRPLANE1 first and TANK2_3 last.
	/// </summary>
	public GameObject[] unitMarks;
	
	public GameObject marksGroup;
	
	/// <summary>
	/// Holds one created mark together with its unit and group spawn times; within this class only
	/// unitMark is ever read back.
	/// </summary>
	public class RadarMark
	{
		public RadarMark(GameObject uMark, float uTime, float gTime)
		{
			unitMark = uMark;
			unitTime = uTime;
			groupTime = gTime;
		}
			
		public float unitTime;
		public float groupTime;
		public GameObject unitMark;
	}
	
	/// <summary>
	/// Filled only by InitRadar and read by UpdateMarksVisibility.
	/// </summary>
	private List<RadarMark> radarMarks = new List<RadarMark>();
	
	private float lastUpdateMarksVisibilityTime = 0.0f;

	/// <summary>
	/// Only x is ever written, so marksGroup's local y and z are always set to zero.
	/// </summary>
	Vector3 vPos = Vector3.zero;
	
	// Update is called once per frame
	void Update () 
	{
		if(SceneManager.Instance.WavesRunning)
		{  
			// Example: 10 s after levelStartTime the group is at x = -210, so a mark placed for a
			// 10 s spawn (x = 210) sits at combined x 0.
			vPos.x = -(Time.time - SceneManager.Instance.levelStartTime)*PIXELS_PER_SECOND;
			marksGroup.transform.localPosition = vPos;
			
			//once in second, we don't need every frame
			if(Time.time > lastUpdateMarksVisibilityTime + 1.0f)
			{
				UpdateMarksVisibility();
				lastUpdateMarksVisibilityTime = Time.time;				
			}			
		}		
	}
	
	public void InitRadar()
	{
		foreach(var g in SceneManager.Instance.unitsGroups)
		{
			foreach(var u in g.units)
			{
				// Unit types without a case in GetUnitMark return null and get no mark.
				GameObject uMark = GetUnitMark(u.unitType);
				if(uMark != null)
				{
					// The mark is parented before its localPosition is set, so the position is
					// relative to marksGroup and the mark scrolls with it.
					uMark.transform.parent = marksGroup.transform;
					
					Vector3 localMarkPos = Vector3.zero;
					// Example: a group spawnTime of 5 and a unit spawnTime of 2 give x = 7 * 21 =
					// 147.
					localMarkPos.x = (g.spawnTime+u.spawnTime)*PIXELS_PER_SECOND;
					localMarkPos.y = -VERTICAL_PIXELS_POSITION;
					if(UnitUtils.IsAirUnit(u.unitType))
					{
						localMarkPos.y = VERTICAL_PIXELS_POSITION;
					}
					uMark.transform.localPosition = localMarkPos;
					
					RadarMark rMark = new RadarMark(uMark, u.spawnTime, g.spawnTime);
					radarMarks.Add(rMark);			
				}
			}
		}
		
		// Update only refreshes visibility while waves are running, so this first pass hides the
		// far marks straight away.
		UpdateMarksVisibility();
	}
	
	private void UpdateMarksVisibility()
	{
		Vector3 unitMarkPos;
		Vector3 groupPos;		
		
		for(int i = 0; i < radarMarks.Count; i++)
		{
			unitMarkPos = radarMarks[i].unitMark.transform.localPosition;
			groupPos = marksGroup.transform.localPosition;
			
			// Example: a mark at 147 with the group at -210 gives -63, which stays visible; a mark
			// at 500 with the group at 0 is hidden.
			if(unitMarkPos.x + groupPos.x < -100f || unitMarkPos.x + groupPos.x > 450f)
			{
				radarMarks[i].unitMark.active = false;
			}
			else
			{
				radarMarks[i].unitMark.active = true;
			}
		}		
	}
	
	
	private GameObject GetUnitMark(UnitUtils.UnitType unitType)
	{
		// Each case clones a fixed slot of unitMarks at the world origin; InitRadar then sets the
		// parent and position.
		switch(unitType)
		{
			case UnitUtils.UnitType.AIRPLANE1:
				return Instantiate(unitMarks[0], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.AIRPLANE1_2:
				return Instantiate(unitMarks[1], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.AIRPLANE1_3:
				return Instantiate(unitMarks[2], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.AIRPLANE2:
				return Instantiate(unitMarks[3], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.AIRPLANE2_2:
				return Instantiate(unitMarks[4], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.AIRPLANE2_3:
				return Instantiate(unitMarks[5], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.DIRIGIBLE:
				return Instantiate(unitMarks[6], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.DIRIGIBLE_2:
				return Instantiate(unitMarks[7], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.DIRIGIBLE_3:
				return Instantiate(unitMarks[8], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.CAR1:
				return Instantiate(unitMarks[9], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.CAR1_2:
				return Instantiate(unitMarks[10], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.CAR1_3:
				return Instantiate(unitMarks[11], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.CAR2:
				return Instantiate(unitMarks[12], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.CAR2_2:
				return Instantiate(unitMarks[13], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.CAR2_3:
				return Instantiate(unitMarks[14], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.TANK1:
				return Instantiate(unitMarks[15], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.TANK1_2:
				return Instantiate(unitMarks[16], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.TANK1_3:
				return Instantiate(unitMarks[17], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.TANK2:
				return Instantiate(unitMarks[18], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.TANK2_2:
				return Instantiate(unitMarks[19], Vector3.zero, Quaternion.identity) as GameObject;
			case UnitUtils.UnitType.TANK2_3:
				return Instantiate(unitMarks[20], Vector3.zero, Quaternion.identity) as GameObject;
		}		
		
		return null;
	}
	
	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public void Show()
	{
		gameObject.SetActiveRecursively(true);
		// SetActiveRecursively(true) also turns back on marks that lie outside the window, so
		// visibility is recomputed right after it.
		UpdateMarksVisibility();
	}
}
