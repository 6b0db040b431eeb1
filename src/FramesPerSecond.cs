using UnityEngine;

public class FramesPerSecond : MonoBehaviour
{
	private float updateInterval = 0.5F;
	private float accum   = 0; // FPS accumulated over the interval
	private float frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	void Start()
	{
		if (!guiText) {
			print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}

		timeleft = updateInterval;
	}

	void Update()
	{
		timeleft -= Time.deltaTime;
		// Time.deltaTime is scaled by timeScale, so dividing timeScale by it gives the real rate.
		// For example, a 0.02 s frame at timeScale 2 gives deltaTime 0.04, and 2 / 0.04 = 50.
		accum += Time.timeScale / Time.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if (timeleft <= 0.0f) {
			// display two fractional digits (f2 format)
			guiText.text = "" + (accum / frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
