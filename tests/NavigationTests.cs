/*
 * Drives NavigationManager through each navigation type in a scene built on demand. Rig registers
 * a "Navigation" scene whose builder, Build, places a camera with a NavigationManager, marker
 * objects for every limit and a CameraScenario2. Rig then loads that scene, opens the first
 * CameraManager found and returns the manager. Each case drags with the simulated input and checks
 * the camera's position and yaw against the limits Build set, with Near allowing 0.01 of error.
 * The catalog case instead uses the scene opened by CatalogTests.Open.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Nav = TelverioTools.NavigationSettings.NavigationType;

/// <summary>
/// NavigationManager's modes, driven by a CameraScenario2 in a small scene: a camera at (0,0,-10) looking at the origin
/// </summary>
public class NavigationTests
{
	/// <summary>
	/// Creates a root marker at the given point; pAngle is a pitch about the x axis, and Build uses
	/// it to give the Wide and Narrow markers their 10 and 5 degree tilts, which serve as angle
	/// limits.
	/// </summary>
	private static GameObject Mark(string pName, float pX, float pY, float pZ, float pAngle = 0)
	{
		GameObject lObject = Scenes.Make(pName, null, new Vector3(pX, pY, pZ));
		lObject.transform.rotation = Quaternion.Euler(pAngle, 0, 0);
		return lObject;
	}

	/// <summary>
	/// The path object sits at the origin, so the child control points, made in the order given,
	/// land at the same places whether pPoints are read as local or world positions.
	/// </summary>
	private static BezierPath Path(string pName, params Vector3[] pPoints)
	{
		BezierPath lPath = Scenes.Make(pName, null, Vector3.zero).AddComponent<BezierPath>();
		lPath.ControlPoints = System.Array.ConvertAll(pPoints, p => Scenes.Make("Point", lPath.gameObject, p).transform);
		return lPath;
	}

	/// <summary>
	/// Limits: x and y within 2 of the start, angles within [-5, 10] degrees, sliding within 4 (ANIMATED), path time in [0, 1]
	/// </summary>
	private static void Build(Nav pType)
	{
		// The camera object starts at the origin; every position checked later lies at depth -10,
		// which is the depth of the Start marker.
		GameObject lCamera = Scenes.Make("Camera", null, Vector3.zero);
		lCamera.AddComponent<Camera>();
		TelverioTools.NavigationSettings s = lCamera.AddComponent<NavigationManager>().Settings;
		s.Type = pType;
		s.Clamp = true;
		// Velocity is off, so a drag leaves the camera where the pointer was released;
		// VelocityCarriesTheCameraAfterRelease turns it back on.
		s.UseVelocity = false;
		s.InitialPosition = Mark("Start", 0, 0, -10);
		// The one Target at the origin is shared by the traveling, orbital and animated modes,
		// which is why LooksAtOrigin can check all of them.
		GameObject lTarget = Mark("Target", 0, 0, 0), lWide = Mark("Wide", 0, 0, 0, 10), lNarrow = Mark("Narrow", 0, 0, 0, 5);
		// Left and Right at x = -2 and x = 2 bound both horizontal modes, so a 600 pixel drag in
		// HORIZONTAL stops at x = 2.
		s.HorizontalParameters.Left = s.HorizontalTravelingParameters.Left = Mark("Left", -2, 0, -10);
		s.HorizontalParameters.Right = s.HorizontalTravelingParameters.Right = Mark("Right", 2, 0, -10);
		s.HorizontalParameters.Factor = s.HorizontalTravelingParameters.Factor = 1;
		s.VerticalParameters.Bottom = Mark("Bottom", 0, -2, -10);
		s.VerticalParameters.Up = Mark("Up", 0, 2, -10);
		s.HorizontalTravelingParameters.Target = s.OrbitalParameters.Target = s.AnimatedParameters.Target = lTarget;
		s.PanoramiqueParameters.PhiMin = s.PanoramiqueParameters.ThetaMin = s.OrbitalParameters.PhiMin = s.OrbitalParameters.ThetaMin = lWide;
		s.PanoramiqueParameters.PhiMax = s.PanoramiqueParameters.ThetaMax = s.OrbitalParameters.PhiMax = s.OrbitalParameters.ThetaMax = lNarrow;
		s.HorizontalParameters.BorderMin = Mark("BorderMin", -4, 0, -10);
		s.HorizontalParameters.BorderMax = Mark("BorderMax", 4, 0, -10);
		s.HorizontalParameters.Surrogate = Scenes.Make("Surrogate", lCamera, Vector3.zero);
		// The animated switch zone starts at x = 3 and faces right;
		// AnimatedSlidesOutsideItsZoneAndOrbitsInside sets its Side to choose between sliding and
		// orbiting.
		s.AnimatedParameters.Switch.Origin = Mark("Switch", 3, 0, -10).transform;
		s.AnimatedParameters.Switch.Orientation = TelverioTools.Zone.ZoneOrientation.RIGHT;
		// The trajectory bends from x = -4 through a control point at depth -14 to x = 4;
		// CurrentTime 0.5 starts the camera mid-path, and the PATH case expects a 600 pixel drag
		// to reach the end at x = 4.
		s.PathParameters.Trajectory = Path("Trajectory", new Vector3(-4, 0, -10), new Vector3(0, 0, -14), new Vector3(4, 0, -10));
		s.PathParameters.LookAt = Path("LookAt", Vector3.zero);
		s.PathParameters.CurrentTime = 0.5f;
		s.PathParameters.End = 1;
		s.PathParameters.Factor = 0.002f;
		// The 0.1 s transition fits inside Rig's 0.2 s wait, so the opening has finished before
		// any drag.
		lCamera.AddComponent<CameraScenario2>().TransitionDuration = 0.1f;
	}

	/// <summary>
	/// The application started, the scene loaded, its camera manager opened
	/// </summary>
	private static NavigationManager Rig(Nav pType, string pPlatform = null)
	{
		// A null first argument keeps the default language; passing "IPhonePlayer" as pPlatform is
		// how TouchDragsOnTheIPhone gets touch input.
		App.Start(null, pPlatform);
		// The builder is registered before LoadLevel so that loading "Navigation" runs Build; two
		// frames then pass before the camera manager is looked up and opened.
		Host.RegisterScene("Navigation", () => Build(pType));
		Application.LoadLevel("Navigation");
		Host.Frames(2);
		((CameraManager)Object.FindObjectOfType(typeof(CameraManager))).OpenManager(CameraManager.Transition.Open);
		Host.Wait(0.2f);
		return (NavigationManager)Object.FindObjectOfType(typeof(NavigationManager));
	}

	private static void Near(float pExpected, float pActual) => Assert.InRange(pActual, pExpected - 0.01f, pExpected + 0.01f);

	/// <summary>
	/// Steps from the camera along its forward direction by its distance to the origin; the end
	/// point lands within 0.01 of the origin only when the camera faces it. For example, from
	/// (0,0,-10) facing +z, 10 units forward reach (0,0,0).
	/// </summary>
	private static void LooksAtOrigin(Transform pCamera) => Assert.InRange((pCamera.position + pCamera.forward * pCamera.position.magnitude).magnitude, 0, 0.01f);

	[Fact]
	public void DragMovesTheCatalogCameraWithinItsTravel()
	{
		CatalogTests.Open();
		Transform lCamera = Camera.main.transform;
		Program.Input.Drag(300, 480, 900, 480);
		Near(4, lCamera.position.x);
		Near(-10, lCamera.position.z);
		LooksAtOrigin(lCamera);
	}

	/// <summary>
	/// Columns: mode, inverted axes, drag dx and dy in pixels, expected x, y, z, then yaw in
	/// degrees.
	/// </summary>
	[Theory]
	[InlineData(Nav.HORIZONTAL, false, 600, 0, 2, 0, -10, 0)]
	[InlineData(Nav.HORIZONTAL, true, 600, 0, -2, 0, -10, 0)]
	[InlineData(Nav.VERTICAL, false, 0, 600, 0, 2, -10, 0)]
	[InlineData(Nav.PANORAMIQUE, false, 600, 0, 0, 0, -10, 10)]
	[InlineData(Nav.ORBITAL, false, -600, 0, 0.87f, 0, -9.96f, -5)]
	[InlineData(Nav.PATH, false, 600, 0, 4, 0, -10, -21.8f)]
	public void EachModeMovesByDragWithinItsLimits(Nav pType, bool pInverse, float pDx, float pDy, float pX, float pY, float pZ, float pYaw)
	{
		NavigationManager lNavigation = Rig(pType);
		// With inversion, the same 600 pixel rightward drag in HORIZONTAL ends at x = -2 instead
		// of x = 2.
		lNavigation.Settings.InverseX = lNavigation.Settings.InverseY = pInverse;
		Program.Input.Drag(200, 400, 200 + pDx, 400 + pDy);
		Vector3 lPosition = lNavigation.transform.position;
		Near(pX, lPosition.x);
		Near(pY, lPosition.y);
		Near(pZ, lPosition.z);
		// Folds the yaw into the range -180 to 180; for example 338.2 gives (518.2 % 360) - 180 =
		// -21.8, the PATH row's value.
		Near(pYaw, (lNavigation.transform.rotation.eulerAngles.y + 180) % 360 - 180);
	}

	[Theory]
	[InlineData(Nav.HORIZONTAL, -1)]
	[InlineData(Nav.HORIZONTAL_TRAVELING, 1)]
	public void ClampHoldsWhenTheStartLooksBack(Nav pType, float pX)
	{
		NavigationManager lNavigation = Rig(pType);
		// Turns the start round by 180 degrees and swaps Left and Right; InitializeNavigation is
		// called again so the manager picks up the changed settings before the 50 pixel drag.
		lNavigation.Settings.InitialPosition.transform.rotation = Quaternion.Euler(0, 180, 0);
		lNavigation.Settings.HorizontalParameters.Left.transform.position = new Vector3(2, 0, -10);
		lNavigation.Settings.HorizontalParameters.Right.transform.position = new Vector3(-2, 0, -10);
		lNavigation.InitializeNavigation();
		Program.Input.Drag(200, 400, 250, 400);
		Near(pX, lNavigation.transform.position.x);
	}

	[Theory]
	[InlineData(true, 1.23f)]
	[InlineData(false, 1)]
	public void VelocityCarriesTheCameraAfterRelease(bool pVelocity, float pX)
	{
		NavigationManager lNavigation = Rig(Nav.HORIZONTAL);
		lNavigation.Settings.UseVelocity = pVelocity;
		Program.Input.Drag(200, 400, 250, 400);
		// A 50 pixel drag moves the camera to x = 1; one second later it has carried on to about
		// 1.23 with velocity and stays at 1 without.
		Host.Wait(1);
		Near(pX, lNavigation.transform.position.x);
	}

	[Fact]
	public void UnclampedCameraComesBackToItsStart()
	{
		NavigationManager lNavigation = Rig(Nav.HORIZONTAL);
		lNavigation.Settings.Clamp = false;
		// With Clamp off, half a second after a 150 pixel drag the camera is between 2.1 and 2.9,
		// and three seconds later it is exactly back at the start.
		lNavigation.Settings.Delta = 3;
		Program.Input.Drag(200, 400, 350, 400);
		Host.Wait(0.5f);
		Assert.InRange(lNavigation.transform.position.x, 2.1f, 2.9f);
		Host.Wait(3);
		Assert.Equal(new Vector3(0, 0, -10), lNavigation.transform.position);
	}

	[Theory]
	[InlineData(TelverioTools.Zone.ZoneSide.POSITIVE, false)]
	[InlineData(TelverioTools.Zone.ZoneSide.NEGATIVE, true)]
	public void AnimatedSlidesOutsideItsZoneAndOrbitsInside(TelverioTools.Zone.ZoneSide pSide, bool pOrbits)
	{
		NavigationManager lNavigation = Rig(Nav.ANIMATED);
		// With POSITIVE the camera slides, so its distance from the origin is not 10; with
		// NEGATIVE it orbits at radius 10. In both cases it ends between x = -4 and x = -0.5 and
		// faces the origin.
		lNavigation.Settings.AnimatedParameters.Switch.Side = pSide;
		Program.Input.Drag(200, 400, 800, 400);
		Transform lCamera = lNavigation.transform;
		Assert.InRange(lCamera.position.x, -4, -0.5f);
		Assert.Equal(pOrbits, System.Math.Abs(lCamera.position.magnitude - 10) < 0.01f);
		LooksAtOrigin(lCamera);
	}

	[Fact]
	public void AnimatedVelocityKeepsItsDirection()
	{
		NavigationManager lNavigation = Rig(Nav.ANIMATED);
		lNavigation.Settings.UseVelocity = true;
		lNavigation.Settings.AnimatedParameters.Switch.Side = TelverioTools.Zone.ZoneSide.POSITIVE;
		Program.Input.Drag(200, 400, 300, 400);
		// Samples x over five frames after a 100 pixel drag; each sample must be below the one
		// before it, and the message lists all five when the check fails.
		float[] lXs = Enumerable.Range(0, 5).Select(i => { Host.Frame(); return lNavigation.transform.position.x; }).ToArray();
		Assert.True(lXs.Zip(lXs.Skip(1), (a, b) => b < a).All(b => b), string.Join(" ", lXs));
	}

	[Fact]
	public void TouchDragsOnTheIPhone()
	{
		// Touch input is expected to give the same 50 pixels to 1 unit as the mouse.
		NavigationManager lNavigation = Rig(Nav.HORIZONTAL, "IPhonePlayer");
		Program.Input.Drag(200, 400, 250, 400);
		Near(1, lNavigation.transform.position.x);
	}
}
