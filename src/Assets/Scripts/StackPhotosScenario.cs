/*
 * Holds the photo_explode animation frozen at its midpoint, then rewinds it once enough time has
 * passed while it was not playing. The time count is reset to zero after each rewind.
 */
using UnityEngine;

public class StackPhotosScenario : MonoBehaviour {
	
	
	
	public Animation animPhoto;

	float elpasedtime;
	
	bool statusInit;
	
	public Material bottom;
	public Material top;
	public GameObject TopImage;
	public Renderer BottomImage;
	
	public int Counter;
	private int count;
	public float timeToPlay = 10f;
	
	void Start () {
		
		count = 0;
		
		statusInit = true;
		
	
		// Starting at 5 with the default timeToPlay of 10 means the first rewind comes after about
		// 5 idle seconds.
		elpasedtime = 5f ; 
		
		
	}
	
	// Update is called once per frame
	void Update () {
	  
		if(statusInit)
		{
	
			animPhoto["photo_explode"].normalizedTime = 0.5f;
			animPhoto["photo_explode"].enabled = true;
			animPhoto.Sample();
			animPhoto["photo_explode"].enabled = false;
		}
		
	
		if(!animPhoto.isPlaying){
			elpasedtime += Time.deltaTime;
		}
		
		  
		if(elpasedtime > timeToPlay)
		{
			statusInit = false ; 
			animPhoto.Rewind("photo_explode");
			elpasedtime = 0f;
		}
	}
}
