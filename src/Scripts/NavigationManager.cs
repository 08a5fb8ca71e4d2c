/*
 * Moves this object's Transform from touch or mouse drags according to the navigation mode in
 * Settings. Start clears the internal state and calls InitializeNavigation, which places the
 * camera at its initial pose (or on the path) and then derives per-mode limits in
 * InitializeNavigationInPlace, measured relative to Settings.InitialPosition. UpdateCamera calls
 * each per-mode update in turn, but each one acts only for its own Settings.Type, so at most one
 * moves the camera per call. Every update reads its input from GetCameraPanValue. When no drag is
 * in progress, that method decays the last movement stored in mNavigationPos, which gives the
 * camera inertia.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Transform ))]
public class NavigationManager : MonoBehaviour
{

	/// <summary>
	/// Holds the mode and every per-mode parameter set; all bounds, factors and marker transforms
	/// are read from here.
	/// </summary>
	public TelverioTools.NavigationSettings Settings;

	public bool AudioFiltred = false;

	void Start ()
	{
		// mCamera is this object's own Transform, so mCamera and this.transform (used in PATH
		// mode) move the same object.
		mCamera = GetComponent<Transform>();
		mNavigationDir = Vector3.zero;
		mNavigationPos = 0.0f;
		mNavigationDist = 0.0f;
		mNavigationMin = 0.0f;
		mNavigationMax = 0.0f;
		oldMousePosition.x = -10000.0f;
		InitializeNavigation();
	}	

	//-------------------------- API --------------------------//

	public void InitializeNavigation ()
	{
		// NONE leaves the camera exactly where it already is.
		if(Settings.Type == TelverioTools.NavigationSettings.NavigationType.NONE)
			return;

		if(Settings.Type == TelverioTools.NavigationSettings.NavigationType.PATH)
		{
			// Clamping before sampling keeps a time set outside [Start, End] from being evaluated
			// off the path.
			Settings.PathParameters.CurrentTime = Mathf.Clamp(Settings.PathParameters.CurrentTime,Settings.PathParameters.Start,Settings.PathParameters.End);
			this.transform.position = Settings.PathParameters.Trajectory.ComputePoint(Settings.PathParameters.CurrentTime);
			this.transform.LookAt(Settings.PathParameters.LookAt.ComputePoint(Settings.PathParameters.CurrentTime));
		}
		else
		{
			// The limits computed next are in InitialPosition's local space, so the camera starts
			// at local offset zero within them.
			mCamera.position = Settings.InitialPosition.transform.position;
			mCamera.rotation = Settings.InitialPosition.transform.rotation;
		}
		
		InitializeNavigationInPlace();
	}
	
	/// <summary>
	/// Recomputes the limits from the marker objects without moving the camera;
	/// InitializeNavigation calls it after placing the camera.
	/// </summary>
	public void InitializeNavigationInPlace ()
	{
		
		switch(Settings.Type)
		{
		case TelverioTools.NavigationSettings.NavigationType.HORIZONTAL :

			mNavigationDir = Vector3.right;			
			// Bounds are the markers' local x relative to InitialPosition: a Left marker 3 units
			// left and a Right marker 5 units right give min -3 and max 5.
			mNavigationMin = Settings.InitialPosition.transform.InverseTransformPoint(Settings.HorizontalParameters.Left.transform.position).x;
			mNavigationMax = Settings.InitialPosition.transform.InverseTransformPoint(Settings.HorizontalParameters.Right.transform.position).x;
			
			mMinAzimuth = 0.0f;
			mMaxAzimuth = 0.0f;
			
			break;
			
		case TelverioTools.NavigationSettings.NavigationType.VERTICAL :

			mNavigationDir = Vector3.up;
			mNavigationMin = Settings.InitialPosition.transform.InverseTransformPoint(Settings.VerticalParameters.Bottom.transform.position).y;
			mNavigationMax = Settings.InitialPosition.transform.InverseTransformPoint(Settings.VerticalParameters.Up.transform.position).y;
			
			break;

		case TelverioTools.NavigationSettings.NavigationType.HORIZONTAL_TRAVELING :
			
			mNavigationDir = Vector3.right;			
			mNavigationMin = Settings.InitialPosition.transform.InverseTransformPoint(Settings.HorizontalTravelingParameters.Left.transform.position).x;
			mNavigationMax = Settings.InitialPosition.transform.InverseTransformPoint(Settings.HorizontalTravelingParameters.Right.transform.position).x;

			break;
			
		case TelverioTools.NavigationSettings.NavigationType.PANORAMIQUE :
			
			// Angular modes reuse mNavigationDir as Euler angles (x pitch, y yaw).
			// Quaternion.Angle is unsigned, so min is start pitch plus the angle to PhiMin, and
			// max is start pitch minus the angle to PhiMax. For example, a start pitch of 10 with
			// markers 20 and 30 degrees away gives min 30 and max -20.
			mNavigationDir = Settings.InitialPosition.transform.rotation.eulerAngles;
			mNavigationMin = Quaternion.Angle(Settings.PanoramiqueParameters.PhiMin.transform.rotation,Settings.InitialPosition.transform.rotation);
			mNavigationMax = -Quaternion.Angle(Settings.PanoramiqueParameters.PhiMax.transform.rotation,Settings.InitialPosition.transform.rotation);
			mNavigationMin += mNavigationDir.x;
			mNavigationMax += mNavigationDir.x;
			
			mMinAzimuth = Quaternion.Angle(Settings.PanoramiqueParameters.ThetaMin.transform.rotation,Settings.InitialPosition.transform.rotation);
			mMaxAzimuth = -Quaternion.Angle(Settings.PanoramiqueParameters.ThetaMax.transform.rotation,Settings.InitialPosition.transform.rotation);
			mMinAzimuth += mNavigationDir.y;
			mMaxAzimuth += mNavigationDir.y;
      
			break;

		// Same construction as PANORAMIQUE, but here Theta markers bound pitch and Phi markers
		// bound yaw.
		case TelverioTools.NavigationSettings.NavigationType.ORBITAL :
			
			mNavigationDir = Settings.InitialPosition.transform.rotation.eulerAngles;
			mNavigationMin = Quaternion.Angle(Settings.OrbitalParameters.ThetaMin.transform.rotation,Settings.InitialPosition.transform.rotation);
			mNavigationMax = -Quaternion.Angle(Settings.OrbitalParameters.ThetaMax.transform.rotation,Settings.InitialPosition.transform.rotation);
			mNavigationMin += mNavigationDir.x;
			mNavigationMax += mNavigationDir.x;
			
			mMinAzimuth = Quaternion.Angle(Settings.OrbitalParameters.PhiMin.transform.rotation,Settings.InitialPosition.transform.rotation);
			mMaxAzimuth = -Quaternion.Angle(Settings.OrbitalParameters.PhiMax.transform.rotation,Settings.InitialPosition.transform.rotation);
			mMinAzimuth += mNavigationDir.y;
			mMaxAzimuth += mNavigationDir.y;

			break;
			
		// Orbit limits come from OrbitalParameters as in ORBITAL; the slide limits come from
		// HorizontalParameters' BorderMin/BorderMax, along local left.
		case TelverioTools.NavigationSettings.NavigationType.ANIMATED :
			
			mNavigationDir = Settings.InitialPosition.transform.rotation.eulerAngles;
			mNavigationMin = Quaternion.Angle(Settings.OrbitalParameters.ThetaMin.transform.rotation,Settings.InitialPosition.transform.rotation);
			mNavigationMax = -Quaternion.Angle(Settings.OrbitalParameters.ThetaMax.transform.rotation,Settings.InitialPosition.transform.rotation);
			mNavigationMin += mNavigationDir.x;
			mNavigationMax += mNavigationDir.x;
			
			mMinAzimuth = Quaternion.Angle(Settings.OrbitalParameters.PhiMin.transform.rotation,Settings.InitialPosition.transform.rotation);
			mMaxAzimuth = -Quaternion.Angle(Settings.OrbitalParameters.PhiMax.transform.rotation,Settings.InitialPosition.transform.rotation);
			mMinAzimuth += mNavigationDir.y;
			mMaxAzimuth += mNavigationDir.y;
			
			mAnimatedDir = Vector3.left;			
			mAnimatedMin = Settings.InitialPosition.transform.InverseTransformPoint(Settings.HorizontalParameters.BorderMin.transform.position).x;
			mAnimatedMax = Settings.InitialPosition.transform.InverseTransformPoint(Settings.HorizontalParameters.BorderMax.transform.position).x;
			
			// Starts in the changed state so that the first isInZone call receives true.
			mChangeState = true;
			Settings.AnimatedParameters.Switch.initZone();
			
			break;
			
		// PATH needs no limits; its placement was done in InitializeNavigation.
		case TelverioTools.NavigationSettings.NavigationType.PATH :
			
			break;
			
		default :
			
			break;
			
		}
		
	}
	
	/// <summary>
	/// GetCameraPanValue advances oldMousePosition, so a second call in the same frame would read a
	/// zero mouse delta. The type gating in each update ensures that only one of them reads input.
	/// </summary>
	public void UpdateCamera ()
	{
		UpdateCameraPosition();
		UpdateTravelingX();
		UpdateCameraTarget();
		UpdateCameraPositionTarget();
		UpdateAnimated();
		UpdatePath();
	}
	
	/// <summary>
	/// Linear sliding for HORIZONTAL (local x) and VERTICAL (local y).
	/// </summary>
	public void UpdateCameraPosition ()
	{
		if(Settings.Type != TelverioTools.NavigationSettings.NavigationType.HORIZONTAL && Settings.Type != TelverioTools.NavigationSettings.NavigationType.VERTICAL)
			return;
		
		Vector2 lTranslation = GetCameraPanValue();
		float lPos = Settings.GetCameraRelativePosition(mCamera);
		
		if(Settings.Type == TelverioTools.NavigationSettings.NavigationType.HORIZONTAL)
		{
			mNavigationPos = lTranslation.x;
			mNavigationPos *= Settings.HorizontalParameters.Factor;
			print(mNavigationPos);
		}
		else
		{
			mNavigationPos = lTranslation.y;
			mNavigationPos *= Settings.HorizontalParameters.Factor;
			
		}
		// A non-zero value, from a drag or from inertia, moves the camera; a zero value lets the
		// return-to-rest logic below run.
		if(mNavigationPos != 0.0f)
		{
			// Movement is allowed while the position is within the limits widened by Delta.
			// Outside them mNavigationPos is zeroed, which also stops inertia, since the next
			// GetCameraPanValue seeds from it.
			if(lPos <= mNavigationMax+Settings.Delta && lPos >= mNavigationMin-Settings.Delta)
			{

				// Translate defaults to local space, so the camera moves along its own right or up
				// axis.
				mCamera.Translate(mNavigationDir * mNavigationPos * TelverioLauncher.Instance.Sensitivity);

				if(Settings.Clamp)
				{

					// Maps both axis limits to world space and sorts them per component, because
					// TransformPoint can reverse their order. lBound keeps the unsorted max for
					// the min pass. For example, world points (5,0,0) and (-3,0,0) become min
					// (-3,0,0) and max (5,0,0).
					Vector3 lMax = mNavigationDir*mNavigationMax;
					Vector3 lMin = mNavigationDir*mNavigationMin;
					lMax = Settings.InitialPosition.transform.TransformPoint(lMax);
					lMin = Settings.InitialPosition.transform.TransformPoint(lMin);
					Vector3 lBound = lMax;

					lMax.x = Mathf.Max(lMin.x,lMax.x);
					lMax.y = Mathf.Max(lMin.y,lMax.y);
					lMax.z = Mathf.Max(lMin.z,lMax.z);
					lMin.x = Mathf.Min(lMin.x,lBound.x);
					lMin.y = Mathf.Min(lMin.y,lBound.y);
					lMin.z = Mathf.Min(lMin.z,lBound.z);

					mCamera.position = TelverioTools.ClampVector3(mCamera.position,lMin,lMax);

				}
			}
			else
				mNavigationPos = 0.0f;
		}
		else if(!Settings.Clamp && Input.touchCount == 0 && !Input.GetMouseButton(0))
		{
			// Within ±Threshold the camera snaps to the initial pose. Otherwise it steps one
			// Sensitivity unit per frame back toward the limits, or toward zero inside ±Delta. For
			// example, with Threshold 0.1 and Delta 1, a position of 0.5 steps back each frame
			// until it falls within 0.1, then snaps.
			if(-Settings.Threshold < lPos && lPos < Settings.Threshold)
			{
				mCamera.position =  Settings.InitialPosition.transform.position;
				mCamera.rotation = Settings.InitialPosition.transform.rotation;
			}
			else if(lPos > mNavigationMax)
				mCamera.Translate(-mNavigationDir * TelverioLauncher.Instance.Sensitivity);
			else if(lPos < mNavigationMin)
				mCamera.Translate(mNavigationDir * TelverioLauncher.Instance.Sensitivity);
			else if(0.0f < lPos && lPos < Settings.Delta)
				mCamera.Translate(-mNavigationDir * TelverioLauncher.Instance.Sensitivity);
			else if(lPos < 0.0f && lPos > -Settings.Delta)
				mCamera.Translate(mNavigationDir * TelverioLauncher.Instance.Sensitivity);
		}
		
	}
	
	/// <summary>
	/// Same slide and return logic as HORIZONTAL, with its own Factor and limits. The camera is
	/// re-aimed at Target every frame, so the local x axis used by Translate follows the current
	/// orientation.
	/// </summary>
	public void UpdateTravelingX()
	{

		if(Settings.Type != TelverioTools.NavigationSettings.NavigationType.HORIZONTAL_TRAVELING)
			return;
		
		Vector2 lTranslation = GetCameraPanValue();
		float lPos = Settings.GetCameraRelativePosition(mCamera);
		mNavigationPos = lTranslation.x;
		mNavigationPos *= Settings.HorizontalTravelingParameters.Factor;

		if(mNavigationPos != 0.0f)
		{
			if(lPos <= mNavigationMax+Settings.Delta && lPos >= mNavigationMin-Settings.Delta)
			{

				mCamera.Translate(mNavigationDir * mNavigationPos * TelverioLauncher.Instance.Sensitivity);

				if(Settings.Clamp)
				{

					Vector3 lMax = mNavigationDir*mNavigationMax;
					Vector3 lMin = mNavigationDir*mNavigationMin;
					lMax = Settings.InitialPosition.transform.TransformPoint(lMax);
					lMin = Settings.InitialPosition.transform.TransformPoint(lMin);
					Vector3 lBound = lMax;

					lMax.x = Mathf.Max(lMin.x,lMax.x);
					lMax.y = Mathf.Max(lMin.y,lMax.y);
					lMax.z = Mathf.Max(lMin.z,lMax.z);
					lMin.x = Mathf.Min(lMin.x,lBound.x);
					lMin.y = Mathf.Min(lMin.y,lBound.y);
					lMin.z = Mathf.Min(lMin.z,lBound.z);

					mCamera.position = TelverioTools.ClampVector3(mCamera.position,lMin,lMax);

				}
			}
			else
				mNavigationPos = 0.0f;
		}
		else if(!Settings.Clamp && Input.touchCount == 0 && !Input.GetMouseButton(0))
		{
			if(-Settings.Threshold < lPos && lPos < Settings.Threshold)
			{
				mCamera.position =  Settings.InitialPosition.transform.position;
				mCamera.rotation = Settings.InitialPosition.transform.rotation;
			}
			else if(lPos > mNavigationMax)
				mCamera.Translate(-mNavigationDir * TelverioLauncher.Instance.Sensitivity);
			else if(lPos < mNavigationMin)
				mCamera.Translate(mNavigationDir * TelverioLauncher.Instance.Sensitivity);
			else if(0.0f < lPos && lPos < Settings.Delta)
				mCamera.Translate(-mNavigationDir * TelverioLauncher.Instance.Sensitivity);
			else if(lPos < 0.0f && lPos > -Settings.Delta)
				mCamera.Translate(mNavigationDir * TelverioLauncher.Instance.Sensitivity);
		}
		mCamera.LookAt( Settings.HorizontalTravelingParameters.Target.transform );
	}
	
	/// <summary>
	/// Rotates in place. Vertical drag is subtracted from pitch and horizontal drag is added to
	/// yaw; roll is always rebuilt as zero.
	/// </summary>
	public void UpdateCameraTarget ()
	{
		if(Settings.Type == TelverioTools.NavigationSettings.NavigationType.PANORAMIQUE)
		{
			Vector2 lTranslation = GetCameraPanValue();
			
			mNavigationDir.x -= lTranslation.y * TelverioLauncher.Instance.Sensitivity;
			mNavigationDir.y += lTranslation.x * TelverioLauncher.Instance.Sensitivity;
			// The limits are passed max first, matching how InitializeNavigationInPlace built
			// them, with max numerically below min.
			mNavigationDir.x = TelverioTools.ClampAngle(mNavigationDir.x,mNavigationMax,mNavigationMin);
			mNavigationDir.y = TelverioTools.ClampAngle(mNavigationDir.y,mMaxAzimuth,mMinAzimuth);
			
			Quaternion lRotation = Quaternion.Euler(mNavigationDir.x,mNavigationDir.y,0.0f);
			mCamera.rotation = lRotation;
		}
		
	}
	
	/// <summary>
	/// The radius is re-measured from the current position each frame, so orbiting keeps the
	/// distance. For example, distance 10 and an identity rotation put the camera at target +
	/// (0,0,-10), facing +z toward the target.
	/// </summary>
	public void UpdateCameraPositionTarget ()
	{
		if(Settings.Type == TelverioTools.NavigationSettings.NavigationType.ORBITAL)
		{
			Vector2 lTranslation = GetCameraPanValue();
			
			mNavigationDir.x -= lTranslation.y * TelverioLauncher.Instance.Sensitivity;
			mNavigationDir.y += lTranslation.x * TelverioLauncher.Instance.Sensitivity;
			mNavigationDir.x = TelverioTools.ClampAngle(mNavigationDir.x,mNavigationMax,mNavigationMin);
			mNavigationDir.y = TelverioTools.ClampAngle(mNavigationDir.y,mMaxAzimuth,mMinAzimuth);
			
			mNavigationDist = Vector3.Distance(Settings.OrbitalParameters.Target.transform.position,mCamera.position);
			Quaternion lRotation = Quaternion.Euler(mNavigationDir.x,mNavigationDir.y,0.0f);
			Vector3 lPosition = lRotation * new Vector3(0.0f,0.0f,-mNavigationDist) + Settings.OrbitalParameters.Target.transform.position;
			
			mCamera.position = lPosition;
			mCamera.rotation = lRotation;
		}
	
	}
	
	/// <summary>
	/// Switch.isInZone chooses the behaviour: outside the zone, horizontal drag slides the camera;
	/// inside it, the camera orbits OrbitalParameters.Target.
	/// </summary>
	public void UpdateAnimated ()
	{
		if(Settings.Type == TelverioTools.NavigationSettings.NavigationType.ANIMATED)
		{
			
			Vector2 lTranslation = GetCameraPanValue();
			
			if(!Settings.AnimatedParameters.Switch.isInZone(mCamera,mChangeState))
			{
				mNavigationPos = lTranslation.x * Settings.HorizontalParameters.Factor;
				
				if(mNavigationPos != 0.0f)
				{
					// Surrogate is moved first as a probe, and its position is checked against the
					// slide limits before the camera makes the same move.
					Settings.HorizontalParameters.Surrogate.transform.Translate(mAnimatedDir * mNavigationPos * TelverioLauncher.Instance.Sensitivity);
					Vector3 lPos = Settings.InitialPosition.transform.InverseTransformPoint(Settings.HorizontalParameters.Surrogate.transform.position);
					
					if(lPos.x <= mAnimatedMax+Settings.Delta && lPos.x >= mAnimatedMin-Settings.Delta)
						mCamera.Translate(mAnimatedDir * mNavigationPos * TelverioLauncher.Instance.Sensitivity);
					else
						mNavigationPos = 0.0f;
					
					// Resetting the probe to its parent's origin makes each frame's test start
					// from the same point.
					Settings.HorizontalParameters.Surrogate.transform.localPosition = Vector3.zero;
				}
				
				// mChangeState is false after sliding and true while orbiting; it is passed back
				// to isInZone on the next frame.
				mChangeState = false;
			}
			else
			{
				mChangeState = true;
				mNavigationDir.x -= lTranslation.y * TelverioLauncher.Instance.Sensitivity;
				mNavigationDir.y += lTranslation.x * TelverioLauncher.Instance.Sensitivity;
				mNavigationDir.x = TelverioTools.ClampAngle(mNavigationDir.x,mNavigationMax,mNavigationMin);
				mNavigationDir.y = TelverioTools.ClampAngle(mNavigationDir.y,mMaxAzimuth,mMinAzimuth);
				
				mNavigationDist = Vector3.Distance(Settings.OrbitalParameters.Target.transform.position,mCamera.position);
				Quaternion lRotation = Quaternion.Euler(mNavigationDir.x,mNavigationDir.y,0.0f);
				Vector3 lPosition = lRotation * new Vector3(0.0f,0.0f,-mNavigationDist) + Settings.OrbitalParameters.Target.transform.position;
				
				mCamera.position = lPosition;
				mCamera.rotation = lRotation;
			}
		}

	}
	
	/// <summary>
	/// Horizontal drag advances the path time by Factor. The position and the look-at point are
	/// then both sampled at the same clamped time.
	/// </summary>
	public void UpdatePath ()
	{
		
		if(Settings.Type != TelverioTools.NavigationSettings.NavigationType.PATH)
			return;
		
		Vector2 lTranslation = GetCameraPanValue();
		Settings.PathParameters.CurrentTime += lTranslation.x*Settings.PathParameters.Factor;
		Settings.PathParameters.CurrentTime = Mathf.Clamp(Settings.PathParameters.CurrentTime,Settings.PathParameters.Start,Settings.PathParameters.End);
		transform.position = Settings.PathParameters.Trajectory.ComputePoint(Settings.PathParameters.CurrentTime);
		this.transform.LookAt(Settings.PathParameters.LookAt.ComputePoint(Settings.PathParameters.CurrentTime));

	
	}
	
	/// <summary>
	/// UpdateCamera does not call this, so aiming at AnimatedParameters.Target happens only when it
	/// is invoked separately.
	/// </summary>
	public void UpdateCameraAnimated ()
	{
		if(Settings.Type == TelverioTools.NavigationSettings.NavigationType.ANIMATED)
		{
			mCamera.LookAt( Settings.AnimatedParameters.Target.transform );
		}
	}
	
	public float GetCameraRelativePosition ()
	{
		return Settings.GetCameraRelativePosition(mCamera);
	}
	
	/// <summary>
	/// Resets only the stored angles, not the camera; the next panoramic or orbital update applies
	/// them.
	/// </summary>
	public void ResetCameraTarget ()
	{
		mNavigationDir = Settings.InitialPosition.transform.rotation.eulerAngles;
	}
	
	//-------------------------- INTERN API --------------------------//

	protected Transform mCamera;
	/// <summary>
	/// An axis in the linear modes, and Euler angles (pitch, yaw) in the angular modes.
	/// </summary>
	protected Vector3 mNavigationDir;
	/// <summary>
	/// The last scaled movement, which seeds the next inertia step. Only the linear, traveling and
	/// animated-slide code writes it; otherwise it stays at its last value, zero from Start.
	/// </summary>
	protected float mNavigationPos;
	protected float mNavigationDist;
	
	/// <summary>
	/// Slide bounds in the linear modes, and pitch bounds in the angular modes.
	/// </summary>
	protected float mNavigationMin;
	protected float mNavigationMax;
	
	protected float mMinAzimuth;
	protected float mMaxAzimuth;

	protected Vector3 mAnimatedDir;
	protected float mAnimatedMin;
	protected float mAnimatedMax;
	
	protected bool mChangeState;
	
	/// <summary>
	/// The mouse position from the previous frame, used to turn absolute positions into per-frame
	/// deltas.
	/// </summary>
	protected Vector3 oldMousePosition;
	
	protected Vector2 GetCameraPanValue ()
	{
		// Both components are seeded with the one stored scalar. This seed is returned unchanged
		// on a mouse-press frame, and ComputeVelocity decays it when nothing is dragging.
		Vector2 lTranslation = new Vector2(mNavigationPos,mNavigationPos);

		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			if( Input.touchCount > 0 )
			{
				// Only a moving first touch yields a drag delta; any other phase falls back to
				// inertia.
				if( Input.GetTouch( 0 ).phase == TouchPhase.Moved )
				{
					lTranslation = Input.GetTouch( 0 ).deltaPosition;
					if( Settings.InverseX )
						lTranslation.x *= -1;
					if( Settings.InverseY )
						lTranslation.y *= -1;
				}
				else
				{
					lTranslation = ComputeVelocity( lTranslation );
				}
			}
			else
				lTranslation = ComputeVelocity( lTranslation );
		}
		else
		{
			if( Input.GetMouseButtonDown( 0 ) )
			{
				oldMousePosition = Input.mousePosition;
				TelverioLauncher.Instance.resetTimer();
			}
			else if( Input.GetMouseButton( 0 ) )
			{
				TelverioLauncher.Instance.resetTimer();
				Vector3 lDelta = Input.mousePosition-oldMousePosition;
				oldMousePosition = Input.mousePosition;
				lTranslation.x = lDelta.x;
				lTranslation.y = lDelta.y;
				if( Settings.InverseX )
					lTranslation.x *= -1;
				if( Settings.InverseY )
					lTranslation.y *= -1;
			}
			else
				lTranslation = ComputeVelocity( lTranslation );
		}

		return lTranslation;
	}
	
	/// <summary>
	/// Multiplies the previous movement by Velocity and cuts components below 0.1 to zero. Because
	/// callers multiply by Factor again, the decay compounds: with Factor 1 and Velocity 0.5, a
	/// value of 1 goes to 0.5, 0.25 and 0.125, then 0. When UseVelocity is off, movement stops at
	/// once.
	/// </summary>
	protected Vector2 ComputeVelocity (Vector2 pTranslation)
	{
		if( Settings.UseVelocity )
		{
			Vector2 lTranslation = pTranslation;
			lTranslation *= Settings.Velocity;
			if( Mathf.Abs( lTranslation.x ) < 0.1 )
				lTranslation.x = 0.0f;
			if( Mathf.Abs( lTranslation.y ) < 0.1 )
				lTranslation.y = 0.0f;
			return lTranslation;
		}
		else
			return Vector2.zero;
	}
}
