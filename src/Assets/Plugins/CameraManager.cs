using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the camera managers: holds the camera and the navigation of its GameObject,
/// plays their open and close transitions and hands over to the previous or next manager
/// </summary>
public abstract class CameraManager : MonoBehaviour
{
	/// <summary>
	/// Transition played when a manager opens
	/// </summary>
	public enum Transition
	{
		Open,
		Close
	}

	/// <summary>
	/// Manager opened by GotoPreviousManager
	/// </summary>
	public CameraManager PreviousManager;

	/// <summary>
	/// Manager opened by GotoNextManager
	/// </summary>
	public CameraManager NextManager;

	/// <summary>
	/// Navigation of the camera
	/// </summary>
	public NavigationManager mNavigation;

	protected Camera mCamera;
	protected bool mNavigate;

	protected void Awake()
	{
		mNavigation = GetComponent<NavigationManager>();
		mCamera = GetComponent<Camera>();
		Initialize();
	}

	protected abstract void Initialize();

	/// <summary>
	/// Serves to play a transition between scenarios
	/// </summary>
	public abstract void PlayTransition();

	/// <summary>
	/// Handles open transition
	/// </summary>
	public abstract IEnumerator OpenTransition();

	/// <summary>
	/// Handles close transition
	/// </summary>
	public abstract IEnumerator CloseTransition();

	/// <summary>
	/// Moves the camera while the navigation is on and the interface lets it
	/// </summary>
	protected void Update()
	{
		if (mNavigate && !TelverioLauncher.Instance.LockNavigation && TelverioLauncher.Instance.EnableIHM)
		{
			mNavigation.UpdateCamera();
			mNavigation.UpdateCameraAnimated();
		}
	}

	/// <summary>
	/// Turns the camera on
	/// </summary>
	public void ActivateCamera()
	{
		mCamera.enabled = true;
	}

	/// <summary>
	/// Turns the camera off
	/// </summary>
	public void DesactivateCamera()
	{
		mCamera.enabled = false;
	}

	/// <summary>
	/// Turns the navigation on from where the camera stands
	/// </summary>
	public void ActivateNavigationInPlace()
	{
		mNavigation.InitializeNavigationInPlace();
		mNavigate = true;
	}

	/// <summary>
	/// Turns the navigation off
	/// </summary>
	public void DesactivateNavigation()
	{
		mNavigate = false;
	}

	/// <summary>
	/// Turns the camera on, plays the transition, then turns the navigation on
	/// </summary>
	/// <param name="pTransition">Transition to play</param>
	public void OpenManager(Transition pTransition)
	{
		StartCoroutine(OpenManagerHandler(pTransition));
	}

	/// <summary>
	/// Leaves for NextManager through the transition
	/// </summary>
	/// <param name="pTransition">Transition to play</param>
	public void GotoNextManager(Transition pTransition)
	{
		StartCoroutine(GotoManagerHandler(NextManager, pTransition));
	}

	/// <summary>
	/// Leaves for PreviousManager through the transition
	/// </summary>
	/// <param name="pTransition">Transition to play</param>
	public void GotoPreviousManager(Transition pTransition)
	{
		StartCoroutine(GotoManagerHandler(PreviousManager, pTransition));
	}

	protected IEnumerator OpenManagerHandler(Transition pTransition)
	{
		ActivateCamera();
		yield return StartCoroutine(RunTransition(pTransition));
		ActivateNavigationInPlace();
	}

	protected IEnumerator GotoManagerHandler(CameraManager pManager, Transition pTransition)
	{
		DesactivateNavigation();
		yield return StartCoroutine(RunTransition(pTransition));
		DesactivateCamera();
		pManager.OpenManager(Transition.Open);
	}

	protected IEnumerator RunTransition(Transition pTransition)
	{
		return pTransition == Transition.Open ? OpenTransition() : CloseTransition();
	}
}
