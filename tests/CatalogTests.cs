/*
 * Drives the catalog scene end to end with simulated clicks, drags and keys, then checks the
 * loaded level, the drawn GUI, audio clip names, texture widths and renderer states. Every test
 * but the last enters through Open, which starts the app, walks from the home to the catalog and
 * returns the scene's SceneManagerV3. The last starts the app and runs SolutionManager's catalog
 * loading coroutine on its own. Texture widths tell which image was loaded, so the expected
 * numbers differ per language.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The catalog scenes (SceneManagerV3, CoverFlow, LightmapManager, LocalizedTexManager) and SolutionManager.
/// Screen points: audio buttons at (358|512|666, 192), curve (166, 422), product (166, 307), cover flow's pick plane y 584
/// </summary>
public class CatalogTests
{
	/// <summary>
	/// Opens the catalog from the home as a visitor does: the house, then its label
	/// </summary>
	public static SceneManagerV3 Open(string pLanguage = null, float pWait = 2)
	{
		// App.Start resets the engine first, so every Open begins again from the launcher in the
		// given language.
		App.Start(pLanguage);
		Program.Input.Click(282, 346);
		// 1.5 s between the two clicks, the same delay HomeTests waits after the house before a
		// label is active.
		Host.Wait(1.5f);
		Program.Input.Click(397, 614);
		Host.Wait(pWait);
		// The lookup runs only after pWait; a short wait such as 0.6 s catches the scene before
		// its content is ready.
		return (SceneManagerV3)Object.FindObjectOfType(typeof(SceneManagerV3));
	}

	/// <summary>
	/// GameObject.Find returns null for an unknown name, so a wrong model name throws here instead
	/// of reading false.
	/// </summary>
	private static bool Shown(string pModel) => GameObject.Find("Solutions/" + pModel).renderer.enabled;

	/// <summary>
	/// Each row gives a language, its wait text and the widths its icon, description and sign
	/// textures have in that language.
	/// </summary>
	[Theory]
	[InlineData("En", "Please wait...", new[] { 278, 282, 286 }, 535, 256)]
	[InlineData("Fr", "Veuillez patienter...", new[] { 324, 328 }, 581, 300)]
	public void CatalogShowsTheLanguagesSolutionsAndOpensOnceLoaded(string pLanguage, string pWait, int[] pIcons, int pDescription, int pSign)
	{
		// At 0.6 s the level is loaded but the wait text still shows and the manager camera is
		// off.
		SceneManagerV3 lScene = Open(pLanguage, 0.6f);
		Assert.Equal("Vitrage" + pLanguage, Application.loadedLevelName);
		Assert.Contains(Host.Drawn, d => d.Text == pWait);
		Assert.False(lScene.Manager.camera.enabled);
		// One more second ends loading: the text goes, the camera turns on and becomes the
		// launcher's current camera.
		Host.Wait(1);
		Assert.DoesNotContain(Host.Drawn, d => d.Text == pWait);
		Assert.True(lScene.Manager.camera.enabled);
		Assert.Same(lScene.Manager, TelverioLauncher.Instance.CurrentCamera);
		Assert.Equal(pIcons, lScene.SolutionsIcons.textures.Select(t => t.width));
		Assert.Equal(pDescription, lScene.SolutionsDescMat.mainTexture.width);
		// The first cover starts selected, with S_Train playing and only Simple rendered; the drag
		// and S key tests swap in D_Train with Double.
		Assert.Equal("S_Train", lScene.Audio1.clip.name);
		Assert.True(lScene.Audio1.isPlaying);
		Assert.True(Shown("Simple") && !Shown("Double") && !Shown("Acoustique"));
		Assert.Equal(pSign, GameObject.Find("Sign").renderer.sharedMaterial.mainTexture.width);
		Assert.Empty(App.Errors());
	}

	[Fact]
	public void AudioButtonsSwitchTheSourceAndTurnToTheMiddle()
	{
		SceneManagerV3 lScene = Open();
		// Clicking the left button picks S_Rue and puts button 0 at x 0, the others at 2 and -2.
		// Clicking the middle again moves nothing, and the right one brings back S_Train with
		// offsets -2, 0, 2.
		Program.Input.Click(358, 192);
		Assert.Equal("S_Rue", lScene.Audio1.clip.name);
		Assert.Equal(new float[] { 0, 2, -2 }, lScene.buttontab.Select(b => b.transform.localPosition.x));
		Program.Input.Click(512, 192);
		Assert.Equal(new float[] { 0, 2, -2 }, lScene.buttontab.Select(b => b.transform.localPosition.x));
		Program.Input.Click(666, 192);
		Assert.Equal("S_Train", lScene.Audio1.clip.name);
		Assert.Equal(new float[] { -2, 0, 2 }, lScene.buttontab.Select(b => b.transform.localPosition.x));
	}

	[Fact]
	public void FilteredSoundInsideTheZoneOriginalOutside()
	{
		SceneManagerV3 lScene = Open();
		// A drag at y 480 moves the view into the zone, where the clip becomes the unprefixed
		// Train. Dragging back restores S_Train, and its later time shows playback carried on
		// across the swap instead of starting at zero.
		Program.Input.Drag(300, 480, 500, 480);
		Assert.Equal("Train", lScene.Audio1.clip.name);
		float lTime = lScene.Audio1.time;
		Program.Input.Drag(500, 480, 300, 480);
		Assert.Equal("S_Train", lScene.Audio1.clip.name);
		Assert.True(lScene.Audio1.time > lTime);
	}

	[Fact]
	public void DraggingTheCoversBrowsesThemAndHoldsTheCamera()
	{
		SceneManagerV3 lScene = Open();
		// A 40-pixel leftward drag on the cover plane advances to cover 1, which swaps the
		// description, clip and model. The camera stays at x 0 because this drag goes to the
		// covers, while the drag at y 480 afterwards moves it.
		Program.Input.Drag(700, 584, 660, 584);
		Assert.Equal(1, lScene.SolutionsIcons.Current);
		Assert.Equal(539, lScene.SolutionsDescMat.mainTexture.width);
		Assert.Equal("D_Train", lScene.Audio1.clip.name);
		Assert.True(Shown("Double") && !Shown("Simple"));
		Assert.Equal(0, Camera.main.transform.position.x);
		Program.Input.Drag(300, 480, 350, 480);
		Assert.NotEqual(0, Camera.main.transform.position.x);
	}

	[Theory]
	[InlineData(812, 212, 2)]
	[InlineData(140, 890, 0)]
	public void CoversStopAtBothEnds(float pFrom, float pTo, int pCover)
	{
		SceneManagerV3 lScene = Open();
		// The full-width leftward drag first reaches the last cover. The 2 row drags further the
		// same way and stays at 2, and the 0 row drags back past the start and stops at 0.
		Program.Input.Drag(812, 584, 212, 584);
		Program.Input.Drag(pFrom, 584, pTo, 584);
		Assert.Equal(pCover, lScene.SolutionsIcons.Current);
	}

	[Fact]
	public void CurveAndProductOpenPopups()
	{
		SceneManagerV3 lScene = Open();
		// The curve opens a 480-wide window holding a 424-wide texture and locks navigation. The
		// click at (721, 518) closes it, which shows only after one more frame, and then the
		// product opens a 500 by 340 window.
		Program.Input.Click(166, 422);
		Assert.Contains(Host.Drawn, d => d.Kind == "Window" && d.Texture.width == 424 && d.Rect.width == 480); // CurveSize
		Assert.True(TelverioLauncher.Instance.LockNavigation);
		Program.Input.Click(721, 518);
		Host.Frame();
		Assert.DoesNotContain(Host.Drawn, d => d.Kind == "Window");
		Program.Input.Click(166, 307);
		Assert.Contains(Host.Drawn, d => d.Kind == "Window" && d.Texture.width == 445 && d.Rect.width == 500 && d.Rect.height == 340); // ProductSize
	}

	[Fact]
	public void KeysCycleSolutionsPauseUnloadAndDisable()
	{
		SceneManagerV3 lScene = Open();
		// S steps through the solutions: one press gives Double and three presses wrap back to
		// S_Train. P pauses and resumes, and with D toggled C leaves no description texture.
		Program.Input.Key(KeyCode.S);
		Assert.Equal("D_Train", lScene.Audio1.clip.name);
		Assert.True(Shown("Double") && !Shown("Simple"));
		Program.Input.Key(KeyCode.S);
		Program.Input.Key(KeyCode.S);
		Assert.Equal("S_Train", lScene.Audio1.clip.name);
		Program.Input.Key(KeyCode.P);
		Assert.False(lScene.Audio1.isPlaying);
		Program.Input.Key(KeyCode.P);
		Assert.True(lScene.Audio1.isPlaying);
		Program.Input.Key(KeyCode.C);
		Assert.True(lScene.SolutionsDescMat.mainTexture);
		Program.Input.Key(KeyCode.D);
		Program.Input.Key(KeyCode.C);
		Assert.False(lScene.SolutionsDescMat.mainTexture);
		Program.Input.Key(KeyCode.Space);
		Assert.False(lScene.Audio1.isPlaying || lScene.Listener.enabled || lScene.SolutionsIcons.enabled);
	}

	[Fact]
	public void CoverPutsItsLightmapFromResources()
	{
		Open();
		// The first lightmap slot is emptied beforehand, so the check passes only if advancing a
		// cover writes LightmapFar-0_Vitrage, 220 wide, into it.
		LightmapSettings.lightmaps[0] = new LightmapData();
		Program.Input.Drag(700, 584, 660, 584);
		Assert.Equal("LightmapFar-0_Vitrage", LightmapSettings.lightmaps[0].lightmapFar.name);
		Assert.Equal(220, LightmapSettings.lightmaps[0].lightmapFar.width);
	}

	[Fact]
	public void LanguageChangeReloadsTheSolutionsArtAndTheSign()
	{
		SceneManagerV3 lScene = Open();
		// The sign's texture is cleared before the switch, so the 256-wide texture afterwards
		// proves ChangeLanguage put the French sign back.
		Material lSign = GameObject.Find("Sign").renderer.sharedMaterial;
		lSign.mainTexture = null;
		TelverioLauncher.Instance.ChangeLanguage("Fr");
		Assert.Equal(581, lScene.SolutionsDescMat.mainTexture.width);
		Assert.Equal(new[] { 324, 328, 332 }, lScene.SolutionsIcons.textures.Select(t => t.width));
		Assert.Equal(256, lSign.mainTexture.width);
	}

	[Fact]
	public void SolutionManagerServesACatalogType()
	{
		App.Start("Fr");
		SolutionManager lManager = new SolutionManager();
		// The coroutine runs on the launcher and gets ten frames before the reads. For French
		// Vitrage the first solution's icon, description, curve and product are 324, 581, 470 and
		// 491 wide, and nine clips are keyed by name.
		TelverioLauncher.Instance.StartCoroutine(lManager.LoadCatalog("Vitrage", new[] { "Rue", "Train", "Avion" }));
		Host.Frames(10);
		Assert.Equal(new[] { "Simple", "Double" }, new[] { lManager.GetSolutionName(0), lManager.GetSolutionName(1) });
		Assert.Equal(2, lManager.GetSolutionCount());
		Assert.Equal(new[] { 324, 581, 470, 491 }, new[] { lManager.GetSolutionIcon("Vitrage", 0), lManager.GetSolutionDesc("Vitrage", 0), lManager.GetSolutionCurve("Vitrage", 0), lManager.GetSolutionProduct("Vitrage", 0) }.Select(t => t.width));
		Assert.Equal(9, lManager.mAudioClips.Count);
		Assert.Equal("D_Avion", lManager.mAudioClips["D_Avion"].name);
		Assert.Empty(App.Errors());
	}
}
