using UnityEngine;

/// <summary>
/// The scenario scenes, one per scenario of the configuration: "Fenetre" the glass scenario,
/// "Cloison" the listener/emitter scenario
/// </summary>
public static partial class Scenes
{
	static partial void RegisterScenarios()
	{
		Host.RegisterScene("Fenetre", BuildGlassScenario);
		Host.RegisterScene("Cloison", BuildCloisonScenario);
	}

	/// <summary>
	/// A window photo fading into the street view, an action button that closes or opens the window, a halo
	/// </summary>
	private static void BuildGlassScenario()
	{
		GameObject lCameraObject = ScenarioCamera("GlassCamera", Vector3.zero, true);
		AudioSource lAudio = new GameObject("Audio").AddComponent<AudioSource>();
		Material lFusion = new Material("Fusion");
		Picture("Photo", null, new Vector3(0, 0, 1), new Vector3(13, 10, 1)).sharedMaterial = lFusion;
		GameObject lButton = Solid("ActionButton", null, new Vector3(3, 1, 0), new Vector3(2, 1, 1));
		CameraScenarioGlass lGlass = lCameraObject.AddComponent<CameraScenarioGlass>();
		lGlass.Environnement = lFusion;
		lGlass.Audio = lAudio;
		lGlass.TransitionDuration = 1;
		lGlass.FadeDuration = 0.5f;
		lGlass.ActionButton = lButton.renderer;

		// The halo before the scenario, the cover flow after it: their Starts set the handlers the scenario's Start calls
		Renderer lHaloRenderer = Picture("Halo", null, new Vector3(-2, 0, 0.5f), Vector3.one);
		CoverFlowHandler lHaloCovers = lHaloRenderer.gameObject.AddComponent<CoverFlowHandler>();
		WindowAnimationHandler lWindow = lHaloRenderer.gameObject.AddComponent<WindowAnimationHandler>();
		HaloManager lHalo = lHaloRenderer.gameObject.AddComponent<HaloManager>();
		lHalo.Halo = lHaloRenderer.sharedMaterial;
		lHalo.MaxSolution = 2;
		lHalo.MinScale = Vector3.one;
		lHalo.MaxScale = new Vector3(1.3f, 1.3f, 1);
		lHalo.TimeTransition = 3;

		ScenarioManager lManager = ScenarioRoot("Fenetre", lAudio, "Rue", lButton.renderer, lHaloCovers);
		lManager.Manager = lGlass;
		lManager.ActionButton = lButton.transform;
		lManager.positionCloseBulle = lButton.transform.localPosition;
		lManager.positionOpenBulle = new Vector3(3, -1, 0);
		lManager.Handlers = new WindowAnimationHandler[] { lWindow };
		lHalo.Manager = lManager;
	}

	/// <summary>
	/// The listener's and the emitter's sides of a partition, each with its camera and the button to the other side
	/// </summary>
	private static void BuildCloisonScenario()
	{
		AudioSource lAudio = new GameObject("Audio").AddComponent<AudioSource>();
		CameraScenario2 lListener = ScenarioSide("ListenerCamera", 0, CameraScenario2.CameraPosition.LEFT, lAudio);
		CameraScenario2 lEmetor = ScenarioSide("EmetorCamera", 20, CameraScenario2.CameraPosition.RIGHT, lAudio);
		CameraScenario2 lCloison = ScenarioSide("CloisonCamera", 40, CameraScenario2.CameraPosition.HORIZONTAL, lAudio);
		lListener.NextManager = lEmetor;
		lEmetor.PreviousManager = lListener;
		lEmetor.camera.enabled = false;
		lCloison.camera.enabled = false;
		lCloison.TransitionSize = new Rect(0.486f, 0, 0.028125f, 1);

		GameObject lTransitionObject = new GameObject("TransitionCamera");
		lTransitionObject.AddComponent<Camera>();
		TransitionOrthoCam lTransition = lTransitionObject.AddComponent<TransitionOrthoCam>();
		lTransition.EmetorMaterial = new Material("Emetor");
		lTransition.ListenerMaterial = new Material("Listener");
		lTransition.TransitionMaterial = new Material("Cloison");
		lTransition.EmetorCameraScenario = lEmetor;
		lTransition.ListenerCameraScenario = lListener;
		lTransition.TransitionCameraScenario = lCloison;

		Renderer lMessage = Picture("Message", null, new Vector3(4, 1, 0), new Vector3(2, 1, 1));
		ScenarioManager lManager = ScenarioRoot("Cloison", lAudio, "Train", lMessage, null);
		lManager.isSGGlassScenario = false;
		lManager.ListenerManager = lListener;
		lManager.EmetorManager = lEmetor;
		lManager.CloisonManager = lCloison;
		lManager.TransitionCamera = lTransition;
		lManager.Listener = lListener.gameObject.AddComponent<AudioListener>();
		lManager.Emetor = lEmetor.gameObject.AddComponent<AudioListener>();
		lManager.Emetor.enabled = false;
		lManager.TransitionTexture = Blank(18, 766);
		lManager.TransitionSize = new Rect(0, 0, 0.028125f, 1);
		lManager.TransitionDuration = 1;
		lManager.GotoEmetterButton = Solid("GotoEmetterButton", null, new Vector3(4, -1, 0), new Vector3(2, 1, 1)).transform;
		lManager.GotoListenerButton = Solid("GotoListenerButton", null, new Vector3(16, -1, 0), new Vector3(2, 1, 1)).transform;
		lManager.GotoEmetterTexture = Blank(130, 66);
		lManager.GotoListenerTexture = Blank(130, 65);
	}

	/// <summary>
	/// A scenario camera (tagged MainCamera) with its navigation, in front of the point
	/// </summary>
	private static GameObject ScenarioCamera(string pName, Vector3 pPosition, bool pEnabled)
	{
		GameObject lObject = Make(pName, null, pPosition + new Vector3(0, 0, -10));
		lObject.tag = "MainCamera";
		lObject.AddComponent<Camera>().enabled = pEnabled;
		NavigationManager lNavigation = lObject.AddComponent<NavigationManager>();
		lNavigation.Settings.Type = TelverioTools.NavigationSettings.NavigationType.NONE;
		lNavigation.Settings.InitialPosition = lObject;
		return lObject;
	}

	/// <summary>
	/// A side of the listener/emitter scenario: its camera manager, at that abscissa
	/// </summary>
	private static CameraScenario2 ScenarioSide(string pName, float pX, CameraScenario2.CameraPosition pPosition, AudioSource pAudio)
	{
		CameraScenario2 lSide = ScenarioCamera(pName, new Vector3(pX, 0, 0), true).AddComponent<CameraScenario2>();
		lSide.Position = pPosition;
		lSide.Audio = pAudio;
		lSide.FadeDuration = 0.5f;
		return lSide;
	}

	/// <summary>
	/// The scenario's manager (its GameObject named after the scenario) with its description, bubble, and
	/// cover flow of the solutions seen through its own camera
	/// </summary>
	private static ScenarioManager ScenarioRoot(string pName, AudioSource pAudio, string pSound, Renderer pMessage, CoverFlowHandler pOther)
	{
		GameObject lObject = new GameObject(pName);
		CoverFlowHandler lHandler = lObject.AddComponent<CoverFlowHandler>();
		ScenarioManager lManager = lObject.AddComponent<ScenarioManager>();
		lManager.Audio1 = pAudio;
		lManager.SoundName = pSound;
		lManager.MessageSize.Width = 512;
		lManager.MessageSize.Height = 128;
		lManager.Message = pMessage;
		lManager.Bulle = Picture("Bulle", pMessage.gameObject, new Vector3(0, 0, 0.1f), new Vector3(1.2f, 1.5f, 1));
		lManager.descriptionScenarioObj = Picture("Description", null, new Vector3(-3, 3, 0), new Vector3(6, 1.5f, 1)).gameObject;

		GameObject lCameraObject = Make("CoverFlowCamera", null, new Vector3(0, 0, -10));
		lManager.CameraCoverflow = lCameraObject.AddComponent<Camera>();
		CoverFlow lCoverFlow = lManager.SolutionsIcons = Covers(null, new Vector3(0, -2.5f, 0), Vector3.one, lManager.CameraCoverflow);
		lManager.CoverFlowPicto = lCoverFlow.gameObject;
		lCoverFlow.Handlers = pOther ? new CoverFlowHandler[] { lHandler, pOther } : new CoverFlowHandler[] { lHandler };
		return lManager;
	}
}
