/*
 * Pulses this object's scale between MinScale and MaxScale every frame, and tints the shared Halo
 * material in response to cover-flow and window events. Start wires CurrentCover, WindowAnimated
 * and the empty Nope handler into the sibling CoverFlowHandler and WindowAnimationHandler
 * components, so every color change comes from their callbacks.
 */
using UnityEngine;

public class HaloManager : MonoBehaviour
{
	public Material Halo;
	public ScenarioManager Manager;
	public int MaxSolution;
	
	public Vector3 MinScale;
	public Vector3 MaxScale;
	public float TimeTransition;
	
	// Use this for initialization
	private void Start ()
	{
		CoverFlowHandler tFlow = GetComponent<CoverFlowHandler>();
		tFlow.SetCurrentCover = CurrentCover;
		tFlow.HandleStartCover = Nope;
		tFlow.HandleStopCover = Nope;
		
		WindowAnimationHandler tWindow = GetComponent<WindowAnimationHandler>();
		tWindow.HandleWindowAnimation = WindowAnimated;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		this.AnimateScale();
	}
	
#region Function
	private void AnimateScale()
	{		
		// sin² stays in 0..1, so the scale swings between MinScale and MaxScale with a period of
		// 3π/TimeTransition seconds.
		transform.localScale = Mathf.Sin(Time.time * TimeTransition/3) * 
								Mathf.Sin(Time.time * TimeTransition/3) * 
								(this.MaxScale - this.MinScale) + this.MinScale;
	}
	
	public void CurrentCover(int pIndex)
	{
		float tRatio = 0f;
		// While the manager is open the ratio stays 0, giving pure red; for example pIndex 2 of
		// MaxSolution 4 gives ratio 0.5, so the color is red 0 and green 0.5.
		if(!Manager.Open)
			tRatio = (float)pIndex/(float)MaxSolution;
		
		Color tColor = new Color(1-tRatio*2,tRatio,0,0.7f);
		Halo.SetColor("_Color", tColor);
	}
	
	public void Nope()
	{
	}
	
	public void WindowAnimated(bool pOpen)
	{
		if(pOpen)
		{			
			Color tColor = new Color(1,0,0,0.7f);
			Halo.SetColor("_Color", tColor);
		}
	}
#endregion
}
