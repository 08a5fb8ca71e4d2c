using UnityEngine;

public class Fps : MonoBehaviour
{
		public float updateInterval = 0.5F;
		private float lastInterval; // Last interval end time
		private float frames = 0; // Frames over current interval
		private float fps; // Current FPS
		private bool display = false;
		
		void  Awake()
		{
				DontDestroyOnLoad (transform.gameObject);	
		}
		void  Start()
		{
				// realtimeSinceStartup ignores Time.timeScale, so the reading stays valid when the
				// game is paused.
				lastInterval = Time.realtimeSinceStartup;
				frames = 0;
				display = false;
		}
		
		void  OnGUI()
		{
				if(display || TelverioLauncher.Instance.debugTelverio ) // allows you to quickly activate/deactivate the display in your application
				GUILayout.Label ("" + fps.ToString ("f2") + " fps");
		}
		
		void Update()
		{
	    	++frames;
				float timeNow = Time.realtimeSinceStartup;
				if (timeNow > lastInterval + updateInterval)
				{
						// Example: 30 frames over 0.5 s gives 60 fps.
						fps = frames / (timeNow - lastInterval);
						frames = 0;
						lastInterval = timeNow;
				}

				if(Input.GetKeyUp(KeyCode.D))
				{
					display = !display;
				}
		}
}
