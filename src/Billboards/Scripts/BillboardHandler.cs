/*
 * Component that receives Billboard2D label clicks through the callback it holds.
 */
using UnityEngine;

public class BillboardHandler : MonoBehaviour
{
	/// <summary>
	/// Billboard2D calls this with itself on each click of its label.
	/// </summary>
	public BillboardClick HandleBillboardClick;
}
