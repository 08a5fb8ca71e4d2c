/*
 * Exercises TelverioTools helpers outside any scene. It covers loading textures from files and
 * from an Android jar path that leaves a cache copy, and hiding an object with its children. It
 * also covers anchored and relative button layout on a screen rect, the MenuSolution stack layout,
 * the side checks of Zone and SceneManagerV3.FilterZone, and reading a camera position along a
 * mode's axis. At makes a root transform at a point.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Side = TelverioTools.Zone.ZoneSide;

/// <summary>
/// TelverioTools' helpers
/// </summary>
public class ToolsTests
{
	private static Transform At(float pX, float pY, float pZ) => Scenes.Make("Point", null, new Vector3(pX, pY, pZ)).transform;

	[Fact]
	public void TexturesLoadFromFilesAndThroughTheCacheOnAndroid()
	{
		Host.Reset();
		Texture2D lTexture = new Texture2D(2, 2);
		TelverioTools.LoadTexturePNG(Application.dataPath + "/Resources/LightmapFar-0_Vitrage", lTexture);
		Assert.Equal(new[] { 220, 129 }, new[] { lTexture.width, lTexture.height });
		Assert.Equal(TextureWrapMode.Clamp, lTexture.wrapMode);

		Host.Platform = RuntimePlatform.Android;
		string lCopy = Application.temporaryCachePath + "/assets/Telverio/IHM/Home/En/Title.png";
		// Any cached copy is deleted first, so the File.Exists check afterwards shows that
		// LoadTexture itself wrote the copy under temporaryCachePath, at the part of the path that
		// follows "!/".
		if (File.Exists(lCopy))
			File.Delete(lCopy);
		TelverioTools.LoadTexture("jar:file://" + Application.dataPath + "!/assets/Telverio/IHM/Home/En/Title.png", lTexture);
		Assert.Equal(400, lTexture.width);
		Assert.True(File.Exists(lCopy));

		GameObject lObject = Scenes.Solid("Object", null, Vector3.zero, Vector3.one);
		Scenes.Solid("Child", lObject, Vector3.zero, Vector3.one);
		TelverioTools.DisplayGameObject(lObject, false);
		Assert.All(lObject.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
	}

	/// <summary>
	/// The screen is at (10,20) with size 1000x500, so origin (0.5,0.5) falls at (510,270) and the
	/// icon is 100x50. Anchor 0 gives (460,270): centred across, with its top edge on the origin.
	/// Anchor 8 centres it both ways: (460,245).
	/// </summary>
	[Theory]
	[InlineData(0, 460, 270)]
	[InlineData(1, 460, 220)]
	[InlineData(2, 510, 245)]
	[InlineData(3, 410, 245)]
	[InlineData(4, 510, 270)]
	[InlineData(5, 410, 270)]
	[InlineData(6, 510, 220)]
	[InlineData(7, 410, 220)]
	[InlineData(8, 460, 245)]
	public void AnchorsPlaceTheIconAroundItsOrigin(int pAnchor, float pX, float pY)
	{
		Rect lScreen = new Rect(10, 20, 1000, 500);
		Texture2D lIcon = new Texture2D(100, 50);
		TelverioTools.RelativePosition lPosition = new TelverioTools.RelativePosition { Origin = new Vector2(0.5f, 0.5f), Anchor = (TelverioTools.RelativePosition.AnchorPoint)pAnchor };
		lPosition.updateSize(lScreen, lIcon);
		TelverioTools.RelativeButton lButton = new TelverioTools.RelativeButton { Icon = lIcon, Origin = lPosition.Origin, Anchor = (TelverioTools.RelativeButton.AnchorPoint)pAnchor };
		lButton.updateSize(lScreen);
		Assert.Equal(new Rect(pX, pY, 100, 50), lPosition.Position);
		Assert.Equal(new Rect(pX, pY, 100, 50), lButton.Position);
	}

	[Theory]
	[InlineData(TelverioTools.IhmButton.SystemCoords.RELATIVE, 110, 70, 500, 125)]
	[InlineData(TelverioTools.IhmButton.SystemCoords.ABSOLUE, 0.1f, 0.1f, 0.5f, 0.25f)]
	public void IhmButtonsScaleRelativeRects(TelverioTools.IhmButton.SystemCoords pCoords, float pX, float pY, float pWidth, float pHeight)
	{
		// With RELATIVE the rect is scaled and offset: x = 10 + 0.1 × 1000 = 110, y = 20 + 0.1 ×
		// 500 = 70, width = 500, height = 125. With ABSOLUE it stays as given.
		Rect lScreen = new Rect(10, 20, 1000, 500), lRect = new Rect(0.1f, 0.1f, 0.5f, 0.25f);
		TelverioTools.IhmButton lButton = new TelverioTools.IhmButton { Position = lRect, Coordinate = pCoords };
		TelverioTools.IhmButtonLocal lLocal = new TelverioTools.IhmButtonLocal { Position = lRect, Coordinate = (TelverioTools.IhmButtonLocal.SystemCoords)pCoords };
		lButton.updateSize(lScreen);
		lLocal.updateSize(lScreen);
		Assert.Equal(new Rect(pX, pY, pWidth, pHeight), lButton.Position);
		Assert.Equal(new Rect(pX, pY, pWidth, pHeight), lLocal.Position);
	}

	[Fact]
	public void MenuSolutionStacksItsButtonsBetweenItsArrows()
	{
		Host.Reset();
		// On the 1024x768 screen left after Host.Reset, Left is 0.05 × 1024 = 51.2 and Width is
		// 102.4, and buttons are square. Spacing is 0.01 × 768 = 7.68, so consecutive buttons are
		// 102.4 + 7.68 = 110.08 apart, and each arrow is one spacing away from the first or last
		// button.
		TelverioTools.MenuSolution lMenu = new TelverioTools.MenuSolution { Top = 0.1f, Left = 0.05f, Spacing = 0.01f, Width = 0.1f, ArrowHeight = 0.05f, Buttons = new Rect[3] };
		lMenu.updateSize();
		Assert.Equal(new double[] { 51.2, 102.4, 102.4, 110.08 }, new double[] { lMenu.Buttons[2].x, lMenu.Buttons[2].width, lMenu.Buttons[2].height, lMenu.Buttons[2].y - lMenu.Buttons[1].y }, (a, b) => System.Math.Abs(a - b) < 1e-3);
		Assert.Equal(lMenu.Buttons[0].y - 7.68f, lMenu.UpBtn.yMax, 3);
		Assert.Equal(lMenu.Buttons[2].yMax + 7.68f, lMenu.DownBtn.y, 3);
		Assert.Equal(TelverioTools.MenuSolution.State.ANIMATE, lMenu.CurrentState);
	}

	[Theory]
	[InlineData(Side.POSITIVE, 4, null, true)]
	[InlineData(Side.NEGATIVE, 2, null, true)]
	[InlineData(Side.POSITIVE, 2.5f, true, true)]
	[InlineData(Side.POSITIVE, 3.5f, false, false)]
	[InlineData(Side.NEGATIVE, 3.5f, false, true)]
	public void ZonesTellTheSideWithAUnitMarginToLeaveOrEnter(Side pSide, float pX, bool? pInside, bool pExpected)
	{
		Host.Reset();
		// The zone starts at x = 3 and faces right, and the object sits at x = pX. Without
		// pInside, POSITIVE holds x = 4 and NEGATIVE holds x = 2. With pInside, POSITIVE gives
		// true at 2.5 when inside and false at 3.5 when outside, and NEGATIVE gives true at 3.5
		// when outside. FilterZone is compared only in the rows without pInside.
		Transform lOrigin = At(3, 0, 5), lObject = At(pX, 1, 0);
		TelverioTools.Zone lZone = new TelverioTools.Zone { Origin = lOrigin, Orientation = TelverioTools.Zone.ZoneOrientation.RIGHT, Side = pSide };
		SceneManagerV3.FilterZone lFilter = new SceneManagerV3.FilterZone { Origin = lOrigin, Orientation = SceneManagerV3.FilterZone.ZoneOrientation.RIGHT, Side = (SceneManagerV3.FilterZone.ZoneSide)pSide };
		lZone.initZone();
		lFilter.initZone();
		Assert.Equal(pExpected, pInside == null ? lZone.isInZone(lObject) : lZone.isInZone(lObject, pInside.Value));
		if (pInside == null)
			Assert.Equal(pExpected, lFilter.isInZone(lObject));
	}

	[Theory]
	[InlineData(TelverioTools.NavigationSettings.NavigationType.HORIZONTAL_TRAVELING, 2)]
	[InlineData(TelverioTools.NavigationSettings.NavigationType.VERTICAL, 4)]
	public void CameraPositionIsReadAlongTheModesAxis(TelverioTools.NavigationSettings.NavigationType pType, float pPosition)
	{
		Host.Reset();
		// The start is at (1,1,1) and the point at (3,5,1), so HORIZONTAL_TRAVELING reads the x
		// difference of 2 and VERTICAL reads the y difference of 4.
		TelverioTools.NavigationSettings lSettings = new TelverioTools.NavigationSettings { Type = pType, InitialPosition = At(1, 1, 1).gameObject };
		Assert.Equal(pPosition, lSettings.GetCameraRelativePosition(At(3, 5, 1)));
	}
}
