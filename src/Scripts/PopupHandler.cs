/*
 * Holds an enabled flag and the Open and Close PopupFunction references for one popup.
 */
using UnityEngine;

public class PopupHandler : MonoBehaviour
{
	
	public bool IsEnable = false;

	public PopupFunction Open;
	public PopupFunction Close;

}
