/*
 * Persists across scene loads and saves the full-screen setting on quit.
 */
using UnityEngine;

public class ApplicationQuit : MonoBehaviour {
	
	// Use this for initialization
	void Awake () 
	{
		DontDestroyOnLoad(this);
	}
	
	void OnApplicationQuit() 
	{
		PlayerStats.Instance.SaveFullScreen();
	}
}
