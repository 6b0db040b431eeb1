/*
 * Each LateUpdate, picks the build or sell menu from SceneManager state. A selected turret place
 * that holds a weapon opens the sell menu, an empty place opens the build menu, and no selection
 * closes both. BuildMenuGUI ignores repeated calls, so it can be called every frame.
 */
using UnityEngine;

public class BuildSellMenuGUI : MonoBehaviour
{
	public BuildMenuGUI buildMenuGUI;
	public SellMenuGUI sellMenuGUI;

	public static bool newTurretPlaceClicked = false;

	void LateUpdate()
	{
		if (SceneManager.Instance.ShowBuildSellMenu){
			if (SceneManager.Instance.SelectedTurretPlace.currentWeapon != null){
				buildMenuGUI.CloseMenu();
				sellMenuGUI.OpenMenu();
			} else {
				buildMenuGUI.OpenMenu();
				sellMenuGUI.CloseMenu();
			}
		}
		else {
			buildMenuGUI.CloseMenu();
			sellMenuGUI.CloseMenu();
		}
	}
#region Turret View
	/// <summary>
	/// Only an empty selected place refreshes the build buttons' previews.
	/// </summary>
	public void UpdateTurretPreview()
	{	
		if (SceneManager.Instance.ShowBuildSellMenu){
			if (SceneManager.Instance.SelectedTurretPlace.currentWeapon == null) {
				buildMenuGUI.UpdateTurretPreview ();
			}
		}
	}
#endregion
}
