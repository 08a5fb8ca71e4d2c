/*
 * Reveals a hidden Debug button. Keeping the pointer inside DebugRect longer than the configured
 * shutdown delay shows it; leaving the rect for that long, or clicking outside it, hides it again.
 * Clicking the button toggles the launcher's debug flag, and the object persists across scene
 * loads.
 */
using UnityEngine;

/// <summary>
/// GUI Component to activate scene debug
/// </summary>
public class DebugActivator : MonoBehaviour {

	// Position of the zone to activate
	public Rect DebugRect;
	// size of activation zone
	public float ZoneWidth;

	protected bool mDisplayButton;
	protected float mElapsedTime;
	protected float mTimeBeforeHide;

	protected bool mControl1;
	protected bool mControl2;
	protected bool mControl3;

	protected Rect mZone1;
	protected Rect mZone2;
	protected Rect mZone3;

	void Awake(){
		
		DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	void Start () {
		mZone1 = new Rect(DebugRect.xMin, 
		                  DebugRect.yMin, 
		                  ZoneWidth, 
		                  ZoneWidth);
		mZone2 = new Rect(DebugRect.xMin,
		                  DebugRect.yMax,
		                  ZoneWidth,
		                  ZoneWidth);
		mZone3 = new Rect(DebugRect.xMax,
		                  DebugRect.yMin+DebugRect.height/2,
		                  ZoneWidth,
		                  ZoneWidth);

		mDisplayButton = false;
		mElapsedTime = 0.0f;
		mTimeBeforeHide = 0.0f;

	}
	
	// Update is called once per frame
	void Update () {

		Rect screenSize = TelverioLauncher.Instance.MainCamera.ScreenSize;
		
		Vector3 vec = Input.mousePosition;
		// Converts the mouse y into GUI coordinates of the camera screen area. Example: with
		// Screen.height and the area height both 800 and area y 0, a mouse y of 700 becomes GUI y
		// 100.
		vec.y = (vec.y / Screen.height) * screenSize.height - screenSize.y;
		vec.y = screenSize.height - vec.y;
		
		if(DebugRect.Contains(vec)){
			
			mElapsedTime += Time.deltaTime;
			
			// With a delay of zero or less, the button never appears.
			if(TelverioManager.Instance.configuration.shutdownDelay > 0.0f
			   && mElapsedTime > TelverioManager.Instance.configuration.shutdownDelay){
				mDisplayButton = true;
				mTimeBeforeHide = 0.0f;
			}
		}else{
			
			mElapsedTime = 0.0f;
			
			if(mDisplayButton){
				
				mTimeBeforeHide += Time.deltaTime;
				if(TelverioManager.Instance.configuration.shutdownDelay > 0.0f
				   && mTimeBeforeHide > TelverioManager.Instance.configuration.shutdownDelay){
					
					mDisplayButton = false;
				}
			}
		}
		
		if(mDisplayButton){
			// A press outside the rect hides the button at once.
			if(Input.GetMouseButtonDown(0) && !DebugRect.Contains(vec))
				mDisplayButton = false;
		}
		
	}

	void OnGUI () {
		if(mDisplayButton && GUI.Button(DebugRect, "Debug"))
			TelverioLauncher.Instance.debugTelverio = !TelverioLauncher.Instance.debugTelverio;
	}
}
