/*
 * Turns this object to face Target every frame, in edit mode as well as in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraTarget : MonoBehaviour
{
    public Transform Target;

	void Start()
	{
	}
	
	void Update()
	{
        transform.LookAt(Target);
	}
}
