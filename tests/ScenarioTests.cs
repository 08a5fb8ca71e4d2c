/*
 * Loads the glass and partition scenario scenes through the launcher and checks their fades,
 * sound, window and partition transitions by clicking fixed screen points and sampling state after
 * timed waits. Load starts the app and asks the launcher for a scene. It then steps frames until
 * that scene is the loaded level, waits pWait more seconds and returns the ScenarioManager. Alpha
 * reads the camera-fade texture, and Get finds a named object's component. The waits fall either
 * near the middle of a fade or transition or just past its end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScenarioTests
{
	// Screen points of the scenes' buttons: window action (closed / open place), emitter's and listener's buttons; cover flow drag row
	const float cX = 742, cClosed = 461, cOpened = 307, cEmetorX = 819, cListenerX = 205, cButtonY = 307, cCoverY = 192;

	static ScenarioManager Load(string pScene, float pWait = 2f)
	{
		App.Start();
		TelverioLauncher.Instance.DisplayScene(pScene);
		// Gives up after 200 frames, so a scene that never loads shows up as a failed assertion
		// rather than an endless loop.
		for (int i = 0; i < 200 && Application.loadedLevelName != pScene; i++)
			Host.Frame();
		Host.Wait(pWait);
		return (ScenarioManager)Object.FindObjectOfType(typeof(ScenarioManager));
	}

	static float Alpha() => Get<GUITexture>("iTween Camera Fade").color.a;

	static T Get<T>(string pObject) where T : Component => GameObject.Find(pObject).GetComponent<T>();

	/// <summary>
	/// A 200 pixel leftward drag along the cover-flow row, which moves to another cover.
	/// </summary>
	static void BrowseCovers() => Program.Input.Drag(600, cCoverY, 400, cCoverY);

	[Fact]
	public void GlassScenarioOpensAndClosesTheWindow()
	{
		// Waiting only 0.26 s catches the fade-in half way: alpha is near 0.5 and the first audio
		// source's volume is 1 minus alpha, so the sound rises as the screen clears.
		ScenarioManager lScenario = Load("Fenetre", 0.26f);
		Assert.InRange(Alpha(), 0.4f, 0.6f);
		Assert.Equal(1 - Alpha(), lScenario.Audio1.volume, 0.05f);
		Host.Wait(1);
		Assert.Equal(0, Alpha());
		Assert.Equal(iPadMenuBarGUI.DisplayMode.SCENARIO, TelverioLauncher.Instance.MenuBar.Mode);
		Assert.True(lScenario.Open);
		Assert.Equal("Rue", lScenario.Audio1.clip.name);
		Assert.False(lScenario.SolutionsIcons.gameObject.activeInHierarchy);
		Assert.Equal(new Color(1, 0, 0, 0.7f), Get<HaloManager>("Halo").Halo.GetColor("_Color"));

		Material lFusion = ((CameraScenarioGlass)lScenario.Manager).Environnement;
		Program.Input.Click(cX, cClosed);
		Host.Wait(0.48f); // mid-transition: the views fused half-way, navigation locked
		Assert.Equal(0.5f, lFusion.GetFloat("_Fusion"), 0.05f);
		Assert.Equal(0.5f, lScenario.ActionButton.renderer.material.color.a, 0.05f);
		Assert.True(TelverioLauncher.Instance.LockNavigation);
		// About 1.08 s after the click the fusion has reached 1 and the window reads as closed:
		// the button has moved and shows OpenTexture, the solution icons are visible and the clip
		// has changed to its "S_" form.
		Host.Wait(0.6f);
		Assert.Equal(1, lFusion.GetFloat("_Fusion"), 0.001f);
		Assert.Equal(1, lScenario.ActionButton.renderer.material.color.a);
		Assert.False(lScenario.Open);
		Assert.Equal(lScenario.positionOpenBulle, lScenario.ActionButton.localPosition);
		Assert.Same(lScenario.OpenTexture, lScenario.ActionButton.renderer.material.mainTexture);
		Assert.True(lScenario.SolutionsIcons.plans.All(p => p.renderer.enabled && p.gameObject.activeInHierarchy));
		Assert.Equal("S_Rue", lScenario.Audio1.clip.name);
		BrowseCovers();

		// The button is now at its other place, and clicking there reverses every change.
		Program.Input.Click(cX, cOpened);
		Host.Wait(1.1f);
		Assert.Equal(0, lFusion.GetFloat("_Fusion"), 0.001f);
		Assert.True(lScenario.Open);
		Assert.Equal(lScenario.positionCloseBulle, lScenario.ActionButton.localPosition);
		Assert.Same(lScenario.CloseTexture, lScenario.ActionButton.renderer.material.mainTexture);
		Assert.DoesNotContain(lScenario.SolutionsIcons.plans, p => p.renderer.enabled);
		Assert.Equal("Rue", lScenario.Audio1.clip.name);
		Assert.Equal(new Color(1, 0, 0, 0.7f), Get<HaloManager>("Halo").Halo.GetColor("_Color"));
		Assert.Same(lScenario.GetScenarioMessage(), lScenario.descriptionScenarioObj.renderer.material.mainTexture);
		// Dragging back across the row where the hidden covers were must leave the scenario
		// message in place.
		Program.Input.Drag(300, cCoverY, 600, cCoverY); // back across where the hidden covers were
		Assert.Same(lScenario.GetScenarioMessage(), lScenario.descriptionScenarioObj.renderer.material.mainTexture);
		Assert.Empty(App.Errors());
	}

	[Fact]
	public void CameraManagersHandOverThroughTheirTransitions()
	{
		Load("Cloison");
		CameraScenario2 lListener = Get<CameraScenario2>("ListenerCamera"), lEmetor = Get<CameraScenario2>("EmetorCamera");
		// The emitter gets the SCENE transition. At 0.26 s navigation is locked, the fade is half
		// way and the listener's volume follows 1 minus alpha; by 0.52 s the cameras have swapped;
		// by 1.02 s the fade is gone, the emitter plays at full volume and navigation is free
		// again.
		lEmetor.transitionType = CameraScenario2.TransitionType.SCENE;
		lListener.GotoNextManager(CameraManager.Transition.Close);
		Host.Wait(0.26f);
		Assert.True(TelverioLauncher.Instance.LockNavigation);
		Assert.InRange(Alpha(), 0.4f, 0.6f);
		Assert.Equal(1 - Alpha(), lListener.Audio.volume, 0.05f);
		Host.Wait(0.26f);
		Assert.False(lListener.camera.enabled);
		Assert.True(lEmetor.camera.enabled);
		Host.Wait(0.5f);
		Assert.Equal(0, Alpha());
		Assert.Equal(1, lEmetor.Audio.volume);
		Assert.False(TelverioLauncher.Instance.LockNavigation);

		// The backward handover ends within 1.1 s with the listener camera back on and no fade
		// left.
		lEmetor.GotoPreviousManager(CameraManager.Transition.Close);
		Host.Wait(1.1f);
		Assert.True(lListener.camera.enabled);
		Assert.False(lEmetor.camera.enabled);
		Assert.Equal(0, Alpha());
		Assert.Empty(App.Errors());
	}

	/// <summary>
	/// Each row names the CamRect field that moves for a position, with its start and end values;
	/// each closing row swaps the ends of the matching opening row.
	/// </summary>
	[Theory]
	[InlineData(CameraScenario2.CameraPosition.LEFT, true, "width", -0.028125f, 1f)]
	[InlineData(CameraScenario2.CameraPosition.LEFT, false, "width", 1f, -0.028125f)]
	[InlineData(CameraScenario2.CameraPosition.RIGHT, true, "x", 1.028125f, 0f)]
	[InlineData(CameraScenario2.CameraPosition.RIGHT, false, "x", 0f, 1.028125f)]
	[InlineData(CameraScenario2.CameraPosition.TOP, true, "height", -1f, 1f)]
	[InlineData(CameraScenario2.CameraPosition.TOP, false, "height", 1f, -1f)]
	[InlineData(CameraScenario2.CameraPosition.BOTTOM, true, "y", -2f, 0f)]
	[InlineData(CameraScenario2.CameraPosition.BOTTOM, false, "y", 0f, -2f)]
	[InlineData(CameraScenario2.CameraPosition.HORIZONTAL, true, "x", 1f, -0.028125f)]
	[InlineData(CameraScenario2.CameraPosition.HORIZONTAL, false, "x", -0.028125f, 1f)]
	[InlineData(CameraScenario2.CameraPosition.VERTICAL, true, "y", 1f, -1f)]
	[InlineData(CameraScenario2.CameraPosition.VERTICAL, false, "y", -1f, 1f)]
	public void PartitionStretchesFromItsStartToItsEnd(CameraScenario2.CameraPosition pPosition, bool pOpen, string pField, float pStart, float pEnd)
	{
		Load("Cloison");
		CameraScenario2 lCloison = Get<CameraScenario2>("CloisonCamera");
		lCloison.Position = pPosition;
		lCloison.transitionType = CameraScenario2.TransitionType.CLOISON;
		lCloison.StartCoroutine(pOpen ? lCloison.OpenTransition() : lCloison.CloseTransition());
		System.Func<float> lValue = () => pField == "x" ? lCloison.CamRect.x : pField == "y" ? lCloison.CamRect.y : pField == "width" ? lCloison.CamRect.width : lCloison.CamRect.height;
		Host.Frame(); // one 0.02 s step of the 1 s stretch
		// The field moves linearly, so after one frame it has covered 2% of the way; for example
		// TOP opening from -1 to 1 reads -1 + 2 × 0.02 = -0.96.
		Assert.Equal(pStart + (pEnd - pStart) * 0.02f, lValue(), 0.001f);
		Assert.True(TelverioLauncher.Instance.LockNavigation);
		Host.Wait(1.1f);
		Assert.Equal(pEnd, lValue(), 0.001f);
		Assert.False(TelverioLauncher.Instance.LockNavigation);
	}

	[Theory]
	[InlineData("", "S_Train")]
	[InlineData("emetor", "Train")]
	[InlineData("emetor listener", "S_Train")]
	[InlineData("covers", "D_Train")]
	public void SoundFollowsTheSide(string pSteps, string pClip)
	{
		ScenarioManager lScenario = Load("Cloison");
		// An empty pSteps still yields one empty step, which clicks nothing but waits 1.2 s. The
		// default side plays "S_Train", clicking the emitter gives "Train", clicking the listener
		// after that gives "S_Train" again, and browsing covers gives "D_Train".
		foreach (string lStep in pSteps.Split(' '))
		{
			if (lStep == "emetor")
				Program.Input.Click(cEmetorX, cButtonY);
			else if (lStep == "listener")
				Program.Input.Click(cListenerX, cButtonY);
			else if (lStep == "covers")
				BrowseCovers();
			Host.Wait(1.2f);
		}
		Assert.Equal(pClip, lScenario.Audio1.clip.name);
		Assert.True(lScenario.Audio1.isPlaying);
		// Only the emitter side, which plays "Train", has Emetor enabled and Listener disabled.
		Assert.Equal(pClip != "Train", lScenario.Listener.enabled);
		Assert.Equal(pClip == "Train", lScenario.Emetor.enabled);
	}

	[Fact]
	public void HaloAndPartitionEffects()
	{
		ScenarioManager lScenario = Load("Fenetre");
		HaloManager lHalo = Get<HaloManager>("Halo");
		// Thirty frames of the halo's scale must all lie between 1 and 1.3 and differ by more than
		// 0.1, so the halo pulses rather than holding still.
		float[] lScales = Enumerable.Range(0, 30).Select(i => { Host.Frame(); return lHalo.transform.localScale.x; }).ToArray();
		Assert.All(lScales, s => Assert.InRange(s, 1f, 1.3f));
		Assert.True(lScales.Max() - lScales.Min() > 0.1f);
		Program.Input.Click(cX, cClosed);
		Host.Wait(1.1f);
		BrowseCovers();
		// After the window is closed and the covers are browsed, the halo turns green and the
		// description shows the message of solution 1.
		Assert.Equal(new Color(0, 0.5f, 0, 0.7f), lHalo.Halo.GetColor("_Color"));
		Assert.Same(lScenario.GetSolutionMessage(1), lScenario.descriptionScenarioObj.renderer.material.mainTexture);

		lScenario = Load("Cloison");
		// The top right corner of the partition's rect is in Host.Quads just after the emitter
		// click and gone 1.2 s later, so the partition quad exists only while the handover runs.
		Rect lPartition = Get<CameraScenario2>("CloisonCamera").CamRect;
		Vector3 lCorner = new Vector3(lPartition.xMax, lPartition.yMax, 0);
		Program.Input.Click(cEmetorX, cButtonY);
		Assert.Contains(lCorner, Host.Quads);
		Host.Wait(1.2f);
		Assert.DoesNotContain(lCorner, Host.Quads);
		Assert.True(Get<Camera>("EmetorCamera").enabled);
		Assert.False(Get<Camera>("ListenerCamera").enabled);
		// The cover-flow camera is off while the emitter is shown and comes back once the listener
		// is.
		Assert.False(lScenario.CameraCoverflow.enabled);
		Program.Input.Click(cListenerX, cButtonY);
		Host.Wait(1.2f);
		Assert.True(lScenario.CameraCoverflow.enabled);
		Assert.Empty(App.Errors());
	}
}
