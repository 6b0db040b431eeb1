/*
 * Scales the object to the screen's pixel size and starts the movie texture on its material.
 */
using UnityEngine;

public class VideoStart : MonoBehaviour
{
	void Start ()
	{
		Debug.Log(Screen.width + ":" + Screen.height);
		transform.localScale = new Vector3(Screen.width, Screen.height, 1);
		(renderer.material.mainTexture as MovieTexture).Play();
	}
}
