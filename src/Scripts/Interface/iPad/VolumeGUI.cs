/*
 * Shows a speaker button at the left of the screen. Hovering over it reveals a vertical slider
 * bound to AudioListener.volume and turns IHM off. Once the pointer is outside both the button and
 * the slider, the slider hides after timeToHideSlider seconds and IHM is turned back on. The
 * rectangles are written as fractions of the ScreenSize reference and converted to pixels once in
 * Start. The component draws itself from its own OnGUI.
 */
using UnityEngine;

public class VolumeGUI : MonoBehaviour
{
	public Texture2D buttonTex;
	public Texture2D sliderTex;
	public Texture2D cursorTex;
	
	private GUIStyle volStyle;
	private GUIStyle volumeStyle;
	
	private Rect buttonRect = new Rect(0.009f, 0.901f, 0.033f, 0.059f);
	private Rect sliderRect = new Rect(0.009f, 0.689f, 0.033f, 0.278f);
	private Rect cursorRect = new Rect(0.009f, 0.714f, 0.033f, 0.019f);
	/// <summary>
	/// x is the top of the slider track and y is its length, both as fractions of the reference
	/// height; Display uses them as the slider's y and height.
	/// </summary>
	private Vector2 cursorClamp = new Vector2(0.714f, 0.183f);
	
	private bool isShowingSlider;
	private bool willHideSlider;

	private float timeToHideSlider;
	private float currentTimeSlider;
	
	private void Start ()
	{
		Rect tRef = TelverioLauncher.Instance.MainCamera.ScreenSize;		
		this.buttonRect.x = this.buttonRect.x * tRef.width + tRef.x;
		this.buttonRect.y = this.buttonRect.y * tRef.height + tRef.y;
		this.buttonRect.width = this.buttonRect.width * tRef.width;
		this.buttonRect.height = this.buttonRect.height * tRef.height;
		
		this.sliderRect.x = this.sliderRect.x * tRef.width + tRef.x;
		this.sliderRect.y = this.sliderRect.y * tRef.height + tRef.y;
		this.sliderRect.width = this.sliderRect.width * tRef.width;
		this.sliderRect.height = this.sliderRect.height * tRef.height;
		
		this.cursorRect.x = this.cursorRect.x * tRef.width + tRef.x;
		this.cursorRect.y = this.cursorRect.y * tRef.height + tRef.y;
		this.cursorRect.width = this.cursorRect.width * tRef.width;
		this.cursorRect.height = this.cursorRect.height * tRef.height;
		
		this.cursorClamp.x = this.cursorClamp.x * tRef.height;
		this.cursorClamp.y = this.cursorClamp.y * tRef.height;
		
		this.volStyle = new GUIStyle();
        this.volStyle.normal.background = this.sliderTex;
		// The overflow stretches the track background up to the top and down to the bottom of
		// sliderRect, while the cursor stays within the clamp range. For example, with a 1000 px
		// reference at y 0, the top overflow is 714-689 = 25 and the bottom is 967-897 = 70.
		this.volStyle.overflow = new RectOffset(0, 0, (int)(this.cursorClamp.x - this.sliderRect.y), (int)(this.sliderRect.y + this.sliderRect.height - (this.cursorClamp.x + this.cursorClamp.y)));
		
		this.volumeStyle = new GUIStyle();
		this.volumeStyle.normal.background = this.cursorTex;
		this.volumeStyle.fixedWidth = this.cursorRect.width;
		this.volumeStyle.fixedHeight = this.cursorRect.height;
		this.volumeStyle.imagePosition = ImagePosition.ImageOnly;
		
		this.isShowingSlider = false;
		this.willHideSlider = false;
		this.timeToHideSlider = 1;
		this.currentTimeSlider = 0.00f;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		Rect tRef = TelverioLauncher.Instance.MainCamera.ScreenSize;
		
		Vector3 tPos = Input.mousePosition;
		tPos.y = tPos.y / Screen.height * tRef.height - tRef.y;
		tPos.y = tRef.height - tPos.y;
		
		// Hovering over the button shows the slider and cancels any pending hide.
		if(this.buttonRect.Contains(tPos))
		{
			this.isShowingSlider = true;
			this.willHideSlider = false;
			TelverioLauncher.Instance.EnableIHM = false;
		}
		else if(!this.sliderRect.Contains(tPos))
		{            
            if (!willHideSlider && isShowingSlider)
            {
                willHideSlider = true;
                currentTimeSlider = Time.time;
            }
		}
	}
	
	private void FixedUpdate()
	{
		if (this.willHideSlider && this.isShowingSlider)
		{
			// The start time comes from Time.time in Update and is compared with Time.fixedTime
			// here.
			if(Time.fixedTime - this.currentTimeSlider >= this.timeToHideSlider)
			{				
				this.isShowingSlider = false;
				this.willHideSlider = false;
				TelverioLauncher.Instance.EnableIHM = true;
			}
		}
	}
	
	private void OnGUI()
	{
		Display();
	}
	
	public void Display()
	{
		// The min value is 1 and the max is 0, so the top of the slider means full volume.
		if(this.isShowingSlider)
			AudioListener.volume = GUI.VerticalSlider(new Rect(this.sliderRect.x, this.cursorClamp.x, this.sliderRect.width, this.cursorClamp.y),
			                                          AudioListener.volume, 1f, 0f, volStyle, volumeStyle);
		
		// The button label is drawn after the slider, so it sits on top.
		GUI.Label(this.buttonRect, buttonTex, new GUIStyle());
	}
}
