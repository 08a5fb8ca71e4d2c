/*
 * Exercises the home scene: the title drop-in animation, the house and photos buttons with their
 * labels, and HomeManagerV2 handing over to another camera and back. Clicks are aimed by
 * projecting an object's world position through the main camera, so they follow the layout instead
 * of fixed pixels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeTests
{
	private static Billboard2D Label(string pName)
	{
		// First throws if no Billboard2D has that name.
		return Object.FindObjectsOfType(typeof(Billboard2D)).Cast<Billboard2D>().First(b => b.Name == pName);
	}

	private static void ClickOn(Transform pObject)
	{
		Vector3 lPoint = Camera.main.WorldToScreenPoint(pObject.position);
		Program.Input.Click(lPoint.x, lPoint.y);
	}

	[Fact]
	public void TitlesDropInAndReplayThenLabelsOpenTheirScenes()
	{
		// Started with only 0.1 s so the titles are caught at negative y. They pass y 100 by 3.5
		// s, move back by 9 s, and the photo animation has not started.
		App.Start(null, null, 0.1f);
		HomeGUI lTitles = (HomeGUI)Object.FindObjectOfType(typeof(HomeGUI));
		float lStart = lTitles.HomePosition.Position.y;
		Host.Wait(3.5f);
		float lEnd = lTitles.HomePosition.Position.y;
		Assert.True(lStart < 0 && lEnd > 100);
		Host.Wait(5.5f);
		Assert.True(lTitles.HomePosition.Position.y < lEnd);
		AnimationState lPhotos = GameObject.Find("PhotosButton").animation["photo_explode"];
		Assert.Equal(0, lPhotos.normalizedTime);

		HomeManagerV2 lHome = (HomeManagerV2)Object.FindObjectOfType(typeof(HomeManagerV2));
		ClickOn(lHome.HouseButton);
		Host.Wait(1.5f);
		// 1.5 s after the house click only the catalog label is active and the titles are
		// disabled. With no language given, its click queues VitrageEn.
		Assert.True(Label("LabelVitrage").Active);
		Assert.False(Label("LabelCloison").Active);
		Assert.False(lTitles.enabled);

		ClickOn(Label("LabelVitrage").transform);
		Assert.Equal("VitrageEn", TelverioLauncher.Instance.NextScene);
	}

	[Theory]
	[InlineData("HouseButton", null, "Fr", "VitrageFr")]
	[InlineData("PhotosButton", null, "En", "Fenetre")]
	[InlineData("PhotosButton", "LabelCloison", "En", "Cloison")]
	public void HomeButtonsOpenScenesDirectlyOrThroughLabels(string pButton, string pLabel, string pLanguage, string pScene)
	{
		App.Start(pLanguage);
		HomeManagerV2 lHome = (HomeManagerV2)Object.FindObjectOfType(typeof(HomeManagerV2));
		// Direct links are on only for rows without a label, so the button alone queues the scene;
		// otherwise the wait lets the label become clickable.
		lHome.CatalogDirectLink = pLabel == null;
		lHome.ScenarioDirectLink = pLabel == null;
		ClickOn(GameObject.Find(pButton).transform);
		if (pLabel != null)
		{
			Host.Wait(1.5f);
			ClickOn(Label(pLabel).transform);
		}
		Assert.Equal(pScene, TelverioLauncher.Instance.NextScene);
	}

	[Fact]
	public void HomeManagerHandsOverToAnotherCameraAndBack()
	{
		App.Start();
		HomeManagerV2 lHome = (HomeManagerV2)Object.FindObjectOfType(typeof(HomeManagerV2));
		GameObject lObject = new GameObject("OtherCamera");
		lObject.AddComponent<Camera>().enabled = false;
		// The extra camera starts disabled with navigation type NONE. Each handover must swap
		// which camera is enabled within 1.5 s, and DisplayHome also returns the moved house
		// button to HouseButtonCenter.
		lObject.AddComponent<NavigationManager>().Settings.Type = TelverioTools.NavigationSettings.NavigationType.NONE;
		CameraScenario2 lOther = lObject.AddComponent<CameraScenario2>();
		lHome.DisplaySceneCatalog(lOther);
		Host.Wait(1.5f);
		Assert.False(lHome.HomeCamera.camera.enabled);
		Assert.True(lOther.camera.enabled);

		lHome.HouseButton.position = Vector3.zero;
		lHome.DisplayHome();
		Host.Wait(1.5f);
		Assert.True(lHome.HomeCamera.camera.enabled);
		Assert.False(lOther.camera.enabled);
		Assert.Equal(lHome.HouseButtonCenter.position, lHome.HouseButton.position);

		lHome.DisplayScenario("Cloison");
		Host.Wait(1);
		Assert.Equal("Cloison", Application.loadedLevelName);
	}
}
