/*
 * Draws one borderless icon button that sends the launcher back to the home screen. Setting
 * Parameters.Reference resizes the button relative to that rectangle.
 */
using UnityEngine;


public class LinkGUI : MonoBehaviour
{
	[System.Serializable]
	public class LinkParameters
	{
		public TelverioTools.RelativeButton Button;
		
		protected Rect mReference;
		
		public Rect Reference
		{
			get
			{
				return this.mReference;
			}
			set
			{
				this.mReference = value;
				this.Button.updateSize(this.mReference);
			}
		}
	};
	
	public LinkParameters Parameters;
	
	private void Start()
	{
	}
	
	public void Display()
	{
		// An empty GUIStyle draws only the icon, without the default button skin.
		if(GUI.Button(this.Parameters.Button.Position, this.Parameters.Button.Icon, new GUIStyle()))
		{
			TelverioLauncher.Instance.DisplayHome();
		}
	}
}
