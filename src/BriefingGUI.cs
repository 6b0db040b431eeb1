/*
 * Builds the briefing screen for the level in Globals.Instance.levelIndex and handles its start
 * and back buttons. UpdateGUI sizes the orthographic camera and the tiled background. It then
 * calls GetLevelBriefing, which reads the level's XML asset for the briefing text, the new weapon
 * and unit cards, and the unit flags. Weapon flags come from LevelUtils. LateUpdate highlights
 * whichever button is under a held left button. On release it loads the level through LoadScreen
 * or returns to MainScreen.
 */
using UnityEngine;
using System;
using System.Xml;

public class BriefingGUI : MonoBehaviour {

	public GameObject backGround;
	public TextMesh levelNumberText;
	public TextMesh briefingText;

	public GameObject map;
	public GameObject weaponCard;
	public GameObject unitCard;
	public GameObject unitCard2;
	
	public Material[] mapMaterials;
	public Material[] intelligenceCards;
	public Material[] weaponsCards;
	
	public TextAsset[] briefings;
	
	public GameObject[] weapons;
	public GameObject[] units;
	
	public GameObject startText;
	public GameObject backText;
	
	private bool car1Available;
	private bool car2Available;
	private bool air1Available;
	private bool air2Available;
	private bool tank1Available;
	private bool tank2Available;
	private bool dirAvailable;
	
	private LevelInfo levelinfo = new LevelInfo();
	
	// Use this for initialization
	void Start () 
	{
		UpdateGUI();
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		// While the button is held, both texts are unselected each frame and the one under the
		// pointer is selected again, so the highlight follows the pointer.
		if(Input.GetMouseButton(0))
		{
			startText.BroadcastMessage("Unselect");
			backText.BroadcastMessage("Unselect");
			
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hit;
			bool hasHit = Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 10);			

			if(hasHit)
			{
				if(hit.transform.gameObject.GetInstanceID() == startText.GetInstanceID())
				{
					startText.BroadcastMessage("Select");
				}
				
				if(hit.transform.gameObject.GetInstanceID() == backText.GetInstanceID())
				{
					backText.BroadcastMessage("Select");
				}
			}
		}
		
		// Start clears shouldLoadBriefing before reloading LoadScreen, so the load goes on to the
		// level rather than back to this screen. Back goes straight to MainScreen.
		if(Input.GetMouseButtonUp(0))
		{
			startText.BroadcastMessage("Unselect");
			backText.BroadcastMessage("Unselect");
			
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hit;
			bool hasHit = Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 10);		
			
			
			if(hasHit)
			{
				if(hit.transform.gameObject.GetInstanceID() == startText.GetInstanceID())
				{
					SoundManager.Instance.PlayMouseUpSound();
					
					Globals.Instance.shouldLoadBriefing = false;
					Application.LoadLevel("LoadScreen");
				}
				
				if(hit.transform.gameObject.GetInstanceID() == backText.GetInstanceID())
				{
					SoundManager.Instance.PlayMouseUpSound();
					
					Application.LoadLevel("MainScreen");
				}
			}	
		}
	}
	
	public void UpdateGUI()
	{
		camera.orthographic = true;
		
		// A 3:2 screen such as 480x320 gets size 320, and a 4:3 screen such as 1024x768 gets 384.
		// Any other screen gets half its pixel height with integer division, clamped to 320..384;
		// 1280x720 gives 360.
		if(2 * Screen.width == 3 * Screen.height)
		{
			camera.orthographicSize = 320;		
		}
		else
		if(3 * Screen.width == 4 * Screen.height)
		{
			camera.orthographicSize = 384;
		}
		else
		{
			float size = Screen.height / 2;
			size = Mathf.Clamp(size, 320, 384);
			camera.orthographicSize = size;
		}
		
		// These are the full visible extents in world units. Dividing the texture scale by 256
		// tiles the background texture once every 256 units.
		float width = 2.0f * camera.orthographicSize * Screen.width / Screen.height;
		float height = 2.0f * camera.orthographicSize;
		
		backGround.transform.localScale = new Vector3(width, height, 1);
		backGround.renderer.material.SetTextureScale("_MainTex", new Vector2(width / 256, height / 256));
		
		// This appends the one-based number to whatever text the label already holds.
		levelNumberText.text += Globals.Instance.levelIndex.ToString();
		
		// levelIndex is one-based. briefings and mapMaterials are zero-based and need an entry for
		// every level.
		GetLevelBriefing(briefings[Globals.Instance.levelIndex-1]);
		
		map.renderer.material = mapMaterials[Globals.Instance.levelIndex-1];
		
		// The array order here must match the inspector order of the icons. GetLevelBriefing has
		// just filled levelinfo and the unit flags used below.
		weapons[0].active = levelinfo.heavyGunAvailable;
		weapons[1].active = levelinfo.cannonAvailable;
		weapons[2].active = levelinfo.flakCannonAvailable;
		weapons[3].active = levelinfo.artilleryAvailable;
		weapons[4].active = levelinfo.teslaAvailable;
		
		units[0].active = car1Available;
		units[1].active = car2Available;
		units[2].active = air1Available;
		units[3].active = air2Available;
		units[4].active = tank1Available;
		units[5].active = tank2Available;
		units[6].active = dirAvailable;		
	}
	
	public void GetLevelBriefing(TextAsset textAsset)
	{
		// LevelUtils parses the same asset for the weapon availability flags. The rest is read
		// here.
		levelinfo = LevelUtils.GetLevelInfo(textAsset);
	
		XmlDocument doc = new XmlDocument();
		// With no resolver, external DTDs and entities referenced by the asset are not fetched.
		doc.XmlResolver = null;
		doc.LoadXml(textAsset.text);
		
		XmlNode node = null;		

		node = doc.SelectSingleNode("/data/briefing");
		if(node != null)
		{
			briefingText.text = node.InnerText;
		}
		
		// A card number is one-based into its material array. A zero, or a missing element, hides
		// the card. An element without a number attribute makes the .Value access throw.
		node = doc.SelectSingleNode("/data/new_weapon");
		if(node != null)
		{
			int cardNumber = Convert.ToInt32(node.Attributes["number"].Value);
			
			if(cardNumber > 0)
			{
				weaponCard.renderer.material = weaponsCards[cardNumber-1];
			}
			else
			{
				weaponCard.renderer.enabled = false;
			}
		}
		else
		{
			weaponCard.renderer.enabled = false;
		}
		
		node = doc.SelectSingleNode("/data/new_unit");
		if(node != null)
		{
			int cardNumber = Convert.ToInt32(node.Attributes["number"].Value);
			
			if(cardNumber > 0)
			{
				unitCard.renderer.material = intelligenceCards[cardNumber-1];
			}
			else
			{
				unitCard.renderer.enabled = false;
			}
		}
		else
		{
			unitCard.renderer.enabled = false;
		}
		
		node = doc.SelectSingleNode("/data/new_unit2");
		if(node != null)
		{
			int cardNumber = Convert.ToInt32(node.Attributes["number"].Value);
			
			if(cardNumber > 0)
			{
				unitCard2.renderer.material = intelligenceCards[cardNumber-1];
			}
			else
			{
				unitCard2.renderer.enabled = false;
			}
		}
		else
		{
			unitCard2.renderer.enabled = false;
		}
		
		// A unit counts as available only when its attribute is exactly 1. A missing element
		// leaves the field as it was, false by default.
		node = doc.SelectSingleNode("/data/car1");
		if(node != null)
		{
			car1Available = (Convert.ToInt32(node.Attributes["available"].Value) == 1);
		}
		
		node = doc.SelectSingleNode("/data/car2");
		if(node != null)
		{
			car2Available = (Convert.ToInt32(node.Attributes["available"].Value) == 1);
		}
		
		node = doc.SelectSingleNode("/data/air1");
		if(node != null)
		{
			air1Available = (Convert.ToInt32(node.Attributes["available"].Value) == 1);
		}
		
		node = doc.SelectSingleNode("/data/air2");
		if(node != null)
		{
			air2Available = (Convert.ToInt32(node.Attributes["available"].Value) == 1);
		}
		
		node = doc.SelectSingleNode("/data/tank1");
		if(node != null)
		{
			tank1Available = (Convert.ToInt32(node.Attributes["available"].Value) == 1);
		}
		
		node = doc.SelectSingleNode("/data/tank2");
		if(node != null)
		{
			tank2Available = (Convert.ToInt32(node.Attributes["available"].Value) == 1);
		}
		
		node = doc.SelectSingleNode("/data/dir");
		if(node != null)
		{
			dirAvailable = (Convert.ToInt32(node.Attributes["available"].Value) == 1);
		}
	}
}
