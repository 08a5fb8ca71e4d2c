/*
 * Builds the scenes a Unity player would load: each builder creates GameObjects, adds components
 * and fills their fields, using blank textures of the right sizes wherever a scene holds art.
 * Setup first adjusts the host's language, platform, data folder and screen to the requested
 * device. It then registers a builder delegate under each scene name, and those delegates run
 * later when a scene is loaded. Small helpers build on one another: Make places an object, Picture
 * adds a renderer, Solid adds a collider, Covers assembles a cover flow from these, and Animated
 * attaches a single clip. Configuration reads the XML from the folder that the platform's layout
 * exposes. Describe reports the drawn GUI items and the on-screen positions of the enabled
 * colliders.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The scenes Unity would load: what the scene files hold, with the field values an inspector
/// would give, and blank textures of a given size where a scene holds art
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// The first scene
	/// </summary>
	public const string Launcher = "Launcher";

	/// <summary>
	/// Whether the iOS device is an iPad (1024x768, the iPad menu bar) rather than an iPhone (960x640, the iPhone menu bar)
	/// </summary>
	public static bool IPad;

	/// <summary>
	/// Sets the device (system language, platform and its data layout) and registers the scenes
	/// </summary>
	/// <param name="pLanguage">En, Fr, It, Pt, Sp or a SystemLanguage name; null for English</param>
	/// <param name="pPlatform">A RuntimePlatform name; null for the desktop player</param>
	/// <param name="pDevice">iPad or iPhone: the iOS player on that device; null for the iPhone when the platform is IPhonePlayer</param>
	public static void Setup(string pLanguage, string pPlatform, string pDevice = null)
	{
		// A null argument leaves the host's current value as it is; the same holds for the
		// platform below.
		if (pLanguage != null)
			Host.SystemLanguage = Language(pLanguage);
		// The parse ignores case, so "iphoneplayer" works; a name that is not in RuntimePlatform
		// throws.
		if (pPlatform != null)
			Host.Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), pPlatform, true);
		// Any device argument forces the iOS player, overriding whatever --platform gave.
		if (pDevice != null)
			Host.Platform = RuntimePlatform.IPhonePlayer;
		// Only "iPad", in any case, selects the iPad; null, "iPhone" or any other value selects
		// the iPhone.
		IPad = string.Equals(pDevice, "iPad", StringComparison.OrdinalIgnoreCase);
		if (Host.Platform == RuntimePlatform.IPhonePlayer)
		{
			// The data path is replaced by a temporary folder of links, so that paths built on the
			// iPhone layout resolve.
			Host.DataPath = IPhoneLayout(Host.DataPath);
			// The iPad keeps the host's existing screen size; only the iPhone is set to 960x640.
			if (!IPad)
			{
				Host.ScreenWidth = 960;
				Host.ScreenHeight = 640;
			}
		}

		Host.RegisterScene(Launcher, BuildLauncher);
		Host.RegisterScene("Home", BuildHome);
		Host.RegisterScene("LoadScene", BuildLoadScene);
		RegisterCatalogs();
		RegisterScenarios();
	}

	/// <summary>
	/// These are partial methods: if no implementing declaration exists, the compiler removes the
	/// calls in Setup as well.
	/// </summary>
	static partial void RegisterCatalogs();
	static partial void RegisterScenarios();

	/// <summary>
	/// The system language for a language code of the configuration, or a SystemLanguage name
	/// </summary>
	public static SystemLanguage Language(string pCode)
	{
		switch (pCode)
		{
		case "En": return SystemLanguage.English;
		case "Fr": return SystemLanguage.French;
		case "It": return SystemLanguage.Italian;
		case "Pt": return SystemLanguage.Portuguese;
		case "Sp": return SystemLanguage.Spanish;
		// Any other code is parsed as a SystemLanguage name, ignoring case, so "german" gives
		// German; an unknown name throws.
		default: return (SystemLanguage)Enum.Parse(typeof(SystemLanguage), pCode, true);
		}
	}

	/// <summary>
	/// The data folder as the iPhone player has it: the streaming assets under Raw
	/// </summary>
	private static string IPhoneLayout(string pDataPath)
	{
		// The process id keeps concurrent runs apart; within one process, repeated calls reuse the
		// same folder.
		string lPath = Path.Combine(Path.GetTempPath(), "telverio-iphone-" + Environment.ProcessId);
		Directory.CreateDirectory(lPath);
		// Each pair is the link name followed by the data subfolder, so Raw points to
		// StreamingAssets while Config and Resources keep their names.
		foreach (string[] lLink in new string[][] { new string[] { "Raw", "StreamingAssets" }, new string[] { "Config", "Config" }, new string[] { "Resources", "Resources" } })
		{
			string lTarget = Path.Combine(pDataPath, lLink[1]);
			// A missing subfolder gets no link, and an existing link is kept, so a second call
			// does not fail on CreateSymbolicLink.
			if (Directory.Exists(lTarget) && !Directory.Exists(Path.Combine(lPath, lLink[0])))
				Directory.CreateSymbolicLink(Path.Combine(lPath, lLink[0]), lTarget);
		}
		return lPath;
	}

	/// <summary>
	/// What is on screen: the loaded level, each GUI element the last frame drew, each enabled collider
	/// </summary>
	public static string Describe()
	{
		StringBuilder lText = new StringBuilder();
		lText.AppendLine("level: " + Application.loadedLevelName);
		foreach (Host.Drawing lItem in Host.Drawn)
		{
			lText.Append("  " + lItem.Kind + " (" + lItem.Rect.x + ", " + lItem.Rect.y + ", " + lItem.Rect.width + ", " + lItem.Rect.height + ")");
			if (lItem.Texture != null)
				lText.Append(" texture " + lItem.Texture.width + "x" + lItem.Texture.height);
			if (!string.IsNullOrEmpty(lItem.Text))
				lText.Append(" \"" + lItem.Text + "\"");
			// Only these kinds print a value, formatted "0.##": 0.5 prints "0.5", 1 prints "1" and
			// 0.333 prints "0.33".
			if (lItem.Kind == "GUITexture" || lItem.Kind == "VerticalSlider" || lItem.Kind == "Rotate")
				lText.Append(" value " + lItem.Value.ToString("0.##"));
			lText.AppendLine();
		}
		// When there is no main camera, the first enabled camera found is used instead; the Unity
		// bool conversion treats a null or destroyed camera as false.
		Camera lCamera = Camera.main;
		foreach (Camera lOther in UnityEngine.Object.FindObjectsOfType(typeof(Camera)))
		{
			if (!lCamera && lOther.enabled)
				lCamera = lOther;
		}
		foreach (Collider lCollider in UnityEngine.Object.FindObjectsOfType(typeof(Collider)))
		{
			// With no camera at all, no colliders are listed. Colliders on inactive objects or
			// disabled colliders are skipped as well.
			if (lCollider.enabled && lCollider.gameObject.activeInHierarchy && lCamera)
			{
				Vector3 lPoint = lCamera.WorldToScreenPoint(lCollider.transform.position);
				// The screen point is in pixels. Math.Round rounds halves to even, so 2.5 prints 2
				// and 3.5 prints 4.
				lText.AppendLine("  collider " + lCollider.name + " at (" + Math.Round(lPoint.x) + ", " + Math.Round(lPoint.y) + ")");
			}
		}
		return lText.ToString();
	}

	/// <summary>
	/// A blank texture of that size, where a scene holds art
	/// </summary>
	public static Texture2D Blank(int pWidth, int pHeight)
	{
		Texture2D lTexture = new Texture2D(pWidth, pHeight);
		lTexture.name = "blank";
		return lTexture;
	}

	/// <summary>
	/// A GameObject placed (local values) under its parent
	/// </summary>
	public static GameObject Make(string pName, GameObject pParent, Vector3 pPosition)
	{
		GameObject lObject = new GameObject(pName);
		// A null or destroyed parent leaves the object at the scene root, so the local position
		// below is also its world position.
		if (pParent)
			lObject.transform.parent = pParent.transform;
		// The position is set after parenting so that it is taken relative to the parent.
		lObject.transform.localPosition = pPosition;
		return lObject;
	}

	/// <summary>
	/// A visible object that takes no click: a renderer of that scale
	/// </summary>
	public static Renderer Picture(string pName, GameObject pParent, Vector3 pPosition, Vector3 pScale)
	{
		GameObject lObject = Make(pName, pParent, pPosition);
		lObject.transform.localScale = pScale;
		MeshRenderer lRenderer = lObject.AddComponent<MeshRenderer>();
		// Each renderer gets its own new material named after the object, so a builder can later
		// swap or share it without affecting other objects.
		lRenderer.sharedMaterial = new Material(pName);
		return lRenderer;
	}

	/// <summary>
	/// A visible, clickable object: a renderer and a box collider of that scale
	/// </summary>
	public static GameObject Solid(string pName, GameObject pParent, Vector3 pPosition, Vector3 pScale)
	{
		// The collider is what makes the object clickable and what Describe lists.
		GameObject lObject = Picture(pName, pParent, pPosition, pScale).gameObject;
		lObject.AddComponent<BoxCollider>();
		return lObject;
	}

	/// <summary>
	/// A cover flow of seven covers of that scale, its "CoverFlow" clip and its pick plane, seen through the camera
	/// </summary>
	public static CoverFlow Covers(GameObject pParent, Vector3 pPosition, Vector3 pCoverScale, Camera pCamera)
	{
		GameObject lCovers = Make("CoverFlow", pParent, pPosition);
		CoverFlow lCoverFlow = lCovers.AddComponent<CoverFlow>();
		lCoverFlow.anim = Animated(lCovers, "CoverFlow", 1);
		lCoverFlow.plans = new Transform[7];
		for (int i = 0; i < lCoverFlow.plans.Length; i++)
			lCoverFlow.plans[i] = Picture("Cover" + i, lCovers, new Vector3(1.5f * (i - 3), 0, 0), pCoverScale).transform;
		lCoverFlow.TextVide = Blank(64, 62);
		// The pick plane sits one unit in front of the covers and is 10 wide, which spans all
		// seven cover centres.
		lCoverFlow.planPick = Solid("CoverPick", lCovers, new Vector3(0, 0, -1), new Vector3(10, 1.5f, 1)).transform;
		lCoverFlow.curCam = pCamera;
		return lCoverFlow;
	}

	/// <summary>
	/// An animation holding one clip of that length
	/// </summary>
	public static Animation Animated(GameObject pObject, string pClip, float pLength)
	{
		Animation lAnimation = pObject.AddComponent<Animation>();
		AnimationClip lClip = new AnimationClip();
		lClip.name = pClip;
		lClip.length = pLength;
		// The clip is added under its own name, so callers can play it by that name.
		lAnimation.AddClip(lClip, pClip);
		return lAnimation;
	}

	private static void BuildLauncher()
	{
		GameObject lRoot = new GameObject("TelverioLauncher");
		TelverioLauncher lLauncher = lRoot.AddComponent<TelverioLauncher>();
		lLauncher.HomeScene = "Home";
		lLauncher.HomeAutoReturn = 120;
		lLauncher.SensitivityMouse = 0.01f;
		lLauncher.SensitivityScreen = 0.02f;
		lLauncher.EnableIHM = true;
		lLauncher.PopupButton = Blank(24, 24);

		new GameObject("TelverioManager").AddComponent<TelverioManager>();

		LanguageGUI lLanguage = new GameObject("LanguageGUI").AddComponent<LanguageGUI>();
		lLanguage.AnimationDuration = 0.5f;
		lLanguage.Button.Anchor = TelverioTools.RelativePosition.AnchorPoint.TOP_LEFT;

		StackGUI lCatalog = Stack("Catalog");
		StackGUI lScenario = Stack("Scenario");

		GameObject ldBObject = new GameObject("dBMeterCamera");
		Camera ldBCamera = ldBObject.AddComponent<Camera>();
		dBMeter ldBMeter = ldBObject.AddComponent<dBMeter>();
		ldBMeter.barsMaterial = new Material("dBBars");
		ldBMeter.backgroundMaterial = new Material("dBBackground");
		ldBMeter.screenSize = new Vector2(202, 67);
		ldBMeter.position = new Vector2(10, 5);
		ldBMeter.width = 6;
		ldBMeter.height = 55;
		ldBMeter.deltaBackground = new Vector2(-5, -2);
		ldBMeter.backgroundWidth = 190;
		ldBMeter.backgroundHeight = 62;

		GameObject lMenu = new GameObject("MenuBar");
		iPadMenuBarGUI lBar;
		// Only the iOS player on an iPhone gets the iPhone bar. It is held in an iPadMenuBarGUI
		// variable, so the shared settings after the branch apply to both bars.
		if (Host.Platform == RuntimePlatform.IPhonePlayer && !IPad)
		{
			iPhoneMenuBarGUI lPhone = lMenu.AddComponent<iPhoneMenuBarGUI>();
			lPhone.backgroundTex = Blank(1024, 79);
			lPhone.PopupFiletTex.Icon = Blank(4, 60);
			lPhone.PopupFiletTex.Position = new Rect(0.9f, 0.91f, 0.004f, 0.08f);
			lPhone.PopupFiletTex.Coordinate = TelverioTools.IhmButtonLocal.SystemCoords.RELATIVE;
			lPhone.SeperationTex.Icon = Blank(6, 62);
			lPhone.SeperationTex.Position = new Rect(0.135f, 0.91f, 0.006f, 0.08f);
			lPhone.SeperationTex.Coordinate = TelverioTools.IhmButtonLocal.SystemCoords.RELATIVE;
			lBar = lPhone;
			// The popup button is placed at 0.9 across on the iPhone, beside the filet drawn at
			// that same x.
			lBar.PopupMenu.Button.Origin = new Vector2(0.9f, 0);
			lBar.PopupMenu.Button.Anchor = TelverioTools.RelativeButton.AnchorPoint.TOP_RIGHT;
		}
		else
		{
			lBar = lMenu.AddComponent<iPadMenuBarGUI>();
			lBar.Background.Icon = Blank(1024, 80);
			lBar.Background.Origin = new Vector2(0, 1);
			lBar.Background.Anchor = TelverioTools.RelativeButton.AnchorPoint.BOTTOM_LEFT;
			lBar.CompassMenu.Alpha = Blank(90, 70);
			lBar.CompassMenu.rectangle.Origin = new Vector2(0.93f, 0.5f);
			lBar.CompassMenu.rectangle.Anchor = TelverioTools.RelativeButton.AnchorPoint.RIGHT;
			lBar.CompassMenu.Ambisonos = lMenu.AddComponent<SphereProjection>();
			lBar.CompassMenu.Ambisonos.Icon = Blank(92, 72);
			lBar.CompassMenu.Button.Icon = Blank(56, 56);
			lBar.CompassMenu.Button.Origin = new Vector2(1, 0.5f);
			lBar.CompassMenu.Button.Anchor = TelverioTools.RelativeButton.AnchorPoint.RIGHT;
			// Only the iPad bar gets the compass and the language menu.
			lBar.hasLanguageMenu = true;
			lBar.LanguageMenu = lLanguage;
			lBar.PopupMenu.Button.Anchor = TelverioTools.RelativeButton.AnchorPoint.TOP_LEFT;
		}
		lBar.Mode = iPadMenuBarGUI.DisplayMode.HOME;
		lBar.LinkMenu.Button.Icon = Blank(64, 64);
		lBar.LinkMenu.Button.Origin = new Vector2(1, 0);
		lBar.LinkMenu.Button.Anchor = TelverioTools.RelativeButton.AnchorPoint.TOP_RIGHT;
		lBar.PopupMenu.Name = "Info";
		lBar.PopupMenu.Button.Icon = Blank(62, 62);
		lBar.PopupMenu.PopupTexture.Position = new Rect(0.1f, 0.1f, 0.8f, 0.7f);
		lBar.PopupMenu.PopupTexture.Coordinate = TelverioTools.IhmButtonLocal.SystemCoords.RELATIVE;
		lBar.dBMeterMenu.dBCamera = ldBCamera;
		// The stack objects built above are given to the bar; their names match the stack keys
		// that the home scene's Labels reads.
		lBar.MaisonStack = lCatalog;
		lBar.PhotoStack = lScenario;
		lLauncher.MenuBar = lBar;

		VolumeGUI lVolume = lMenu.AddComponent<VolumeGUI>();
		lVolume.buttonTex = Blank(34, 45);
		lVolume.sliderTex = Blank(34, 213);
		lVolume.cursorTex = Blank(33, 15);
		CasqueGUI lCasque = lMenu.AddComponent<CasqueGUI>();
		lCasque.Texte.Button.Lang = Blank(96, 128);
		lCasque.Texte.Button.En = Blank(96, 127);
		lCasque.imageTex = Blank(97, 128);
		lCasque.arrowLeftTex = Blank(34, 44);
		lCasque.arrowRightTex = Blank(35, 44);

		QuitManager lQuit = new GameObject("QuitManager").AddComponent<QuitManager>();
		lQuit.Button = Blank(48, 48);
		lQuit.ButtonRect = new Rect(0.94f, 0, 0.06f, 0.08f);
		DebugActivator lDebug = new GameObject("DebugActivator").AddComponent<DebugActivator>();
		lDebug.DebugRect = new Rect(0, 0, 60, 60);
		lDebug.ZoneWidth = 20;
		new GameObject("Fps").AddComponent<Fps>();
		ChooseLanguage lChoose = new GameObject("ChooseLanguage").AddComponent<ChooseLanguage>();
		lChoose.LocalStartScene = "Home";
		lChoose.EnglishStartScene = "Home";
	}

	private static StackGUI Stack(string pName)
	{
		// The object is named after the stack with "Stack" appended, for example "CatalogStack",
		// while Name keeps the bare key.
		StackGUI lStack = new GameObject(pName + "Stack").AddComponent<StackGUI>();
		lStack.Name = pName;
		lStack.AnimationDuration = 0.5f;
		lStack.Button.Anchor = TelverioTools.RelativePosition.AnchorPoint.TOP_LEFT;
		return lStack;
	}

	private static void BuildHome()
	{
		GameObject lCameraObject = Make("HomeCamera", null, new Vector3(0, 0, -10));
		lCameraObject.tag = "MainCamera";
		lCameraObject.AddComponent<Camera>();
		NavigationManager lNavigation = lCameraObject.AddComponent<NavigationManager>();
		lNavigation.Settings.Type = TelverioTools.NavigationSettings.NavigationType.NONE;
		lNavigation.Settings.InitialPosition = lCameraObject;
		iPhoneScaled lCameraScaled = lCameraObject.AddComponent<iPhoneScaled>();
		lCameraScaled.IsCamera = true;
		lCameraScaled.NewNormalizedRect = new Rect(0, 0.05f, 1, 0.9f);
		CameraScenario2 lCamera = lCameraObject.AddComponent<CameraScenario2>();
		lCamera.Position = CameraScenario2.CameraPosition.LEFT;
		lCamera.TransitionSize = new Rect(0, 0, 0.1f, 1);
		lCamera.TransitionDuration = 0.5f;
		lCamera.FadeDuration = 0.5f;

		GameObject lHouse = Solid("HouseButton", null, new Vector3(-3, -0.5f, 0), new Vector3(3, 3, 1));
		Animation lHouseAnim = Animated(lHouse, "house_turn", 2);
		iPhoneScaled lHouseScaled = lHouse.AddComponent<iPhoneScaled>();
		lHouseScaled.NewTransform = Place("HouseButtonIPhone", new Vector3(-3, -0.2f, 0), new Vector3(2.6f, 2.6f, 1));
		GameObject lPhotos = Solid("PhotosButton", null, new Vector3(3, -0.5f, 0), new Vector3(3, 3, 1));
		Animation lPhotosAnim = Animated(lPhotos, "photo_explode", 1.5f);
		StackPhotosScenario lStackPhotos = lPhotos.AddComponent<StackPhotosScenario>();
		lStackPhotos.animPhoto = lPhotosAnim;
		lStackPhotos.bottom = new Material("PhotoBottom");
		lStackPhotos.top = new Material("PhotoTop");
		lStackPhotos.TopImage = Picture("TopImage", lPhotos, new Vector3(0, 0, -0.1f), new Vector3(0.9f, 0.9f, 1)).gameObject;
		// The bottom image is the photos button's own renderer, created by Solid.
		lStackPhotos.BottomImage = lPhotos.GetComponent<Renderer>();

		GameObject lManagerObject = new GameObject("HomeManager");
		HomeManagerV2 lManager = lManagerObject.AddComponent<HomeManagerV2>();
		HomeGUI lGUI = lManagerObject.AddComponent<HomeGUI>();
		lGUI.WelcomePosition.Origin = new Vector2(0.5f, 0.02f);
		lGUI.WelcomePosition.Anchor = TelverioTools.RelativePosition.AnchorPoint.TOP;
		lGUI.HomePosition.Origin = new Vector2(0.25f, 0.2f);
		lGUI.HomePosition.Anchor = TelverioTools.RelativePosition.AnchorPoint.TOP;
		lGUI.PhotoPosition.Origin = new Vector2(0.75f, 0.2f);
		lGUI.PhotoPosition.Anchor = TelverioTools.RelativePosition.AnchorPoint.TOP;
		BillboardHandler lHandler = lManagerObject.AddComponent<BillboardHandler>();

		lManager.HomeCamera = lCamera;
		lManager.TimeTransition = 0.5f;
		lManager.HouseTimeTransition = 0.5f;
		lManager.HouseAnim = lHouseAnim;
		lManager.HouseButton = lHouse.transform;
		// The Center markers copy each button's starting position and scale, recording where the
		// button began before it moves.
		lManager.HouseButtonCenter = Place("HouseButtonCenter", lHouse.transform.localPosition, lHouse.transform.localScale);
		lManager.HouseButtonDest = Place("HouseButtonDest", new Vector3(-1.5f, -0.5f, 0), new Vector3(4, 4, 1));
		lManager.HouseButtonMinimize = Place("HouseButtonMinimize", new Vector3(-5, -3, 0), new Vector3(1.5f, 1.5f, 1));
		lManager.PhotosButton = lPhotos.transform;
		lManager.PhotosButtonCenter = Place("PhotosButtonCenter", lPhotos.transform.localPosition, lPhotos.transform.localScale);
		lManager.PhotosButtonDest = Place("PhotosButtonDest", new Vector3(1.5f, -0.5f, 0), new Vector3(4, 4, 1));
		lManager.PhotosButtonMinimize = Place("PhotosButtonMinimize", new Vector3(5, -3, 0), new Vector3(1.5f, 1.5f, 1));

		ConfigurationManager lConfig = Configuration();
		lManager.CatalogBillboards = Labels(lConfig, "Catalog", new Vector3(-1.5f, 3, -1), lHandler);
		lManager.ScenariosBillboards = Labels(lConfig, "Scenario", new Vector3(1.5f, 3, -1), lHandler);

		for (int i = 0; i < 2; i++)
		{
			// The two clouds start at x 4 and 7 and move at speeds 0.01 and 0.02.
			MouvementNuage lCloud = Make("Cloud" + i, null, new Vector3(4 + 3 * i, 4, 2)).AddComponent<MouvementNuage>();
			lCloud.distanceDeplacement = 12;
			lCloud.vitesse = 0.01f + 0.01f * i;
		}
		CameraTarget lSun = Make("Sun", null, new Vector3(-5, 4, 2)).AddComponent<CameraTarget>();
		lSun.Target = lHouse.transform;
	}

	private static Transform Place(string pName, Vector3 pPosition, Vector3 pScale)
	{
		// Place creates a bare marker that has only a transform, with no renderer and no collider.
		GameObject lObject = Make(pName, null, pPosition);
		lObject.transform.localScale = pScale;
		return lObject.transform;
	}

	/// <summary>
	/// The home labels of a stack menu's scenes, stacked downwards from the point
	/// </summary>
	private static Billboard2D[] Labels(ConfigurationManager pConfig, string pStack, Vector3 pPosition, BillboardHandler pHandler)
	{
		ConfigurationManager.StackMenu lStack = pConfig.StackMenus[pStack];
		// The array is sized to the stack's scene count and filled in enumeration order through
		// lIndex.
		Billboard2D[] lLabels = new Billboard2D[lStack.Scenes.Count];
		int lIndex = 0;
		foreach (ConfigurationManager.ButtonStackMenu lScene in lStack.Scenes)
		{
			// Each label sits 1.2 below the one before it: starting from y = 3, the labels go to
			// 3, 1.8 and 0.6.
			Billboard2D lLabel = Make("Label" + lScene.Name, null, pPosition - new Vector3(0, 1.2f * lIndex, 0)).AddComponent<Billboard2D>();
			lLabel.Name = lScene.LabelHomeID;
			lLabel.Stack = pStack;
			lLabel.Handlers = new BillboardHandler[] { pHandler };
			lLabels[lIndex++] = lLabel;
		}
		return lLabels;
	}

	/// <summary>
	/// The shipped configuration, as the launcher reads it on this platform
	/// </summary>
	public static ConfigurationManager Configuration()
	{
		// The iOS player reads from Raw, which the links made by IPhoneLayout point to; every
		// other platform reads from StreamingAssets.
		string lFolder = Host.Platform == RuntimePlatform.IPhonePlayer ? "/Raw" : "/StreamingAssets";
		return ConfigurationManager.Load(Application.dataPath + lFolder + "/Telverio/configuration.xml");
	}

	private static void BuildLoadScene()
	{
		new GameObject("SceneLoader").AddComponent<SceneLoader>();
		GameObject lCamera = new GameObject("TransitionCamera");
		lCamera.AddComponent<Camera>();
		// The load scene holds only a loader object and a camera that carries the transition with
		// its own material.
		lCamera.AddComponent<SceneTransition>().TransitionMaterial = new Material("Transition");
	}
}
