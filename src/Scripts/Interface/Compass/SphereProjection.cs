using UnityEngine;

/// <summary>
/// Ambisonos sphere projection: holds the compass image
/// </summary>
public class SphereProjection : MonoBehaviour
{
	/// <summary>
	/// The compass image
	/// </summary>
	public Texture Icon;
}
