/*
 * Registers one catalog scene for each pairing of a catalog type of the active catalog with a
 * configured language, and builds that scene on demand. The scene holds a manager object carrying
 * the popup, language and cover-flow handlers, a solutions root that the camera travels in front
 * of, and a camera that carries the interface: audio buttons, description, curve, product and
 * cover flow. It also holds a filter zone, a lightmap manager and a localized sign. The solutions
 * available in the language are filtered once per build, and the filtered clips and the textures
 * both follow that one order.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The catalog scenes: one per catalog type and language of the configuration, named type + language
/// </summary>
public static partial class Scenes
{
	static partial void RegisterCatalogs()
	{
		ConfigurationManager lConfig = Configuration();
		foreach (ConfigurationManager.CatalogType lType in lConfig.ActiveCatalog.Types)
		{
			foreach (ConfigurationManager.Language lLanguage in lConfig.Languages)
			{
				// The scene name is the type name followed by the language name, so type "A" with
				// language "Fr" registers "AFr". Each lambda captures the foreach variables of its
				// own iteration, so every builder keeps its own pair.
				Host.RegisterScene(lType.Name + lLanguage.Name, () => BuildCatalog(lType, lLanguage.Name));
			}
		}
	}

	/// <summary>
	/// A catalog scene: the type's solutions available in the language in a cover flow, their models, the audio
	/// buttons, description, curve and product, a filter zone, and the camera traveling in front of the models;
	/// the interface is held by the camera
	/// </summary>
	private static void BuildCatalog(ConfigurationManager.CatalogType pType, string pLanguage)
	{
		SceneManagerV3 lManager = new GameObject(pType.Name).AddComponent<SceneManagerV3>();
		lManager.gameObject.AddComponent<PopupHandler>();
		lManager.gameObject.AddComponent<LanguageHandler>();
		CoverFlowHandler lHandler = lManager.gameObject.AddComponent<CoverFlowHandler>();
		lManager.Type = TelverioTools.SceneType.TYPOGRAPHY_3D;
		// ContainsKey is checked before the indexer, so a solution with no entry for the language
		// is dropped instead of throwing; an entry that is not Active is dropped too.
		ConfigurationManager.CatalogSolution[] lSolutions = pType.Solutions.Where(s => s.Avaibilities.ContainsKey(pLanguage) && s.Avaibilities[pLanguage].Active).ToArray();

		lManager.SolutionsRoot = Make("Solutions", null, Vector3.zero);
		// Every solution of the type gets a model picture under the root, whatever its
		// availability, and all of them sit at the root's origin.
		foreach (ConfigurationManager.CatalogSolution lSolution in pType.Solutions)
			Picture(lSolution.ModelName, lManager.SolutionsRoot, Vector3.zero, new Vector3(3, 2, 0.2f));

		GameObject lCamera = Make("CatalogCamera", null, new Vector3(0, 0, -10));
		lCamera.tag = "MainCamera";
		lCamera.AddComponent<Camera>().enabled = false;
		NavigationManager lNavigation = lCamera.AddComponent<NavigationManager>();
		lNavigation.Settings.Type = TelverioTools.NavigationSettings.NavigationType.HORIZONTAL_TRAVELING;
		lNavigation.Settings.InitialPosition = Make("CameraStart", null, lCamera.transform.position);
		lNavigation.Settings.Clamp = true;
		// Together with Clamp, these two markers bound the horizontal travel to x from -4 to 4 at
		// the camera's depth of -10.
		lNavigation.Settings.HorizontalTravelingParameters.Left = Make("TravelLeft", null, new Vector3(-4, 0, -10));
		lNavigation.Settings.HorizontalTravelingParameters.Right = Make("TravelRight", null, new Vector3(4, 0, -10));
		lNavigation.Settings.HorizontalTravelingParameters.Target = lManager.SolutionsRoot;
		lNavigation.Settings.HorizontalTravelingParameters.Factor = 1;
		CameraScenario2 lCameraManager = lCamera.AddComponent<CameraScenario2>();
		lCameraManager.Position = CameraScenario2.CameraPosition.LEFT;
		lCameraManager.TransitionSize = new Rect(0, 0, 0.1f, 1);
		lCameraManager.TransitionDuration = 0.5f;
		lManager.Manager = lCameraManager;
		lManager.Listener = lCamera.AddComponent<AudioListener>();
		lManager.Audio1 = lCamera.AddComponent<AudioSource>();

		// the window: the filtered sound on the room's side
		SceneManagerV3.FilterZone lZone = new SceneManagerV3.FilterZone();
		lZone.Origin = Make("Window", null, new Vector3(2.5f, 0, 0)).transform;
		lZone.Orientation = SceneManagerV3.FilterZone.ZoneOrientation.RIGHT;
		lManager.FilterZones = new SceneManagerV3.FilterZone[] { lZone };

		string[] lSounds = { "Rue", "Train", "Avion" };
		lManager.AudioButtons = new SceneManagerV3.AudioButton[lSounds.Length];
		lManager.AudioSolutions = new SceneManagerV3.SoundManager[lSounds.Length];
		lManager.buttontab = new GameObject[lSounds.Length];
		for (int i = 0; i < lSounds.Length; i++)
		{
			string lSound = lSounds[i];
			// The buttons are children of the camera, so they move with it; x = 2*i - 2 puts them
			// at -2, 0 and 2.
			lManager.buttontab[i] = Solid(lSound, lCamera, new Vector3(2 * i - 2, -2.5f, 5), new Vector3(1.2f, 1.2f, 1));
			lManager.AudioButtons[i] = new SceneManagerV3.AudioButton { Button = lManager.buttontab[i], SoundName = lSound };
			// Filtred holds one clip per available solution, in the order of lSolutions, each
			// named with the solution's SoundPrefix followed by the sound name.
			lManager.AudioSolutions[i] = new SceneManagerV3.SoundManager { Original = new AudioClip { name = lSound }, Filtred = lSolutions.Select(s => new AudioClip { name = s.SoundPrefix + lSound }).ToArray() };
		}
		// These blank sizes match DescriptionSize and CurveSize set below.
		lManager.TextureSolutions = lSolutions.Select(s => new SceneManagerV3.TextureManager { Name = s.Name, Icon = Blank(256, 256), Desc = Blank(512, 256), Curve = Blank(480, 320) }).ToArray();

		lManager.SolutionsDescMat = Picture("Description", lCamera, new Vector3(2.5f, -0.3f, 5), new Vector3(4, 2, 1)).sharedMaterial;
		lManager.SolutionCurve = Solid("Curve", lCamera, new Vector3(-4.5f, 0.5f, 5), Vector3.one).transform;
		lManager.SolutionProduct = Solid("Product", lCamera, new Vector3(-4.5f, -1, 5), Vector3.one).transform;
		lManager.DescriptionSize = new TelverioTools.TextureSize { Width = 512, Height = 256 };
		lManager.CurveSize = new TelverioTools.TextureSize { Width = 480, Height = 320 };
		lManager.ProductSize = new TelverioTools.TextureSize { Width = 500, Height = 340 };

		CoverFlow lCoverFlow = Covers(lCamera, new Vector3(0, 2.6f, 5), new Vector3(1.3f, 1.3f, 1), lCameraManager.camera);
		lManager.SolutionsIcons = lCoverFlow;

		// the baked lightmap's slot, which the cover's lightmap from Resources fills
		LightmapSettings.lightmaps = new LightmapData[] { new LightmapData() };
		LightmapManager lLightmap = new GameObject("Lightmap").AddComponent<LightmapManager>();
		lLightmap.Catalog = pType.Name;
		// A cover flow change reaches both the scene manager's handler and the lightmap object's
		// handler.
		lCoverFlow.Handlers = new CoverFlowHandler[] { lHandler, lLightmap.gameObject.AddComponent<CoverFlowHandler>() };

		LocalizedTexManager lSign = Picture("Sign", null, new Vector3(0, 2, 0), new Vector3(4, 1, 0.2f)).gameObject.AddComponent<LocalizedTexManager>();
		// The localized image is 256 wide for "En" and 300 wide for any other language; the
		// English image stays 256.
		lSign.Image.Button.Lang = Blank(pLanguage == "En" ? 256 : 300, 64);
		lSign.Image.Button.En = Blank(256, 64);
	}
}
