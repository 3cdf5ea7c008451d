using UnityEngine;


public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5F;
	
	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	float prevTime;
	
	void Start()
	{
		if( !guiText )
		{
			print ("UtilityFramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;  
	}
	
	void Update()
	{
		// Real time rather than Time.deltaTime, so the readout is unaffected by Time.timeScale
		// changes.
		float timeDelta = Time.realtimeSinceStartup - prevTime;
		prevTime = Time.realtimeSinceStartup;
		timeleft -= timeDelta;
		accum += timeDelta;
		frames++;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0F )
		{
			// display two fractional digits (f2 format)
			float fps = frames / accum;
			// fps is frames over elapsed seconds: 30 frames in 0.5 s shows "60.00 FPS". Below 10
			// is red, below 30 yellow.
			string format = System.String.Format("{0:F2} FPS",fps);
			guiText.text = format;
			if(fps < 10)
				guiText.material.color = Color.red;
			else 	if(fps < 30)
				guiText.material.color = Color.yellow; 
			else
				guiText.material.color = Color.green;
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
