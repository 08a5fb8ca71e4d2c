/*
 * Builds the bottom menu bar. It lays out the child widgets relative to Background, adds LinkGUI,
 * PopupGUI, dBMeterGUI and CompassGUI components to this object and hands each its serialized
 * parameters. OnGUI then draws the widgets chosen by Mode, and the two StackGUI references share
 * the bar's space. Update turns IHM off while the pointer is over the bar.
 */
using UnityEngine;

public class iPadMenuBarGUI : MonoBehaviour
{
	public enum DisplayMode
	{
		HOME,
		CATALOG,
		SCENARIO,
		NONE
	};
	
	public DisplayMode Mode;
	
	public TelverioTools.RelativeButton Background;
	
	public LinkGUI.LinkParameters LinkMenu;
	public PopupGUI.PopupParameters PopupMenu;
	public dBMeterGUI.dBMeterParameters dBMeterMenu;
	public CompassGUI.CompassParameters CompassMenu;
	
	public bool hasLanguageMenu;
	public LanguageGUI LanguageMenu;
	
	public StackGUI MaisonStack;
    public StackGUI PhotoStack;

	protected LinkGUI mLinks;
	protected PopupGUI mPopup;
	protected dBMeterGUI mdBMeter;
	private CompassGUI mCompass;

	/// <summary>
	/// The bar persists across scene loads.
	/// </summary>
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	private void Start()
	{
		Rect tRef = TelverioLauncher.Instance.MainCamera.ScreenSize;
		this.Background.updateSize(tRef);
		// After the relative resize, the bar is forced to the full reference width.
		this.Background.setWidth(tRef.width);
		
		// Each Reference is set and each Parameters is assigned right after AddComponent, before
		// the new component's Start runs.
		this.LinkMenu.Reference = this.Background.Position;		
		this.mLinks = gameObject.AddComponent<LinkGUI>();
		this.mLinks.Parameters = this.LinkMenu;
		
		Rect tRect = this.Background.Position;
		// With a language menu, the popup area starts after the language button.
		if(this.hasLanguageMenu)
		{
			this.LanguageMenu.Reference = this.Background.Position;
			tRect.x += this.LanguageMenu.Button.Position.width;
			tRect.width -= this.LanguageMenu.Button.Position.width;
		}
		
		this.PopupMenu.Reference = tRect;
		this.mPopup = gameObject.AddComponent<PopupGUI>();
		this.mPopup.Parameters = this.PopupMenu;
		
		this.mdBMeter = gameObject.AddComponent<dBMeterGUI>();
		this.mdBMeter.Parameters = this.dBMeterMenu;
		
		// The compass area excludes the link button's width at the right end.
		tRect = this.Background.Position;
		tRect.width -= this.LinkMenu.Button.Position.width;
		this.CompassMenu.Reference = tRect;
		this.mCompass = gameObject.AddComponent<CompassGUI>();
		this.mCompass.Parameters = this.CompassMenu;
		
		
		Rect tMenuRect = this.Background.Position;
		
		this.MaisonStack.Reference = this.Background.Position;
		// This reads the Maison button size only after its Reference setter has resized it, then
		// places the Photo stack just to its right.
		tMenuRect.x += MaisonStack.Button.Position.width;
		tMenuRect.width -= MaisonStack.Button.Position.width;

		this.PhotoStack.Reference = tMenuRect;
	}
	
	private void Update()
	{
		Rect tRef = TelverioLauncher.Instance.MainCamera.ScreenSize;
		
		Vector3 tPos = Input.mousePosition;
		tPos.y = tPos.y / Screen.height * tRef.height - tRef.y;
		tPos.y = tRef.height - tPos.y;
		
		// While navigation is locked, EnableIHM is left as it is.
		if(!TelverioLauncher.Instance.LockNavigation)
		{
			if(this.Background.Position.Contains(tPos))
				TelverioLauncher.Instance.EnableIHM = false;
			else if(this.hasLanguageMenu)
				TelverioLauncher.Instance.EnableIHM = !this.LanguageMenu.isOnMenu;
			else
				TelverioLauncher.Instance.EnableIHM = true;
		}
	}
	
	private void OnGUI()
	{		
		// The background is drawn first so that the widgets appear over it.
		GUI.DrawTexture(this.Background.Position, this.Background.Icon,ScaleMode.StretchToFill,true);
			
		switch(this.Mode)
		{
		case DisplayMode.HOME:			
			if(this.hasLanguageMenu)
				this.LanguageMenu.Display();
			
			this.mPopup.Display();
			break;
			
		case DisplayMode.CATALOG:
			// In CATALOG the Maison toggle shows its On icon and the Photo toggle its Off icon;
			// SCENARIO swaps them.
			this.MaisonStack.enableButton = true;
            this.PhotoStack.enableButton = false;
			this.MaisonStack.Display();
            this.PhotoStack.Display();
			this.mdBMeter.Display();
			break;
			
		case DisplayMode.SCENARIO:
			this.MaisonStack.enableButton = false;
            this.PhotoStack.enableButton = true;
			this.MaisonStack.Display();
            this.PhotoStack.Display();
			this.mdBMeter.Display();
			break;
			
		default:
			break;
		}
		
		// The link and compass widgets are drawn in every mode, including NONE.
		this.mLinks.Display();
		this.mCompass.Display();
	}
	
	public void SetCurrentCatalog(string pManager)
	{
		// Only the catalog call switches Mode; SetCurrentScenario only updates the selections.
		this.Mode = DisplayMode.CATALOG;
		this.MaisonStack.SetCurrentSelection(pManager);
        this.PhotoStack.SetCurrentSelection(pManager);
	}
	
	public void SetCurrentScenario(string pScenario)
	{
		this.MaisonStack.SetCurrentSelection(pScenario);
        this.PhotoStack.SetCurrentSelection(pScenario);
	}
	
	public void OpenStack()
	{
		this.MaisonStack.OpenStack();
        this.PhotoStack.OpenStack();
	}
	
	public void CloseStack()
	{
		this.MaisonStack.CloseStack();
        this.PhotoStack.CloseStack();
	}
	
	public void RegisterHandler()
	{
		this.mPopup.RegisterHandler();
		this.MaisonStack.RegisterHandler();
        this.PhotoStack.RegisterHandler();
	}
}
