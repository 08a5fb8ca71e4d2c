using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Class handling fusion transitions (such as glass transition for open scenario)
/// </summary>
public class CameraScenarioGlass : CameraManager
{
    /// <summary>
    /// WINDOW animates the _Fusion shader value. SCENE fades the screen and the scenario audio
    /// together.
    /// </summary>
    [Serializable]
    public enum TransitionType
    {
        WINDOW,
        SCENE
    }

    public Material Environnement; // Fusion shader
    public AudioSource Audio; // Audio scenario
    public float TransitionDuration; // How many seconds for fusion animation
    public float FadeDuration; // How many seconds to fade camera
    public Renderer ActionButton; // Action button on the menu

    // Transition type (scene or transition)
    private TransitionType mType;
    public TransitionType transitionType
    {
        get { return this.mType; }
        set { this.mType = value; }
    }

    // Animation meta datas
    protected float mAnimStart, mAnimEnd, mAnimDelta, mAnimStep;
    protected bool mAnimate;
    protected bool mAnimateVolume; // Used for volume animation
    protected GUITexture mTextureScreen; // Camera fade

    /// <summary>
    /// Initializes camera control, parameters, etc...
    /// </summary>
	protected override void Initialize()
	{
        mType = TransitionType.SCENE;
        mAnimate = false;
        mAnimateVolume = false;

        iTween.CameraFadeAdd();
        GUITexture tex = FindObjectOfType(typeof(GUITexture)) as GUITexture;
        if (tex && tex.name == "iTween Camera Fade")
        {
            tex.gameObject.layer = 28;
        }

        // _Fusion starts at 0, the value the WINDOW open transition ends on and the close
        // transition starts from.
        Environnement.SetFloat("_Fusion", 0f);
	}

    /// <summary>
    /// Handles animations
    /// </summary>
    private void FixedUpdate()
    {
        if(mAnimate)
        {
            mAnimDelta += mAnimStep;
            // The action button's alpha falls from 1 to 0 during both open and close, while
            // _Fusion goes from mAnimStart to mAnimEnd.
            ActionButton.material.color = new Color(ActionButton.material.color.r, ActionButton.material.color.g, ActionButton.material.color.b, 1f - mAnimDelta);
            Environnement.SetFloat("_Fusion", Mathf.Lerp(mAnimStart, mAnimEnd, mAnimDelta));
        }

        // Volume moves opposite to the fade overlay's alpha: opaque mutes, transparent gives full
        // volume.
        if(mAnimateVolume) {
            GUITexture tex = FindObjectOfType(typeof(GUITexture)) as GUITexture;
            if (tex && tex.name == "iTween Camera Fade")
            {
                Audio.volume = 1f - tex.guiTexture.color.a;
            }
        }
    }

    /// <summary>
    /// Serves to play a transition between scenarios
    /// </summary>
    public override void PlayTransition()
    {
    }

    /// <summary>
    /// Handles open transition
    /// </summary>
    /// <returns>IEnumerator for lock navigation in place for transition</returns>
    public override IEnumerator OpenTransition()
    {
        // Navigation is released only after the selected transition has finished.
        TelverioLauncher.Instance.LockNavigation = true;
        switch(mType) {
            case TransitionType.SCENE:
                TelverioLauncher.Instance.MenuBar.Mode = iPadMenuBarGUI.DisplayMode.NONE;
                mAnimateVolume = true;
                GUITexture tex = FindObjectOfType(typeof(GUITexture)) as GUITexture;
                if(tex && tex.name == "iTween Camera Fade") {
                    tex.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                    yield return StartCoroutine(fadeAnim(0f, FadeDuration));
                    mAnimateVolume = false;

                    Audio.volume = 1f;
                }
                TelverioLauncher.Instance.MenuBar.Mode = iPadMenuBarGUI.DisplayMode.SCENARIO;
                break;

            case TransitionType.WINDOW:
                // Open runs _Fusion from 1 to 0; close runs it from 0 to 1.
                mAnimStart = 1f;
                mAnimEnd = 0f;
                yield return StartCoroutine(changeView());
                break;
        }
        TelverioLauncher.Instance.LockNavigation = false;
    }

    /// <summary>
    /// Handles close transition
    /// </summary>
    /// <returns>IEnumerator for lock navigation in place for transition</returns>
    public override IEnumerator CloseTransition()
    {
        TelverioLauncher.Instance.LockNavigation = true;
        switch(mType) {
            case TransitionType.SCENE:
                TelverioLauncher.Instance.MenuBar.Mode = iPadMenuBarGUI.DisplayMode.NONE;
                mAnimateVolume = true;
                GUITexture tex = FindObjectOfType(typeof(GUITexture)) as GUITexture;
                if(tex && tex.name == "iTween Camera Fade") {
                    tex.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0f);
                    yield return StartCoroutine(fadeAnim(1f, FadeDuration));
                    mAnimateVolume = false;

                    Audio.volume = 0f;
                }
                break;

            case TransitionType.WINDOW:
                mAnimStart = 0f;
                mAnimEnd = 1f;
                yield return StartCoroutine(changeView());
                break;
        }
        TelverioLauncher.Instance.LockNavigation = false;
    }

    /// <summary>
    /// Animates camera for fusion transition
    /// </summary>
    /// <returns>IEnumerator for interval animation</returns>
    protected IEnumerator changeView()
    {
        // With fixedDeltaTime 0.02 and TransitionDuration 1, the step is 0.02 and the delta
        // reaches 1 in about 50 steps.
        mAnimStep = Time.fixedDeltaTime / TransitionDuration;
        mAnimDelta = 0f;
        mAnimate = true;

        yield return new WaitForSeconds(TransitionDuration);

        mAnimate = false;
    }

    /// <summary>
    /// Handles fade animation
    /// </summary>
    /// <param name="pValue">Opacity from begin to end of animation</param>
    /// <param name="pDuration">Duration of animation</param>
    /// <returns>IEnumerator for interval animation</returns>
    protected IEnumerator fadeAnim(float pValue, float pDuration)
    {
        // The fade lasts FadeDuration whatever pDuration is; pDuration only sets the wait.
        iTween.CameraFadeTo(pValue, FadeDuration);

        yield return new WaitForSeconds(pDuration);
    }
}
