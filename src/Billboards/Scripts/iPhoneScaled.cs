/*
 * On start, a screen whose aspect ratio is exactly 1.5 (such as 480×320) gets either the camera
 * viewport NewNormalizedRect or NewTransform's position, rotation and scale copied. Other ratios
 * change nothing.
 */
using UnityEngine;

public class iPhoneScaled : MonoBehaviour 
{

	public Transform NewTransform;
	public bool IsCamera;
	public Rect NewNormalizedRect;
	
	// Use this for initialization
	void Start () 
	{
		
	    float phyRatio	= (float)Screen.width/(float)Screen.height;
		
		if (phyRatio == 1.5)
		{
			if (IsCamera)
				camera.rect = NewNormalizedRect;
			else
			{
				this.transform.position = NewTransform.position;
				this.transform.rotation = NewTransform.rotation;
				this.transform.localScale = NewTransform.localScale;
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
