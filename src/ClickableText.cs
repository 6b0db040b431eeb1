/*
 * Colours a text label by setting its material's _Color to the selected or unselected colour when
 * Select or Unselect arrives.
 */
using UnityEngine;

public class ClickableText : MonoBehaviour
{
	public Color unselectedColor = new Color (16 / 255.0f, 37 / 255.0f, 84 / 255.0f);
	public Color selectedColor = new Color (155 / 255.0f, 5 / 255.0f, 5 / 255.0f);

	public void Unselect()
	{
		renderer.material.SetColor ("_Color", unselectedColor);
	}
	
	public void Select()
	{
		renderer.material.SetColor ("_Color", selectedColor);
	}
}
