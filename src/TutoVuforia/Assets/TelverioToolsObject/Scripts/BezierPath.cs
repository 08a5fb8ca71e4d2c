using UnityEngine;

/// <summary>
/// Bezier curve defined by its control points
/// </summary>
public class BezierPath : MonoBehaviour
{
	/// <summary>
	/// The control points, from start to end
	/// </summary>
	public Transform[] ControlPoints;

	/// <summary>
	/// Computes the point of the curve at the given time
	/// </summary>
	/// <returns>The point.</returns>
	/// <param name="pTime">Time in [0,1].</param>
	public Vector3 ComputePoint(float pTime)
	{
		Vector3[] lPoints = new Vector3[ControlPoints.Length];
		for (int i = 0; i < lPoints.Length; i++)
		{
			lPoints[i] = ControlPoints[i].position;
		}
		for (int lCount = lPoints.Length - 1; lCount > 0; lCount--)
		{
			for (int i = 0; i < lCount; i++)
			{
				lPoints[i] = Vector3.Lerp(lPoints[i], lPoints[i + 1], pTime);
			}
		}
		return lPoints[0];
	}
}
