/*
 * Option picker that steps through the items strings with left and right arrows and shows the
 * current one in currentText. Like the scroll bar, it reads input only while
 * MainScreenGUI.guiStatus is OPTIONS, highlighting while the button is held and acting on release.
 * ItemIndex clamps to the ends of items instead of wrapping. A click changes the index and
 * refreshes the text before the matching event is raised.
 */
using UnityEngine;

public class ScrollList : MonoBehaviour {
	
	public delegate void ArrowClicked();
	
	public event ArrowClicked LeftArrowClicked;
	
	public event ArrowClicked RightArrowClicked;
	
	public Camera guiCamera;
	
	public GameObject leftArrow;
	public GameObject rightArow;
	
	/// <summary>
	/// Hidden from the inspector, so it must be assigned from code; the ItemIndex setter reads
	/// items.Length, so items must be non-null before any index is set or an arrow is clicked.
	/// </summary>
	[HideInInspector]
	public string[] items;
	
	public TextMesh currentText;
	
	private int itemIndex;

	
	protected virtual void OnLeftArrowClicked()
	{
		ItemIndex--;
		UpdateText();
		if(LeftArrowClicked != null)//if any subscribers
		{
			LeftArrowClicked();
		}
	}
	
	protected virtual void  OnRightArrowClicked()
	{
		ItemIndex++;
		UpdateText();
		if(RightArrowClicked != null)//if any subscribers
		{
			RightArrowClicked();
		}
	}
	
	public int ItemIndex
	{
		get
		{
			return itemIndex;
		}
		set
		{
			// Example: with 3 items, 5 becomes 2 and -1 becomes 0. With 0 items, Clamp returns -1
			// and Max raises it to 0.
			itemIndex = Mathf.Max(Mathf.Clamp(value, 0, items.Length - 1), 0);
			UpdateText();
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
				
				SoundManager.Instance.PlayMouseUpSound();
			}
			
			
			if(objectHit && ((rightArow.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID())))
			{
				OnRightArrowClicked();
				
				SoundManager.Instance.PlayMouseUpSound();
			}						
		}		
	}
	
	private void UpdateText()
	{
		if(items != null && items.Length >0)
		{
			// With no items the text is left as it was.
			currentText.text = items[itemIndex];			
		}
	}
}
