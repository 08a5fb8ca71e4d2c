/*
 * A menu button that unfolds a vertical stack of scene buttons above itself, one button at a time,
 * and asks TelverioLauncher to display the chosen scene. Start resolves the asset root, reads
 * StackMenus[Name] for DirectLink, and loads every texture through UpdateImages, which is also the
 * language-change callback. OpenStack and CloseStack arm the animation. FixedUpdate advances pos
 * by step and moves buttons through AnimButton and HideButton. Display draws the toggle and the
 * buttons on each GUI pass, and Update closes an open stack when a click lands outside mStackRect.
 */
using UnityEngine;

public class StackGUI : LanguageHandler
{
	[System.Serializable]
	public class SceneButton
	{
		public Texture2D DataOn;
		public Texture2D DataOff;
		public string Scene;
		
		private Rect mPosition;
		
		public SceneButton()
		{
			DataOn = null;
			DataOff = null;
			Scene = string.Empty;
		}
		
		public Rect Position
		{
			get{return mPosition;}
			set{mPosition = value;}
		}
		
		public void setX(float x)
		{
			mPosition.x = x;
		}
		public void setY(float y)
		{
			mPosition.y = y;
		}
		
		public void setWidth(float width)
		{
			mPosition.width = width;
		}
		public void setHeight(float height)
		{
			mPosition.height = height;
		}

		public void initialize()
		{
			// Parks the button off-screen with its texture's size; it needs DataOn to be loaded,
			// which is why it is called only after that load.
			mPosition = new Rect(-1000f, -1000f, DataOn.width, DataOn.height);
		}
	}
	
	[System.Serializable]
	public class OrientedButton
	{
		public TelverioTools.IhmButtonLocal DataOn;
		public TelverioTools.IhmButtonLocal DataOff;
		public string Scene;
		
		private Vector2 mOrientation;
		
		public Vector2 Orientation
		{
			get{return mOrientation;}
			set{mOrientation=value;}
		}
	}
	
	public string Name;
	public float AnimationDuration;
	public TelverioTools.RelativePosition Button;
	public bool enableButton;
	public int currentSelection;
    protected bool DirectLink;

	protected Texture2D OnIcon;
	protected Texture2D OffIcon;
	protected Texture2D CloseIcon;
	protected SceneButton[] Scenes;
	
	protected Rect mStackRect;
	protected Rect mReference;
	
	private float pos;
	private float step;
	private bool mLaunchAnim;
	private bool mAnimClose;
	private int mIndexAnim;
	
	protected string pathPlatform;
	
	public Rect Reference
	{
		get
		{
			return this.mReference;
		}
		set
		{
			this.mReference = value;
			this.Button.updateSize(this.mReference,this.OnIcon);
			// The Reference setter reads Scenes[0], so Scenes must already hold at least one
			// entry.
			float tWidth = this.Scenes[0].DataOn == null ? 0 : Scenes[0].DataOn.width;
			float tHeight = this.Scenes[0].DataOn == null ? 0 : (this.Scenes.Length+1) * Scenes[0].DataOn.height;
			
			// The hit area covers Scenes.Length+1 button heights ending at the reference top. For
			// example, 3 scenes of 50 px give a 200 px rectangle starting 200 px above
			// mReference.y.
			this.mStackRect = new Rect(this.Button.Position.x, this.mReference.y-tHeight, tWidth, tHeight);
		}
	}
	
	private void Awake()
	{
		// The stack survives the scene loads that its own buttons trigger.
		DontDestroyOnLoad(gameObject);
	}
	
	public void RegisterHandler()
	{
		TelverioLauncher.Instance.AddLanguageHandler(this);
	}
	
	private void UpdateImages()
	{
		// The dictionary indexer throws if the config has no stack menu named Name.
		ConfigurationManager.StackMenu tStack = TelverioLauncher.Instance.ConfigManager.StackMenus[this.Name];
		this.OnIcon = new Texture2D(64,64,TextureFormat.ARGB32, false);
		string tFolderPath = this.pathPlatform + "/IHM/Menu/" + Name + "/";
		TelverioTools.LoadTexture(tFolderPath + TelverioLauncher.Instance.CurrentLanguage + "/" + tStack.Icon.OnPath, this.OnIcon);
		
		this.OffIcon = new Texture2D(64,64,TextureFormat.ARGB32, false);
		tFolderPath = this.pathPlatform + "/IHM/Menu/" + Name + "/";
		TelverioTools.LoadTexture(tFolderPath + TelverioLauncher.Instance.CurrentLanguage + "/" + tStack.Icon.OffPath, this.OffIcon);
		
		this.CloseIcon = new Texture2D(64,64,TextureFormat.ARGB32, false);
		tFolderPath = this.pathPlatform + "/IHM/Menu/" + Name + "/";
		TelverioTools.LoadTexture(tFolderPath + TelverioLauncher.Instance.CurrentLanguage + "/" + tStack.Icon.ClosePath, this.CloseIcon);
		
		this.Scenes = new SceneButton[tStack.Scenes.Count];
		int tIndex = 0;
		foreach(ConfigurationManager.ButtonStackMenu tButton in tStack.Scenes)
		{
			this.Scenes[tIndex] = new SceneButton();
			
			// A button without EnablePath keeps DataOn null and is never initialized, so its
			// Position stays an empty rectangle.
			if(tButton.EnablePath != string.Empty)
			{
				this.Scenes[tIndex].DataOn = new Texture2D(64,64,TextureFormat.ARGB32, false);
				tFolderPath = this.pathPlatform + "/IHM/Menu/" + Name + "/";
				TelverioTools.LoadTexture(tFolderPath + TelverioLauncher.Instance.CurrentLanguage + "/" + tButton.EnablePath, this.Scenes[tIndex].DataOn);
				this.Scenes[tIndex].initialize();
			}
				
			if(tButton.DisablePath != string.Empty)
			{
				this.Scenes[tIndex].DataOff = new Texture2D(64,64,TextureFormat.ARGB32, false);
				tFolderPath = this.pathPlatform + "/IHM/Menu/" + Name + "/";
				TelverioTools.LoadTexture(tFolderPath + TelverioLauncher.Instance.CurrentLanguage + "/" + tButton.DisablePath, this.Scenes[tIndex].DataOff);
			}
			this.Scenes[tIndex].Scene = tButton.mName;
			
			++tIndex;
		}
		
		// step is the share of one button's slide per fixed tick, multiplied by the count so that
		// the whole stack takes AnimationDuration. For example, 0.02 s ticks, 0.5 s and 5 scenes
		// give 0.2, which is 5 ticks per button and 25 ticks in total.
		this.step = Time.fixedDeltaTime/AnimationDuration;
		this.step *= this.Scenes.Length;
	}
	
	private void Start()
	{
		if(Application.platform == RuntimePlatform.Android)
			pathPlatform = "jar:file://" + Application.dataPath + "!/assets/Telverio";
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
			pathPlatform = Application.dataPath + "/Raw/Telverio";
		else
			pathPlatform = Application.dataPath + "/StreamingAssets/Telverio";
		ConfigurationManager.StackMenu tStack = TelverioLauncher.Instance.ConfigManager.StackMenus[this.Name];
		this.DirectLink = tStack.DirectLink;
		
		this.mLaunchAnim = false;
		// The stack starts closed and idle, with no selection.
		this.mAnimClose = true;
		this.mIndexAnim = 0;
		
		this.currentSelection = -1;
		
		this.LanguageChanged = UpdateImages;
		this.UpdateImages();
		
		this.RegisterHandler();
	}
	
	private void Update()
	{
		Rect tRef = TelverioLauncher.Instance.MainCamera.ScreenSize;
		
		Vector3 tPos = Input.mousePosition;
		// Converts the bottom-up mouse position into the GUI's top-down coordinates within the
		// ScreenSize reference, to match mStackRect.
		tPos.y = tPos.y / Screen.height * tRef.height - tRef.y;
		tPos.y = tRef.height - tPos.y;

		// Only the press frame of a click outside the open stack closes it.
		if(!this.mAnimClose && Input.GetMouseButtonDown(0) && !this.mStackRect.Contains(tPos))
		{
			this.CloseStack();
		}
	}
	
	private void FixedUpdate()
	{
		if(this.mLaunchAnim)
		{
			// When opening, buttons go from the last index down to 0, each sliding up one height
			// as pos rises to 1. When closing, buttons go from index 0 upward, each sliding down
			// as pos falls to 0 and then being hidden.
			if(this.mAnimClose)
				this.pos-=step;
			else
				this.pos+=step;

			if(pos > 1)
				pos = 1;
			else if(pos < 0.0)
				pos = 0;
			
			this.AnimButton(mIndexAnim, pos);
			if(pos == 1)
			{
				mIndexAnim--;
				pos = 0f;
			}
			else if(pos == 0)
			{
				this.HideButton(mIndexAnim);
				mIndexAnim++;
				pos = 1f;
			}
			
			// Index -1 ends an opening and Scenes.Length ends a closing; both reset the animation.
			if(mIndexAnim == -1 || mIndexAnim == Scenes.Length)
			{
				this.mLaunchAnim=false;
				this.mIndexAnim = 0;
			}
		}
	}
	
	public void SetCurrentSelection(string pSceneName) 
	{
		this.currentSelection = -1;
		for(int i = 0; i < Scenes.Length; ++i)
		{
			// Accepts either the bare scene name or the name with the language suffix, since
			// Catalog scenes are launched with the suffix appended.
			if(Scenes[i].Scene == pSceneName || Scenes[i].Scene + TelverioLauncher.Instance.CurrentLanguage == pSceneName)
			{
				this.currentSelection = i;
				break;
			}
		}
	}
	
	public void OpenStack()
	{		
		// Ignored if the stack is already open or opening; mAnimClose flips at once, so the next
		// Display draws the close icon.
		if(mAnimClose)
		{
			mLaunchAnim = true;
			mAnimClose = false;
			mIndexAnim = Scenes.Length-1;
			pos = 0f;
		}
	}
	
	public void CloseStack()
	{
		if(!mAnimClose)
		{
			mLaunchAnim = true;
			mAnimClose = true;
			mIndexAnim = 0;
			pos = 1f;
		}
	}
	
	public void Display()
	{		
		// Buttons are drawn while animating or open, and off-screen ones are simply invisible.
		if(this.mLaunchAnim || !this.mAnimClose)
		{
			for(int i = 0; i < Scenes.Length; ++i)
			{
				this.DisplayButton(Scenes[i], this.currentSelection == i);
			}
		}	
		
		if(this.mAnimClose)
		{
			// During the animation a Label replaces the Button, so the toggle ignores clicks until
			// the animation finishes.
			if(this.mLaunchAnim)
				GUI.Label(Button.Position, this.enableButton ? OnIcon : OffIcon, GUIStyle.none );
			else if(GUI.Button(Button.Position, this.enableButton ? OnIcon : OffIcon, GUIStyle.none ))
			{
			    if(DirectLink)
			    {
					// DirectLink skips the stack and opens the first scene, adding the language
					// suffix only for the Catalog menu.
					TelverioLauncher.Instance.DisplayScene(Scenes[0].Scene + (Name == "Catalog" ? TelverioLauncher.Instance.CurrentLanguage : string.Empty));
			    }
			    else
			    {
			        this.OpenStack();
			    }
			}
		}
		else
		{
			if(this.mLaunchAnim)
			{
				GUI.Label(Button.Position, CloseIcon, GUIStyle.none );
			}
			else if(GUI.Button(Button.Position, CloseIcon, GUIStyle.none ))
			{
                if(DirectLink)
                {
					TelverioLauncher.Instance.DisplayScene(Scenes[0].Scene + (Name == "Catalog" ? TelverioLauncher.Instance.CurrentLanguage : string.Empty));
                }
                else
				{
				    this.CloseStack();
                }
			}
		}
	}
	
	private void DisplayButton(SceneButton pButton, bool pSelected)
	{
		// The selected entry shows its DataOn texture and the others show DataOff.
		if(GUI.Button(pButton.Position, pSelected ? pButton.DataOn : pButton.DataOff, GUIStyle.none ))
		{
			
			CloseStack();
			if(Name == "Catalog"){
				Debug.Log ("Coucou 11111");
				TelverioLauncher.Instance.DisplayScene(pButton.Scene + TelverioLauncher.Instance.CurrentLanguage);
			}
			else{
				Debug.Log ("Coucou 22222");
				TelverioLauncher.Instance.DisplayScene(pButton.Scene);
			}
		}
	}
	
	private void AnimButton(int pIndex, float pDeltaPos)
	{
		// For example, with 4 scenes, index 3 moves from 1 to 2 heights above the reference and
		// index 0 from 4 to 5 heights above.
		int tCount = this.Scenes.Length - pIndex;
		
		this.Scenes[pIndex].setX(Button.Position.x);
		this.Scenes[pIndex].setY(Mathf.Lerp(mReference.y - tCount * this.Scenes[pIndex].Position.height,
											mReference.y - (tCount+1) * this.Scenes[pIndex].Position.height, pDeltaPos));
	}
	
	private void HideButton(int pIndex)
	{
		this.Scenes[pIndex].setX(-1000f);
		this.Scenes[pIndex].setY(-1000f);
	}
}
