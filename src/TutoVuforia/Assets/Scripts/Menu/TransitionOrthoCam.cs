/*
 * After this camera renders, draws one quad with the transition material over the transition
 * scenario's camera rectangle, in screen coordinates normalized to 0..1. InitTexture separately
 * binds the emitter and listener scenarios' render textures to their materials.
 */
using UnityEngine;

public class TransitionOrthoCam : MonoBehaviour {

	public Material EmetorMaterial;
	public Material ListenerMaterial;
	public Material TransitionMaterial;
	public CameraScenario2 EmetorCameraScenario;
	public CameraScenario2 ListenerCameraScenario;
	public CameraScenario2 TransitionCameraScenario;
	
	private Rect currentRect;
	
	//=================================================================================================
	
	void Start()
	{
	}
	
	//=================================================================================================
	
	public void InitTexture()
	{
		// Copies the texture reference at call time, so a different texture later held by
		// RenderTex is not used until this runs again.
		EmetorMaterial.mainTexture = EmetorCameraScenario.RenderTex;
		ListenerMaterial.mainTexture = ListenerCameraScenario.RenderTex;
	}
	
	//=================================================================================================
	
	void OnPostRender ()
	{
		 // Unity's null check also fails on a destroyed material; drawing is then skipped after an
		 // error log.
		 if (!TransitionMaterial)
         {
         	Debug.LogError("Please Assign a materials");
         	return;
         }
         GL.PushMatrix ();
         GL.LoadOrtho(); // draw in "normalized orthoscopic view" dans la porte de {< 0..1>,< 0..1 >}
         
         currentRect = TransitionCameraScenario.CamRect;
         
         // Corners go bottom-left, top-left, top-right, bottom-right with matching UVs, so a
         // CamRect of (0.5,0,0.5,1) shows the whole texture, unflipped, on the right half.
         TransitionMaterial.SetPass (0);
         GL.Begin (GL.QUADS);
         GL.Color(Color.white);
         GL.TexCoord2(0,0);
         GL.Vertex3(TransitionCameraScenario.CamRect.xMin,TransitionCameraScenario.CamRect.yMin,0);
         GL.TexCoord2(0,1);
         GL.Vertex3(TransitionCameraScenario.CamRect.xMin,TransitionCameraScenario.CamRect.yMax,0);
         GL.TexCoord2(1,1);
         GL.Vertex3(TransitionCameraScenario.CamRect.xMax,TransitionCameraScenario.CamRect.yMax,0);
         GL.TexCoord2(1,0);
         GL.Vertex3(TransitionCameraScenario.CamRect.xMax,TransitionCameraScenario.CamRect.yMin,0);
         GL.End();
         GL.PopMatrix ();
	}
}
