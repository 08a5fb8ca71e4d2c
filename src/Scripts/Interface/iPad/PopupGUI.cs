/*
 * Shows a menu-bar button that opens a localized popup image through
 * TelverioLauncher.DisplayPopup. Start picks the streaming-assets root for the platform, sizes
 * PopupTexture to the screen, and installs UpdateImages as the language-change callback before
 * loading the image once. A click sets mShowPopup and the launcher's ActivePopup flag. The popup
 * is then redrawn every GUI pass until the launcher clears that flag.
 */
using UnityEngine;

public class PopupGUI : LanguageHandler
{	
	private Texture2D PopupImage;

	[System.Serializable]
	public class PopupParameters
	{
		public string Name;
		
		public TelverioTools.RelativeButton Button;
		
		public TelverioTools.IhmButtonLocal PopupTexture;
		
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
	
	public PopupParameters Parameters;
	
	private bool mShowPopup;
	
	private bool mLoading;
	
	protected string pathPlatform;
	
	private void Start()
	{
		// Android reads assets from inside the APK through a jar URL, iOS from the Raw folder, and
		// other platforms from StreamingAssets.
		if(Application.platform == RuntimePlatform.Android)
			pathPlatform = "jar:file://" + Application.dataPath + "!/assets/Telverio";
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
			pathPlatform = Application.dataPath + "/Raw/Telverio";
		else
			pathPlatform = Application.dataPath + "/StreamingAssets/Telverio";
		
		Rect tRef = TelverioLauncher.Instance.MainCamera.ScreenSize;
		this.mLoading = false;		
		this.Parameters.PopupTexture.updateSize(tRef);
		
		// The callback is assigned before registering, so a later language switch reloads the
		// image for the new language.
		this.LanguageChanged = UpdateImages;
		this.UpdateImages();
		
		this.RegisterHandler();
		
		this.mShowPopup = false;
	}
	
	public void Display()
	{		
		// Nothing is drawn, not even the button, while UpdateImages has the loading flag set.
		if(!mLoading)
		{
			if(GUI.Button(this.Parameters.Button.Position, this.Parameters.Button.Icon, new GUIStyle()))
			{
				this.mShowPopup = true;
				TelverioLauncher.Instance.ActivePopup = true;
			}
			
			if(mShowPopup)
			{
				Vector2	tReference = new Vector2(Parameters.PopupTexture.Position.width,Parameters.PopupTexture.Position.height);
				
				TelverioLauncher.Instance.DisplayPopup(PopupImage, tReference, false, new Rect(0.9063f, 0.05187f, 0.059925f, 0.05724f));
				
				// Once the launcher has reset ActivePopup, the local flag follows and the popup
				// stops being drawn.
				if(!TelverioLauncher.Instance.ActivePopup)
					mShowPopup = false;
			}
		}
	}
	
	public void RegisterHandler()
	{
		TelverioLauncher.Instance.AddLanguageHandler(this);
	}
	
	private void UpdateImages()
	{
		Debug.Log ("Je rentre dans popup");
		mLoading = true;
		ConfigurationManager.IHMtextures tIHM = TelverioLauncher.Instance.ConfigManager.IHM;

		// If no popup entry exists for this Name, PopupImage keeps its previous value, which is
		// null before the first successful load.
		if(tIHM.Popups.ContainsKey(this.Parameters.Name))
		{
			// A new target texture is created on each reload and passed to LoadTexture.
			this.PopupImage = new Texture2D(64,64,TextureFormat.ARGB32,false);
			string tPath = pathPlatform + "/IHM/Home/" + TelverioLauncher.Instance.CurrentLanguage;
			
			TelverioTools.LoadTexture(tPath + "/" + tIHM.Popups[this.Parameters.Name].PopupPath, this.PopupImage);
		}
		mLoading = false;
		Debug.Log ("Je sors du popup");
	}
}
