/*
 * Shows a quit button after the pointer rests over its area for the configured shutdown delay, and
 * quits when the button is clicked. The object persists across scene loads. Start converts
 * ButtonRect from fractions of the camera's ScreenSize into GUI pixels, Update runs the hover and
 * hide timers, and OnGUI draws the button.
 */
using UnityEngine;

public class QuitManager : MonoBehaviour
{
	public Texture2D Button;
	public Rect ButtonRect;

	protected bool mDisplayButton = false;

	protected float mElapsedTime = 0;
	protected float mTimeBeforeHide = 0;

	void Awake()
	{
		Object.DontDestroyOnLoad( gameObject );
	}

	void Start ()
	{
		Rect lScreenSize = TelverioLauncher.Instance.MainCamera.ScreenSize;

		// For example, x = 0.9 with a ScreenSize width of 1000 and offset 0 gives 900.
		ButtonRect.x = ButtonRect.x * lScreenSize.width + lScreenSize.x;
		ButtonRect.y = ButtonRect.y * lScreenSize.height + lScreenSize.y;
		ButtonRect.width  = ButtonRect.width * lScreenSize.width;
		ButtonRect.height = ButtonRect.height * lScreenSize.height;

		mDisplayButton = false;
		mElapsedTime = 0;
		mTimeBeforeHide = 0;
	}

	void Update ()
	{
		Rect lScreenSize = TelverioLauncher.Instance.MainCamera.ScreenSize;

		Vector3 lMousePosition = Input.mousePosition;
		// Only y is converted: it is rescaled into ScreenSize height, then flipped, because GUI y
		// grows downward.
		lMousePosition.y = lMousePosition.y  / (float)Screen.height * lScreenSize.height - lScreenSize.y;
		lMousePosition.y = lScreenSize.height - lMousePosition.y ;
		if ( ButtonRect.Contains( lMousePosition ) )
		{
			// add time
			mElapsedTime += Time.deltaTime;
			// A delay of zero or less means hovering never shows the button.
			if (TelverioManager.Instance.configuration.shutdownDelay > 0.0f &&
			    mElapsedTime > TelverioManager.Instance.configuration.shutdownDelay)
			{
				mDisplayButton = true;
				mTimeBeforeHide = 0;
			}
		}
		else
		{
			mElapsedTime = 0.0f;

			if(mDisplayButton)
			{
				// The hide timer runs only while the button is shown and the pointer is away from
				// it.
				mTimeBeforeHide += Time.deltaTime;
				if ( TelverioManager.Instance.configuration.shutdownDelay > 0.0f &&
				    mTimeBeforeHide > TelverioManager.Instance.configuration.shutdownDelay)
				{
					mDisplayButton = false;
				}
			}
		}

		// Clicking anywhere outside the button hides it at once.
		if(mDisplayButton && Input.GetMouseButtonDown(0) && !ButtonRect.Contains( lMousePosition ))
		{
			mDisplayButton = false;
		}
	}

	void OnGUI ()
	{
		// The debug flag keeps the button visible regardless of the timers.
		if (mDisplayButton || TelverioLauncher.Instance.debugTelverio)
		{
			if( GUI.Button( ButtonRect, Button, new GUIStyle() ) )
			{
				Application.Quit();
			}
		}
	}



}
