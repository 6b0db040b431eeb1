/*
 * Level select screen whose level boxes, held in boxesGroup, are laid out across four pages one
 * virtual screen width apart. Arrow buttons or the keyboard arrows slide between pages while
 * MainScreenGUI.guiStatus is LEVEL_SELECT. A slide changes currentPage and the target at once, and
 * Update then moves boxesGroup at 1024 units per second and snaps it when it is within 0.1. The
 * page indicators and arrows are refreshed only when the slide ends, and new slides are refused
 * while one is running. The main menu text brings back mainMenuGroup and sets the status to
 * MAIN_MENU.
 */
using UnityEngine;

public class SelectLevelGUI : MonoBehaviour {

	public enum SelectLevelGUIStatus
	{
		IDLE,
		SLIDING
	}
	
  	public static SelectLevelGUIStatus guiStatus = SelectLevelGUIStatus.IDLE;
	
	public Camera guiCamera;
	
	public MainScreenGUI mainMenuGUI;
	
	public GameObject mainMenuText;
	public GameObject mainMenuGroup;
	
	public GameObject boxesGroup;
	private Vector3 targetPosition;
	private bool isSliding = false;
	
	public GameObject[] pageButtons;
	public GameObject[] innerGroups;
	
	public GameObject buttonLeft;
	public GameObject buttonRight;
		
	/// <summary>
	/// One-based page number, kept between 1 and 4 by SlideLeft and SlideRight.
	/// </summary>
	int currentPage = 1;
	
	void Start()
	{
		UpdatePageButtons();
		// Spaces the inner groups to match the offsets that the slides target.
		UpdateInnerGroups();
	}
	
	void Update()
	{
		if(isSliding)
		{
			// Moves in world space, as targetPosition is also in world space.
			boxesGroup.transform.position = Vector3.MoveTowards(boxesGroup.transform.position, targetPosition, 1024*Time.deltaTime);
			
			// Snapping removes any leftover fraction so the page lines up exactly.
			if(Vector3.Distance(boxesGroup.transform.position, targetPosition) <= 0.1f)
			{
				boxesGroup.transform.position = targetPosition;
				UpdatePageButtons();
				isSliding = false;
			}
		}
	}
	
	void LateUpdate () 
	{
		if(Input.GetMouseButton(0) && (MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.LEVEL_SELECT))
		{
			mainMenuText.BroadcastMessage("Unselect");
			// Arrows hidden at the first or last page get no Unselect or Select.
			if(buttonLeft.active)
				buttonLeft.BroadcastMessage("Unselect");
			if(buttonRight.active)
				buttonRight.BroadcastMessage("Unselect");
			
			Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			//casting a ray with a LayerMask for examining only layer 10
			bool objectHit = Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 10);
			
			if(objectHit && ((mainMenuText.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID())))
			{
				mainMenuText.BroadcastMessage("Select");
			}
			
			if(objectHit && ((buttonLeft.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID())) && buttonLeft.active)
			{
				buttonLeft.BroadcastMessage("Select");	
			}
			
			if(objectHit && ((buttonRight.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID())) && buttonRight.active)
			{
				buttonRight.BroadcastMessage("Select");	
			}
		}
		
		if(Input.GetMouseButtonUp(0) && (MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.LEVEL_SELECT))
		{
			mainMenuText.BroadcastMessage("Unselect");
			if(buttonLeft.active)
				buttonLeft.BroadcastMessage("Unselect");
			if(buttonRight.active)
				buttonRight.BroadcastMessage("Unselect");
			
			Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			//casting a ray with a LayerMask for examining only layer 10
			bool objectHit = Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 10);
			
			if(objectHit && ((mainMenuText.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID())))
			{
				SoundManager.Instance.PlayMouseUpSound();
				ShowMainMenu();
			}
			
			if(objectHit && ((buttonLeft.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID())))
			{
				SoundManager.Instance.PlayMouseUpSound();
				// Clicks during a slide only play the sound.
				if(!isSliding)
					SlideLeft();
			}
			
			if(objectHit && ((buttonRight.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID())))
			{
				SoundManager.Instance.PlayMouseUpSound();
				if(!isSliding)
					SlideRight();
			}						
		}
		
		// The keyboard arrows give the same page change without the sound.
		if(Input.GetKeyDown(KeyCode.LeftArrow) && !isSliding && (MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.LEVEL_SELECT))
		{
				SlideLeft();
		}
		
		if(Input.GetKeyDown(KeyCode.RightArrow) && !isSliding && (MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.LEVEL_SELECT))
		{
				SlideRight();
		}
	}

	void ShowMainMenu()
	{
		mainMenuGroup.SetActiveRecursively(true);
		gameObject.SetActiveRecursively(false);
		MainScreenGUI.guiStatus = MainScreenGUI.MainMenuGUISatus.MAIN_MENU;
	}
	
	void SlideLeft()
	{
		if(currentPage == 1) 
			return;
		currentPage--;	
		// Example: with virtualScreenWidth 1024, moving to page 3 gives x = -1024 * 2 = -2048; y
		// becomes 0 and z keeps its current value.
		targetPosition = Vector3.right * -mainMenuGUI.virtualScreenWidth * (currentPage-1);
		targetPosition.z = boxesGroup.transform.position.z;		
		isSliding = true;
	}
	
	void SlideRight()
	{
		if(currentPage == 4) 
			return;
		currentPage++;		
		targetPosition = Vector3.right * -mainMenuGUI.virtualScreenWidth * (currentPage-1);	
		targetPosition.z = boxesGroup.transform.position.z;		
		isSliding = true;
	}
	
	void UpdatePageButtons()
	{
		for(int i = 0; i < pageButtons.Length; i++)
		{
			pageButtons[i].renderer.material.mainTextureOffset =  Vector2.zero;
		}
		// pageButtons needs at least 4 entries; the current page's texture is offset by 0.5 on x
		// and all others are reset to 0.
		pageButtons[currentPage-1].renderer.material.mainTextureOffset =  Vector2.right*0.5f;
		
		// The arrows are hidden at the ends, at page 1 for left and page 4 for right.
		buttonLeft.active = currentPage > 1;
		buttonRight.active = currentPage < 4;
	}
	
	void UpdateInnerGroups()
	{
		for(int i = 0; i < innerGroups.Length; i++)
		{
			Vector3 localPos = innerGroups[i].transform.localPosition;
			
			// Example: innerGroups[2] sits at 2 * width, which is on screen when boxesGroup is at
			// -2 * width, that is on page 3.
			localPos.x = mainMenuGUI.virtualScreenWidth*i;
			
			innerGroups[i].transform.localPosition = localPos;
		}
	}
}
