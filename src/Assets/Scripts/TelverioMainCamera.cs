/*
 * Computes the centered area that keeps Ratio's aspect on the current screen, both as a normalized
 * rect and in pixels.
 */
using System;
using UnityEngine;

[Serializable]
public class TelverioMainCamera
{
	public Vector2 Ratio;
	
	protected Rect mNormalizedRect;
	public Rect Normalized
	{
		get { return mNormalizedRect; }
	}
	
	protected Rect mScreenSize;
	public Rect ScreenSize
	{
		get { return mScreenSize; }
	}
	
	public void ComputeRect()
	{
		float lMaxRatio = Ratio.x/Ratio.y;
		float lScreenRatio = (float)Screen.width / (float)Screen.height;
		float lComputedRatio = lScreenRatio / lMaxRatio;
		mNormalizedRect = new Rect(0, 0, 1, 1);
		mScreenSize = new Rect(0, 0, 1, 1);
		// With Ratio 4:3 on a 16:9 screen the ratio is 1.333, so width is 0.75 and x is 0.125. A
		// 4:3 screen with a 16:9 Ratio gives 0.75, so height is 0.75 and y is 0.125.
		if (lComputedRatio < 1.0f)
		{
			mNormalizedRect.height = lComputedRatio;
			mNormalizedRect.y = (1.0f - lComputedRatio)/2.0f;
		}
		else
		{
			float lNewRatioWidth = 1.0f / lComputedRatio;
			mNormalizedRect.width = lNewRatioWidth;
			mNormalizedRect.x = (1.0f - lNewRatioWidth)/2.0f;
		}
		
		mScreenSize.x = Screen.width * mNormalizedRect.x;
		mScreenSize.y = Screen.height * mNormalizedRect.y;
		mScreenSize.width = Screen.width * mNormalizedRect.width;
		mScreenSize.height = Screen.height * mNormalizedRect.height;
	}
}
