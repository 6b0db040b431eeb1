/*
 * Stepper control on the options screen. Its left and right arrows change a value kept in 0 to 100
 * by scrollStep and move the star between minPosition and maxPosition in proportion. Input is read
 * only while MainScreenGUI.guiStatus is OPTIONS, highlighting while the button is held and acting
 * on release. On a click, the value changes and the star moves before the LeftArrowClicked or
 * RightArrowClicked subscribers are called, so they read the new ScrollValue.
 */
using UnityEngine;

public class ScrollBar : MonoBehaviour {
	
	public delegate void ArrowClicked();
	
	public event ArrowClicked LeftArrowClicked;
	
	public event ArrowClicked RightArrowClicked;
	
	public Camera guiCamera;
	
	public GameObject leftArrow;
	public GameObject rightArow;
	
	public GameObject star;
	
	public float minPosition;
	public float maxPosition;
	
	/// <summary>
	/// Starts at 0, so Start places the star at minPosition unless ScrollValue was set earlier.
	/// </summary>
	private float scrollValue = 0f;
	public float scrollStep = 10f;


	void Start()
	{
		UpdateStarPosition();
	}
	
	protected virtual void OnLeftArrowClicked()
	{
		// Example: at 95 with a step of 10, right gives 100 rather than 105; at 0, left stays at 0
		// but the event is still raised.
		ScrollValue -= scrollStep;
		UpdateStarPosition();
		if(LeftArrowClicked != null)//if any subscribers
		{
			LeftArrowClicked();
		}
	}
	
	protected virtual void  OnRightArrowClicked()
	{
		ScrollValue += scrollStep;
		UpdateStarPosition();
		if(RightArrowClicked != null)//if any subscribers
		{
			RightArrowClicked();
		}
	}
	
	/// <summary>
	/// The setter only clamps the value; it does not move the star, so a value set from outside
	/// shows only after the next click or after Start.
	/// </summary>
	public float ScrollValue
	{
		get
		{
			return scrollValue;
		}
		set
		{
			scrollValue = Mathf.Clamp(value, 0f, 100f);
		}
	}
	
	void LateUpdate () 
	{
		if(Input.GetMouseButton(0) && (MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.OPTIONS))
		{
			leftArrow.BroadcastMessage("Unselect");
			rightArow.BroadcastMessage("Unselect");
			
			Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			//casting a ray with a LayerMask for examining only layer 10
			bool objectHit = Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 10);
			
			if(objectHit && ((leftArrow.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID())))
			{
				leftArrow.BroadcastMessage("Select");
			}
			
			if(objectHit && ((rightArow.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID())))
			{
				rightArow.BroadcastMessage("Select");	
			}
		}
		
		if(Input.GetMouseButtonUp(0) && (MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.OPTIONS))
		{			
			leftArrow.BroadcastMessage("Unselect");
			rightArow.BroadcastMessage("Unselect");
			
			Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			//casting a ray with a LayerMask for examining only layer 10
			bool objectHit = Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 10);			
			
			if(objectHit && ((leftArrow.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID())))
			{
				OnLeftArrowClicked();
				
				// The sound plays after the subscribers have run.
				SoundManager.Instance.PlayMouseUpSound();
			}
			
			
			if(objectHit && ((rightArow.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID())))
			{
				OnRightArrowClicked();
				
				SoundManager.Instance.PlayMouseUpSound();
			}						
		}		
	}
	
	private void UpdateStarPosition()
	{
		Vector3 position = star.transform.localPosition;
		// Example: with minPosition -50, maxPosition 150 and a value of 25, x = -50 + 25 * 200 /
		// 100 = 0.
		position.x = minPosition + ScrollValue * (maxPosition - minPosition)/100f;
		star.transform.localPosition = position;
	}
}
