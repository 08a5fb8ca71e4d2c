/*
 * Renders the dB camera into a 202×67 render texture and draws that texture as a label in
 * calculRect, which Start converts from fractions of the ScreenSize reference to pixels. It has no
 * OnGUI, so another component must call Display during its GUI pass.
 */
using UnityEngine;

public class dBMeterGUI : MonoBehaviour
{
	[System.Serializable]
	public class dBMeterParameters
	{
		public Camera dBCamera;
	}
	
	public dBMeterParameters Parameters;
	
	private RenderTexture dBTexture;
	public Rect calculRect = new Rect(0.4013672f, 0.91f, 0.19726562f, 0.087239586f);
	
	private void Start ()
	{
		this.dBTexture = new RenderTexture(202,67,32, RenderTextureFormat.ARGB32);
		// The instance ID makes the texture name unique per meter.
		this.dBTexture.name = "__dBTexture" + GetInstanceID();
		this.dBTexture.isPowerOfTwo = false;
		// DontSave keeps the runtime texture out of scene saving.
		this.dBTexture.hideFlags = HideFlags.DontSave;
        this.Parameters.dBCamera.targetTexture = this.dBTexture;
		
		Rect tRef = TelverioLauncher.Instance.MainCamera.ScreenSize;		
		this.calculRect.x = this.calculRect.x * tRef.width + tRef.x;
		this.calculRect.y = this.calculRect.y * tRef.height + tRef.y;
		this.calculRect.width = this.calculRect.width * tRef.width;
		this.calculRect.height = this.calculRect.height * tRef.height;
	}
	
	// Update is called once per frame
	private void Update ()
	{
	}
	
	public void Display()
	{
		GUI.Label(this.calculRect, this.dBTexture, new GUIStyle());
	}
}
