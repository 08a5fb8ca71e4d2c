/*
 * Runs one persistent launcher that loads the configuration, picks the interface language and
 * drives scene changes, popups and input sensitivity. Awake sets the language and screen ratio
 * and, on Android, copies the configuration out of the package. Start loads the configuration for
 * the platform, logs its contents, creates the handler lists and loads the home scene. Other
 * scripts reach the launcher through Instance and register popup and language handlers, which are
 * invoked when a popup opens or closes or the language changes. Update handles keys and an idle
 * timer that returns to the home scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System.IO;


public class TelverioLauncher : MonoBehaviour
{
 	public string HomeScene;
 	/// <summary>
 	/// Seconds without a click before Update returns to the home scene; zero or less turns this
 	/// off.
 	/// </summary>
 	public int HomeAutoReturn;
 	public TelverioMainCamera MainCamera;
 	public iPadMenuBarGUI MenuBar;
	
 	public float SensitivityMouse;
 	public float SensitivityScreen;
 	public bool isTouchScreen;
	public bool debugTelverio;
	
 	protected float mCurrentSensitivity;
	
 	public float Sensitivity
	{
		get { return mCurrentSensitivity; }
		set { mCurrentSensitivity = value; }
	}
	
	protected bool mShowPopup;
	
	/// <summary>
	/// Setting this, even to its current value, toggles the black screen and invokes every popup
	/// handler's Open or Close. It also locks navigation while a popup is shown and clears
	/// EnableIHM.
	/// </summary>
	public bool ActivePopup
	{
		get
		{
			return mShowPopup;
		}
		set
		{
			if (value)
			{
			    BlackScreen.Instance.ActiveBlackScreen();
				foreach(PopupHandler lHandler in mPopupHandlers)
				{
					lHandler.Open.Invoke();
				}
			}
			else
			{
			    BlackScreen.Instance.DesactiveBlackScreen();
				foreach(PopupHandler lHandler in mPopupHandlers)
				{
					lHandler.Close.Invoke();
				}
			}
			mShowPopup = value;
			Instance.LockNavigation = mShowPopup;
			Instance.EnableIHM = !value;
		}
	}
	
	
	public bool EnableIHM;
	
	protected bool mLockNav;
	
	public bool LockNavigation {
		get { return mLockNav; }
		set { mLockNav = value; }
	}
	
	protected bool mIsAnimated;
	
	public bool Animated {
		get { return mIsAnimated; }
		set { mIsAnimated = value; }
	}
	
	public string CurrentLanguage;
	
 	private Rect PopupRect;
 	private Rect PopupButtonLabelRect;
 	private Rect PopupButtonRect;
 	
 	public Texture2D PopupButton;
	
	protected string mNextScene;
	
	public string NextScene {
		get { return mNextScene; }
	}
	
	
	protected CameraManager mCurrentCamera;
	
	public CameraManager CurrentCamera {
		get { return mCurrentCamera; }
		set { mCurrentCamera = value; }
	}
	
	protected ArrayList mPopupHandlers;
	protected ArrayList mLanguageHandlers;
	
	protected ConfigurationManager mManager;

	public ConfigurationManager ConfigManager
	{
		get { return mManager; }
	}
	
	private static TelverioLauncher sLauncher;
	private float elapsedTime; //Timer
	protected Vector3 mOldMousePosition;
	
	private int mScreenshotCounter;

	public static TelverioLauncher Instance
	{
		get
		{
			if (!sLauncher)
			{ // Create
				GameObject lObj = new GameObject("TelverioLauncher");
				sLauncher = lObj.AddComponent<TelverioLauncher>();
			}
			
			return sLauncher;
		}
	}
	
	protected string pathForAndroid;
		
	void Awake()
	{
		SetSystemLanguage();
		
		// Ratio becomes the current screen size, so ComputeRect in Start yields a ratio of 1 and a
		// full-screen rect unless the screen changes in between.
		MainCamera.Ratio = new Vector2(Screen.width, Screen.height);

		if (Application.platform == RuntimePlatform.Android)
		{
			//For now the name is specified (it could be dynamically obtained)
            string filename = "configuration.xml";
			
			//This path points directly to the jar file as if it was a zip file.
			string filepath = "jar:file://" + Application.dataPath + "!/assets/Telverio/configuration.xml";
            
			Debug.Log("PATH DE L'APPLICATION : "+Application.dataPath);
			Debug.Log("NOM DU FICHIER :  configuration.xml");
			
			string copypath = Application.temporaryCachePath + "/"; //some Android versions doesn't like persistenDataPath, you then should use the cache folder
			Debug.Log("PATH GARDE : "+copypath);
            WWW loadFile = new WWW(filepath);
            // Awake blocks here until the package read finishes, so Start can load the written
            // copy from pathForAndroid.
            while (!loadFile.isDone) { }     
            System.IO.File.WriteAllBytes(copypath + filename, loadFile.bytes);
            Debug.Log("CREATE FILE : "+copypath + filename);
			pathForAndroid = copypath + filename;
		}

		DontDestroyOnLoad(transform.gameObject);

		// The object survives scene loads; a launcher that is already registered keeps the
		// Instance slot.
		if (sLauncher)
			return;
		
		sLauncher = this;
	}
	
	// Use this for initialization
 	void Start ()
	{
		
		// The configuration location depends on the platform: the Android copy, Raw on iPhone,
		// StreamingAssets elsewhere.
		if (Application.platform == RuntimePlatform.Android)
		{
			mManager = ConfigurationManager.Load(pathForAndroid);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			mManager = ConfigurationManager.Load(Application.dataPath + "/Raw/Telverio/configuration.xml");
		}
		else
		{
			mManager = ConfigurationManager.Load(Application.dataPath + "/StreamingAssets/Telverio/configuration.xml");
		}
		
		string lStr = "BD Catalog :\n";
		lStr += "Catalog : " + mManager.ActiveCatalog.Name + "\n";
		foreach (ConfigurationManager.CatalogType lType in mManager.ActiveCatalog.Types)
		{
			lStr += "    type : " + lType.Name + "\n";
			foreach (ConfigurationManager.CatalogSolution lSolution in lType.Solutions)
			{
				lStr += "        " + lSolution.Name + " (" + lSolution.Market + ") :\n";
				lStr += "            " + lSolution.IconPath + "\n";
				lStr += "            " + lSolution.DescriptionPath + "\n";
				lStr += "            " + lSolution.CurvePath + "\n";
				lStr += "            " + lSolution.SoundPrefix + "\n";
			}
		}
		Debug.Log(lStr);

		lStr = "BD Scenario :\n";
		foreach (ConfigurationManager.Scenario lScenario in mManager.Scenarios)
		{
			lStr += "Scenario : " + lScenario.Name + "\n";
			foreach (ConfigurationManager.ScenarioCountrySample lCountry in lScenario.Countries)
			{
				lStr += "  Country : " + lCountry.Name + "\n";
				foreach (ConfigurationManager.ScenarioSample lSample in lCountry.Samples)
				{
					lStr += "    " + lSample.Name + " :\n";
					lStr += "        Icon\n";
					lStr += "            " + lSample.MenuPath + "\n";
					lStr += "        Label\n";
					lStr += "            " + lSample.MessagePath + "\n";
					lStr += "        Sound\n";
					lStr += "            " + lSample.SoundPrefix + "\n";
				}
			}
		}
		Debug.Log(lStr);
		
		MainCamera.ComputeRect();
		
		Screen.showCursor = false;
		
		Sensitivity = SensitivityScreen;
		isTouchScreen = true;
		
		mLockNav = false;

		// The handler lists exist only from here on; AddPopupHandler before Start would hit a null
		// list, while the language add and remove methods skip it.
		mPopupHandlers = new ArrayList();
		mLanguageHandlers = new ArrayList();
		
		mShowPopup = false;
		
		mScreenshotCounter = 0;
		
		Debug.Log("Home scene ho " + HomeScene);
		Application.LoadLevel(HomeScene);
	}
	
	// Update is called once per frame
 	void Update ()
	{
		if (Input.GetKeyDown("escape"))
		{
			Application.Quit();
		}
		
		// T swaps modes: mouse mode shows the cursor and uses SensitivityMouse, touch mode hides
		// it and uses SensitivityScreen.
		if (Input.GetKeyDown(KeyCode.T))
		{
			if (isTouchScreen)
			{
				Screen.showCursor = true;
				Sensitivity = SensitivityMouse;
			}
			else
			{
				Screen.showCursor = false;
				Sensitivity = SensitivityScreen;
			}
			isTouchScreen = !isTouchScreen;
		}
		
		// With HomeAutoReturn 60, a minute without a left click or drag calls DisplayHome, which
		// does nothing if the home scene is already loaded; the timer restarts either way.
		if(HomeAutoReturn>0){
		
			elapsedTime += Time.deltaTime;		
			if (elapsedTime > HomeAutoReturn ) 
			{
				DisplayHome();
				elapsedTime = 0f;
			}
		
		
			if (Input.GetMouseButtonDown(0))
			{
				resetTimer();
			}
	
		}
		
		if (Input.GetKeyDown(KeyCode.D))
		{
			debugTelverio = !debugTelverio;
		}
		
		if (Input.GetKeyDown(KeyCode.H))
		{
			mScreenshotCounter++;
			// Files are numbered from 1, as in Screenshot_1.png, and the numbering restarts on
			// each Start.
			Application.CaptureScreenshot("Screenshot_" + mScreenshotCounter + ".png");
		}
	}
	
	public void AddPopupHandler(PopupHandler pHandler)
	{
		mPopupHandlers.Add(pHandler);
	}
	
	public void RemovePopupHandler(PopupHandler pHandler)
	{
		mPopupHandlers.Remove(pHandler);
	}
	
	public void ClearPopupHandlers()
	{
		mPopupHandlers.Clear();
	}
	
	public void AddLanguageHandler(LanguageHandler pHandler)
	{
		if (mLanguageHandlers != null)
		{
			mLanguageHandlers.Add(pHandler);
		}
	}
	
	public void RemoveLanguageHandler(LanguageHandler pHandler)
	{
		if (mLanguageHandlers != null)
		{
			mLanguageHandlers.Remove(pHandler);
		}
	}
	
	public void ClearLanguageHandlers()
	{
		mLanguageHandlers.Clear();
	}
	
	public void ClearHandlers()
	{
		ClearPopupHandlers();
		ClearLanguageHandlers();
	}
	
	public void ChangeLanguage(string pLanguage)
	{
		CurrentLanguage = pLanguage;
		UpdateLanguage();
	}
	
	public void SetSystemLanguage()
	{
		// Only an exactly empty value is replaced, so a language set in the Inspector is kept;
		// five system languages map to codes, and any other becomes "En".
		if(CurrentLanguage == string.Empty)
		{
			if(Application.systemLanguage.ToString() == "English")
			{
				CurrentLanguage = "En";
			}
			else if(Application.systemLanguage.ToString() == "French")
			{
				CurrentLanguage = "Fr";
			}
			else if(Application.systemLanguage.ToString() == "Italian")
			{
				CurrentLanguage = "It";
			}
			else if(Application.systemLanguage.ToString() == "Portuguese")
			{
				CurrentLanguage = "Pt";
			}
			else if(Application.systemLanguage.ToString() == "Spanish")
			{
				CurrentLanguage = "Sp";
			}
			else
			{
				CurrentLanguage = "En";
			}
		}
	}
	
	public void UpdateLanguage()
	{
		foreach(LanguageHandler lHandler in mLanguageHandlers)
		{
			lHandler.LanguageChanged.Invoke();
		}
	}
	
	/// <summary>
	/// GUI.Window only works when called from OnGUI, and nothing is drawn unless ActivePopup is
	/// true. pSize is a fraction of the camera area when pIsRelative and pixels otherwise; the
	/// window is centered in that area. pButtonRect is a fraction of the popup size, giving rects
	/// inside the window.
	/// </summary>
	public void DisplayPopup(Texture pImage, Vector2 pSize, bool pIsRelative, Rect pButtonRect)
	{
		if(mShowPopup)
		{
			Rect lSizes = new Rect(0, 0, 0, 0);
			if (pIsRelative)
			{
				lSizes.width = pSize.x * MainCamera.ScreenSize.width;
				lSizes.height = pSize.y * MainCamera.ScreenSize.height;
			}
			else
			{
				lSizes.width = pSize.x;
				lSizes.height = pSize.y;
			}
			lSizes.x = 0.5f * (MainCamera.ScreenSize.width - lSizes.width) + MainCamera.ScreenSize.x;
			lSizes.y = 0.5f * (MainCamera.ScreenSize.height - lSizes.height) + MainCamera.ScreenSize.y;
			
			PopupButtonLabelRect.width = pButtonRect.width * lSizes.width;
			PopupButtonLabelRect.height = pButtonRect.height * lSizes.height;
			PopupButtonLabelRect.x = pButtonRect.x * lSizes.width;
			PopupButtonLabelRect.y = pButtonRect.y * lSizes.height;
			
			// The clickable rect is four times the label and shares its center. Example: a popup
			// width of 400 and a button width of 0.1 give a 40 px label; the button is 160 px wide
			// and starts 160 × (0.125 − 0.5) = −60 px from the label's x, so both centers are 20
			// px past that x.
			float lResizeCoef = 4.0f;
			
			PopupButtonRect.width = pButtonRect.width * lSizes.width * lResizeCoef;
			PopupButtonRect.height = pButtonRect.height * lSizes.height * lResizeCoef;
			PopupButtonRect.x = pButtonRect.x * lSizes.width + PopupButtonRect.width * (0.5f/lResizeCoef - 0.5f);
			PopupButtonRect.y = pButtonRect.y * lSizes.height + PopupButtonRect.height * (0.5f/lResizeCoef - 0.5f);
			
			PopupRect = GUI.Window(0, lSizes, HidePopup, pImage, new GUIStyle());
		}
	}
	
	private void HidePopup(int windowID)
	{
		// In debug mode the button uses the default skin, so its area shows; otherwise it is
		// invisible. A click closes the popup.
		GUI.Label(PopupButtonLabelRect, PopupButton, GUIStyle.none);
		if(debugTelverio)
		{
			if(GUI.Button(PopupButtonRect, string.Empty)) { ActivePopup = false; }
		}
		else if(GUI.Button(PopupButtonRect, string.Empty, GUIStyle.none)) { ActivePopup = false; }
	}
	
	public void DisplayHome()
	{
		DisplayScene(HomeScene);
	}
	
	public void DisplayScene(string pName)
	{
		StartCoroutine(DisplaySceneHandler(pName));
	}
	
	protected IEnumerator DisplaySceneHandler(string pName)
	{
		// If the scene is already loaded nothing happens. Otherwise this records NextScene, closes
		// the popup and menu stack, waits for the camera's close transition, clears all handlers,
		// re-registers the menu bar and loads "LoadScene". CurrentCamera must be set first.
		if (Application.loadedLevelName != pName)
		{
			mNextScene = pName;
			ActivePopup = false;
			MenuBar.CloseStack();
			
			yield return StartCoroutine(mCurrentCamera.CloseTransition());
			
			ClearHandlers();
			MenuBar.RegisterHandler();
			Application.LoadLevel("LoadScene");
		}
	}
	
    //Launch timer 
    public void resetTimer(){
			elapsedTime = 0f;
	}
	
	
	/// <summary>
	/// On iPhone only the first touch counts, and only in a frame where it moved. Elsewhere,
	/// pressing the left button records the position and returns zero. While the button is held,
	/// this returns the movement since the last frame and resets the idle timer. Example: the mouse
	/// going from (100, 50) to (110, 45) gives (10, −5), or (−10, −5) with pInverseX.
	/// </summary>
	protected Vector2 GetInputMove(bool pInverseX, bool pInverseY)
	{
		Vector2 lMove = new Vector2(0, 0);
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					lMove = Input.GetTouch(0).deltaPosition;
					if (pInverseX)
					{
						lMove.x *= -1;
					}
					if (pInverseY)
					{
						lMove.y *= -1;
					}
				}
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				mOldMousePosition = Input.mousePosition;
				Instance.resetTimer();
			}
			else if (Input.GetMouseButton(0))
			{
				Instance.resetTimer();
				Vector3 lTranslateCoord = Input.mousePosition - mOldMousePosition;
				mOldMousePosition = Input.mousePosition;
				lMove.x = lTranslateCoord.x;
				lMove.y = lTranslateCoord.y;
				

				if (pInverseX)
				{
					lMove.x *= -1;
				}
				if (pInverseY)
				{
					lMove.y *= -1;
				}
			}
		}
		
		return lMove;
	}
}
