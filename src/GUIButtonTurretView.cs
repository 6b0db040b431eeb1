/*
 * Accepts Select and Unselect messages but does nothing with them.
 */
using UnityEngine;

public class GUIButtonTurretView : MonoBehaviour
{
	public void Unselect()
	{
	}
	
	public void Select()
	{
	}
}
