/*
 * iPhone version of the menu bar, laid out in menuRect, which Start converts from fractions of the
 * ScreenSize reference to pixels. The link, popup and both stacks use menuRect as their reference,
 * and it adds link, popup and dB meter components but no compass or language menu. Its OnGUI draws
 * the stacks and separator only in CATALOG and SCENARIO, and the filet, link and popup in every
 * mode.
 */
using UnityEngine;

public class iPhoneMenuBarGUI : iPadMenuBarGUI
{
	public Rect menuRect = new Rect(0.0f, 0.897f, 1.0f, 0.103f);
	public Texture backgroundTex;
	public TelverioTools.IhmButtonLocal PopupFiletTex;
	public TelverioTools.IhmButtonLocal SeperationTex;
	
	private void Start()
	{
		Rect tRef = TelverioLauncher.Instance.MainCamera.ScreenSize;
		this.menuRect.x = this.menuRect.x * tRef.width + tRef.x;
		this.menuRect.y = this.menuRect.y * tRef.height + tRef.y;
		this.menuRect.width = this.menuRect.width * tRef.width;
		this.menuRect.height = this.menuRect.height * tRef.height;
		this.PopupFiletTex.updateSize(tRef);
		this.SeperationTex.updateSize(tRef);
		
		this.LinkMenu.Reference = this.menuRect;
		this.PopupMenu.Reference = this.menuRect;
		this.MaisonStack.Reference = this.menuRect;
		Rect tMenuRect = this.menuRect;
		// The Photo stack starts at the separator's right edge; the width is left as the full bar
		// width.
		tMenuRect.x = this.SeperationTex.Position.xMax;
		this.PhotoStack.Reference = tMenuRect;
		
		this.mLinks = gameObject.AddComponent<LinkGUI>();
		this.mLinks.Parameters = this.LinkMenu;
		
		this.mPopup = gameObject.AddComponent<PopupGUI>();
		this.mPopup.Parameters = this.PopupMenu;
		
		this.mdBMeter = gameObject.AddComponent<dBMeterGUI>();
		this.mdBMeter.Parameters = this.dBMeterMenu;
	}
	
	private void Update()
	{
		Rect tRef = TelverioLauncher.Instance.MainCamera.ScreenSize;
		
		Vector3 tPos = Input.mousePosition;
		tPos.y = tPos.y / Screen.height * tRef.height - tRef.y;
		tPos.y = tRef.height - tPos.y;
		
		if(!TelverioLauncher.Instance.LockNavigation)
		{
			// Unlike the iPad bar, the language menu is not checked here.
			if(this.menuRect.Contains(tPos))
				TelverioLauncher.Instance.EnableIHM = false;
			else
				TelverioLauncher.Instance.EnableIHM = true;
		}
	}
	
	private void OnGUI()
	{		
		GUI.DrawTexture(this.menuRect, this.backgroundTex,ScaleMode.StretchToFill,true);
			
		switch(this.Mode)
		{
		case DisplayMode.CATALOG:
			GUI.Label(this.SeperationTex.Position, this.SeperationTex.Icon, new GUIStyle());
			this.MaisonStack.enableButton = true;
            this.PhotoStack.enableButton = false;
			this.MaisonStack.Display();
            this.PhotoStack.Display();
			this.mdBMeter.Display();
			break;
			
		case DisplayMode.SCENARIO:				
			GUI.Label(this.SeperationTex.Position, this.SeperationTex.Icon, new GUIStyle());
			this.MaisonStack.enableButton = false;
            this.PhotoStack.enableButton = true;
			this.MaisonStack.Display();
            this.PhotoStack.Display();
            this.mdBMeter.Display();
			break;
			
		default:
				break;
		}
		
		// The popup is drawn in every mode here, whereas the iPad bar draws it only in HOME.
		GUI.Label(this.PopupFiletTex.Position, this.PopupFiletTex.Icon, new GUIStyle());
		this.mLinks.Display();
		this.mPopup.Display();
	}
}
