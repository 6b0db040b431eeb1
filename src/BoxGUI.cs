/*
 * Shows one level box on the level-select screen and starts its level when clicked. UpdateBoxGUI
 * reads the level's PlayerStats entry and sets textures, stars, lives and the expert marker from
 * it. LateUpdate, on left-button release while the menu is in LEVEL_SELECT, raycasts into layer 10
 * from guiCamera. If this box was hit and is available, it stores the level in Globals and loads
 * the LoadScreen scene.
 */
using UnityEngine;

public class BoxGUI : MonoBehaviour {

	public int levelIdx;
	
	public Camera guiCamera;
	
	public string levelName;

	private bool isAvailable = false;
	private bool isExpert = false;
	
	public GameObject[] stars;	
	public GameObject plajka;
	
	public TextMesh levelText;
	
	public GameObject expertBubble;
	public GameObject boxLives;
	public TextMesh livesText;
	
	
	// Use this for initialization
	void Start () 
	{
		UpdateBoxGUI();
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		if(Input.GetMouseButtonUp(0))
		{
			if(MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.LEVEL_SELECT)
			{
				Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
				
				RaycastHit hit;
				// Every box runs this check, so comparing instance IDs keeps the click to the box
				// actually under the pointer.
				bool hasHit = Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 10);		
				
				if(hasHit && gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID())
				{
					SoundManager.Instance.PlayMouseUpSound();
					
					// A box with an empty levelName, or one still locked, only plays the click
					// sound.
					if(levelName != string.Empty && isAvailable)
					{
						Globals.Instance.levelIndex = levelIdx;
						Globals.Instance.levelName = levelName;
						
						Globals.Instance.shouldLoadBriefing = true;
						Application.LoadLevel("LoadScreen");
					}
				}				
			}
		}
	}
	
	public void UpdateBoxGUI()
	{
		levelText.text = levelIdx.ToString();
		
		// Run again after a reset or a change of difficulty, so the box starts from its locked look.
		isAvailable = false;
		isExpert = false;
		renderer.material.mainTextureOffset = Vector2.zero;
		plajka.renderer.material.mainTextureOffset = Vector2.zero;
		
		// levelIdx is one-based and the stats list is zero-based, so box 1 reads entry 0.
		PlayerStats.LevelStats stats = PlayerStats.Instance.GetLevelStats(levelIdx-1);
		
		int starsCount = -2;
		int lives = 0;
		
		// The stats' mode decides whether the normal or the expert star and lives counts are
		// shown.
		if(stats.mode == PlayerStats.GameMode.NORMAL_MODE)
		{
			starsCount = stats.stats;
			lives = stats.lives;
		}
		else
		{
			starsCount = stats.expStats;
			lives = stats.expLives;
		}
		
		// A star count below -1 means locked. -1 means available with no stars or lives shown. 0
		// or more shows the stars and lives.
		if(starsCount >= -1)
		{
			renderer.material.mainTextureOffset = Vector2.right * 0.5f;
			
			isAvailable = true;
			
			if(stats.mode != PlayerStats.GameMode.NORMAL_MODE)
			{
				isExpert = true;
			}
			
			if(starsCount >= 0)
			{
				// Example: a count of 2 with three star objects puts stars 0 and 1 at offset 0.5
				// and leaves star 2 at 0.
				for(int i = 0; i < stars.Length; ++i)
				{
					stars[i].renderer.enabled = true;
					
					// Stars beyond the earned count show the default offset.
					stars[i].renderer.material.mainTextureOffset = Vector3.right * (i+1 <= starsCount ? 0.5f : 0f);
				}
				
				expertBubble.renderer.enabled = isExpert;
				
				boxLives.renderer.enabled = true;
				livesText.renderer.enabled = true;
				
				livesText.text = lives.ToString();			
			}
			else
			{
				expertBubble.renderer.enabled = false;
				boxLives.renderer.enabled = false;
				livesText.renderer.enabled = false;
				
				for(int i = 0; i < stars.Length; ++i)
				{
					stars[i].renderer.enabled = false;
				}
			}
		}
		else
		{
			// Locked boxes keep the base texture at its default offset and shift the plajka
			// texture by half instead.
			plajka.renderer.material.mainTextureOffset = Vector3.right * 0.5f;
			
			boxLives.renderer.enabled = false;
			livesText.renderer.enabled = false;
			expertBubble.renderer.enabled = false;
			
			for(int i = 0; i < stars.Length; ++i)
			{
				stars[i].renderer.enabled = false;
			}
		}		
	}
}
