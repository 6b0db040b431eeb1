/*
 * Controls the level camera, which looks at cameraTarget from a point on an arc chosen by
 * distance. While the level runs, drags and arrow or WASD keys pan the target. Right-drag turns it
 * and the wheel or plus/minus keys change distance. Each motion keeps a velocity that decays every
 * frame, so movement glides to a stop. In turret view the camera instead flies to the selected
 * weapon's view point. Input deltas are divided by Time.timeScale, which cancels the scaling of
 * Time.deltaTime, so on-screen speed stays the same at any game speed.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

	public Transform cameraTarget;
	
	public Transform p0;
	public Transform p1;
	
	public Camera rangeCamera;
	
	private Weapon weapon;
		
	private bool isPanning = false;
	private Vector3 mouseDelta = Vector3.zero;
	
	public float minNearPlane = 0.5f;
	public float maxNearPlane = 10;
	public float spanSpeed = 25.0f;
	
	private bool isZooming = false;
	private float zoomDelta = 0.0f;
	public float zoomSpeed = 7.0f;
	
	private bool isRotating = false;
	private float rotationDelta;
	public float rotationSpeed = 10.0f;
	
	public float maxDistance = 100.0f;
	public float minDistance = 20.0f;
	public float distance = 50.0f;
	public float leftBorder = -50.0f;
	public float rightBorder = 50.0f;
	public float farBorder = 40.0f;
	public float neartBorder = -40.0f;
	
	public float cameraMaxFov = 75.0f;
	public float cameraMinFov = 60.0f;
	
	/// <summary>
	/// World units moved per unit of input delta per second when panning.
	/// </summary>
	private float moveScreenToWorldRatio = 25.0f;
	
	// Use this for initialization
	void Awake () 
	{
		// p0 sits minDistance behind the target and p1 sits maxDistance above it.
		// UpdateCameraPosition slerps between their local positions.
		p0.localPosition = new Vector3(0.0f, 0.0f, -minDistance);
		p1.localPosition = new Vector3(0.0f, maxDistance, 0.0f);

		UpdateCameraPosition();
	}
	
	void LateUpdate () 
	{
		if(LevelGUI.guiStatus == LevelGUI.LevelGUIStatus.TURRET_VIEW)
		{
			UpdateTurretView();			
		}
		else
		if(LevelGUI.guiStatus == LevelGUI.LevelGUIStatus.LEVEL_RUNNING)
		{
			// Drags start a pan only when no zoom button is active and no GUI button was clicked
			// this frame.
			if(Input.GetMouseButton(0) && LevelGUI.guiZoomStatus == LevelGUI.LevelGUIZoomStatus.IDLE && !SceneManager.Instance.ButtonClicked)
			{
				mouseDelta.x = Input.GetAxis("Mouse X") * 2.0f / Time.timeScale;
				mouseDelta.y = Input.GetAxis("Mouse Y") * 2.0f / Time.timeScale;
				
				// A squared threshold of 0.01 means a delta length of 0.1, so small jitter does
				// not start a pan.
				if(mouseDelta.sqrMagnitude > 0.01f)
				{
					isPanning = true;
				}
			}
			
			
			if(isPanning)
			{
				cameraTarget.position += (cameraTarget.right * -mouseDelta.x + cameraTarget.forward * -mouseDelta.y) * moveScreenToWorldRatio * Time.deltaTime;
				// The pan velocity shrinks by 7% each frame and stops once its squared length
				// times 25 drops below 0.05. A key pan of 1.5 at timeScale 1 glides for about 49
				// frames after release.
				mouseDelta *= 0.93f;
				
				if(mouseDelta.sqrMagnitude * moveScreenToWorldRatio < 0.05f)
				{
					isPanning = false;
				}
			}
			
			if(isZooming)
			{
				distance += zoomDelta * Time.deltaTime;
				// Zoom and rotation decay by 10% each frame and stop under a 0.05 threshold.
				zoomDelta *= 0.9f;
				
				if(Mathf.Abs(zoomDelta) < 0.05f)
				{
					isZooming = false;
				}   
			}
			
			if(isRotating)
			{
				
				Vector3 rotation = cameraTarget.eulerAngles;
				rotation.y += rotationDelta * rotationSpeed * Time.deltaTime;
				
				cameraTarget.rotation = Quaternion.Euler(rotation);
				rotationDelta *= 0.9f;
				
				if(Mathf.Abs(rotationDelta * rotationSpeed) < 0.05f)
				{
					isRotating = false;
				}   
			}
			
			// ZoomIn makes zoomDelta positive, which increases distance. ZoomOut decreases it.
			if(Input.GetKey(KeyCode.Minus) || Input.GetKey(KeyCode.Underscore))
			{
				ZoomIn();	
			}
			if(Input.GetKey(KeyCode.Equals) || Input.GetKey(KeyCode.Plus))
			{
				ZoomOut();	
			}
			
			// Keys overwrite the mouse delta, and later checks win. W or S reset x, so holding A
			// and W pans straight forward.
			if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
			{
				mouseDelta.x = 1.5f / Time.timeScale;
				mouseDelta.y = 0.0f;
				isPanning = true;
			}
			if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
			{
				mouseDelta.x = -1.5f / Time.timeScale;
				mouseDelta.y = 0.0f;
				isPanning = true;
			}
			if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
			{
				mouseDelta.x = 0.0f;
				mouseDelta.y = -1.5f / Time.timeScale;
				isPanning = true;
			}
			if(Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
			{
				mouseDelta.x = 0.0f;
				mouseDelta.y = 1.5f / Time.timeScale;
				isPanning = true;
			}
			
			if(Input.GetMouseButton(1))
			{
				isRotating = true;
				// The turn rate is resampled from horizontal mouse motion each frame the right
				// button is held. After release it decays.
				rotationDelta = Input.GetAxis("Mouse X") / Time.timeScale;
			}
			
			float delta = Input.GetAxis("Mouse ScrollWheel");
			if(delta != 0.0f)
			{
				ZoomByWheel(delta);
			}
			
			
			
			UpdateCameraPosition();
		}
	}
	
	
	void UpdateCameraPosition()
	{
		// Clamping to maxDistance-1 keeps pathParam below 1. With min 20, max 100 and distance 50,
		// pathParam = 30/80 = 0.375. Distances under 36 are held at 0.2, so the closest fifth of
		// the arc is never used.
		distance = Mathf.Clamp(distance, minDistance, maxDistance-1);
		
		float pathParam = (distance - minDistance)/(maxDistance - minDistance);
		if(pathParam < 0.2f)
		{
			pathParam = 0.2f;
		}
		
		Vector3 vector = Vector3.Slerp(p0.localPosition, p1.localPosition, pathParam);

		transform.localPosition = vector;
		transform.LookAt(cameraTarget);
		
		// This maps pathParam 0.2..1 onto 0..1. At 0.375 the factor is 0.21875, giving a near
		// plane of 0.5 + 9.5 * 0.21875 ≈ 2.58.
		float nearPlane = Mathf.Lerp(minNearPlane, maxNearPlane, (pathParam-0.2f)*10.0f/8.0f);
		camera.nearClipPlane = nearPlane;
		
		// The range camera copies this camera's field of view and pose so both render the same
		// view.
		rangeCamera.fov = camera.fov;
		rangeCamera.transform.position = camera.transform.position;
		rangeCamera.transform.rotation = camera.transform.rotation;
		
		// The target is kept inside the left/right and near/far border rectangle on x and z.
		vector = cameraTarget.position;
		
		if(vector.x > rightBorder)
		{
			vector.x = rightBorder;
		}
		
		if(vector.x < leftBorder)
		{
			vector.x = leftBorder;
		}
		
		if(vector.z > farBorder)
		{
			vector.z = farBorder;
		}
		
		if(vector.z < neartBorder)
		{
			vector.z = neartBorder;
		}
		
		cameraTarget.position = vector;
	}
	
	public void ZoomByWheel(float delta)
	{
		isZooming = true;
		// One wheel step moves three times as hard as a key press. A positive wheel delta
		// increases distance.
		zoomDelta = zoomSpeed * delta * 3.0f / Time.timeScale;			
	}
	
	public void ZoomIn()
	{
		isZooming = true;
		zoomDelta = zoomSpeed / Time.timeScale;			
	}
	
	public void ZoomOut()
	{
		isZooming = true;
		zoomDelta = -zoomSpeed / Time.timeScale;			
	}
	
	public void SwitchToTurretView(Weapon selectedWeapon)
	{
		weapon = selectedWeapon;
		
		// With this status, LateUpdate only follows the weapon and no longer handles pan, zoom or
		// rotation input.
		LevelGUI.guiStatus = LevelGUI.LevelGUIStatus.TURRET_VIEW;
		camera.fieldOfView = cameraMaxFov;
		camera.nearClipPlane = 0.05f;
	}
	
	void UpdateTurretView()
	{
		// This moves up to 5 units per frame, not scaled by time, toward the weapon's view point.
		// It needs a weapon set by SwitchToTurretView.
		transform.position = Vector3.MoveTowards(transform.position, weapon.cameraView.position, 5.0f);
		camera.transform.LookAt(weapon.cameraViewTarget.position);
	}
	
	public void ResetTurretView()
	{
		LevelGUI.guiStatus = LevelGUI.LevelGUIStatus.LEVEL_RUNNING;
		// The near plane set for turret view is restored by UpdateCameraPosition on the next
		// running frame.
		camera.fieldOfView = cameraMinFov;
	}
}
