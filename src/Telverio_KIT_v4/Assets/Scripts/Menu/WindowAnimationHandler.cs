/*
 * Unity component that only exposes one public WindowAnimated reference.
 */
using UnityEngine;

public class WindowAnimationHandler : MonoBehaviour 
{
	public WindowAnimated HandleWindowAnimation;

}
