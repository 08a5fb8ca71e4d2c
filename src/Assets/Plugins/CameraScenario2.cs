/*
 * Runs the open and close transitions of a scenario camera in one of two ways: SCENE fades the
 * screen through iTween's camera-fade overlay and makes the audio volume follow that fade, and
 * CLOISON slides or resizes a viewport rectangle. Initialize records the camera rect's starting
 * size or offset for the chosen Position. OpenTransition and CloseTransition lock navigation, pick
 * start and end values and start a coroutine; the coroutine only sets step and flag fields, and
 * FixedUpdate does the interpolation on each physics step. Because the coroutines and FixedUpdate
 * share these fields, a transition started before the previous one ends overwrites its values.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Class handling no fusion transitions (such as opening the door for example)
/// </summary>
public class CameraScenario2 : CameraManager
{
    /// <summary>
    /// SCENE fades the whole screen along with the sound; CLOISON animates mCamRect along the axis
    /// chosen by Position.
    /// </summary>
    [Serializable]
    public enum TransitionType
    {
        CLOISON,
        SCENE
    }

    /// <summary>
    /// Chooses which mCamRect fields FixedUpdate drives: LEFT, RIGHT, TOP and BOTTOM change the
    /// size (RIGHT and BOTTOM also move the offset), while HORIZONTAL and VERTICAL keep the
    /// TransitionSize dimensions and slide x or y.
    /// </summary>
    [Serializable]
    public enum CameraPosition
    {
        LEFT,
        RIGHT,
        TOP,
        BOTTOM,
        HORIZONTAL,
        VERTICAL
    }

    public CameraPosition Position; // Camera position at the scene opening
    public AudioSource Audio; // Audio scenario
    public Rect TransitionSize; // Camera size for horizontal or vertical transition
    /// <summary>
    /// stretchCamera divides fixedDeltaTime by this value. At zero the step becomes infinite and
    /// Lerp clamps it, so the rect jumps straight to its end value.
    /// </summary>
    public float TransitionDuration; // How many seconds to open the transition
    public float FadeDuration; // How many seconds to fade camera

    // Camera dimensions
    protected Rect mCamRect;
    /// <summary>
    /// Returns the rect that FixedUpdate rewrites on each animated physics step, so a reader gets
    /// the value of the latest step.
    /// </summary>
    public Rect CamRect
    {
        get { return this.mCamRect; }
        set { this.mCamRect = value; }
    }

    // Offscreen RenderTexture
    public RenderTexture mRenderTex;
    /// <summary>
    /// The half-resolution target that ActivateScenarioCamera renders a single frame into.
    /// </summary>
    public RenderTexture RenderTex
    {
        get { return this.mRenderTex; }
        set { this.mRenderTex = value; }
    }

    // Transition type (scene or transition)
    private TransitionType mType;
    public TransitionType transitionType
    {
        get { return this.mType; }
        set { this.mType = value; }
    }

    // Animation meta datas
    protected float mAnimStart, mAnimEnd, mAnimDelta, mAnimStep;
    protected float mRectSizeStart; // Start size of screen viewport
    protected float mRectPosStart; // Start position of screen viewport
    /// <summary>
    /// stretchCamera sets this to true for TransitionDuration seconds.
    /// </summary>
    protected bool mAnimateBackground; // Used to animate horizontal or vertical transition
    /// <summary>
    /// While this is true, FixedUpdate sets Audio.volume from the alpha of the fade overlay.
    /// </summary>
    protected bool mAnimateVolume; // Used for animate sound volume

    /// <summary>
    /// Initializes camera control, parameters, etc...
    /// </summary>
	protected override void Initialize()
	{
        // Uses half the screen size in each dimension with a 16-bit depth buffer, so a 1024x768
        // screen gives a 512x384 texture.
        mRenderTex = new RenderTexture(Screen.width / 2, Screen.height / 2, 16, RenderTextureFormat.ARGB32);
        mRenderTex.Create();
        // Normalized full-screen rect; HORIZONTAL and VERTICAL replace it with TransitionSize
        // below.
        mCamRect = new Rect(0f, 0f, 1f, 1f);

        // CameraFadeAdd creates the overlay that the name check looks for. FindObjectOfType
        // returns whichever GUITexture it finds first, so when another GUITexture comes back, the
        // layer is not changed.
        iTween.CameraFadeAdd();
        GUITexture tex = FindObjectOfType(typeof(GUITexture)) as GUITexture;
        if (tex && tex.name == "iTween Camera Fade")
        {
            tex.gameObject.layer = 28;
        }

        mAnimateVolume = false;
        
        // Stores the size and offset of camera.rect along the axis of movement. HORIZONTAL and
        // VERTICAL keep only the size, because their rect starts from TransitionSize instead.
        switch(Position) {
            case CameraPosition.LEFT:
            case CameraPosition.RIGHT:
                mRectSizeStart = camera.rect.width;
                mRectPosStart = camera.rect.x;
                break;

            case CameraPosition.TOP:
            case CameraPosition.BOTTOM:
                mRectSizeStart = camera.rect.height;
                mRectPosStart = camera.rect.y;
                break;

            case CameraPosition.HORIZONTAL:
                mRectSizeStart = camera.rect.width;
                mCamRect = TransitionSize;
                break;

            case CameraPosition.VERTICAL:
                mRectSizeStart = camera.rect.height;
                mCamRect = TransitionSize;
                break;
        }
	}

    /// <summary>
    /// Serves to play a transition between scenarios
    /// </summary>
    public override void PlayTransition()
    {
    }

    /// <summary>
    /// Handles animations
    /// </summary>
    private void FixedUpdate()
    {
        // Mathf.Lerp clamps the fraction to [0,1], so steps past the end hold the end value. For
        // example, fixedDeltaTime 0.02 and TransitionDuration 1 give a step of 0.02, which reaches
        // 1 after about 50 steps.
        if(mAnimateBackground)
        {
            mAnimDelta += mAnimStep;
            float pos = Mathf.Lerp(mAnimStart, mAnimEnd, mAnimDelta);

            switch(Position) {
                case CameraPosition.LEFT:
                    mCamRect.width = pos;
                    break;

                // Width plus x always equals 1, so the right edge stays at the screen's right
                // side: pos 0.3 gives x 0.3 and width 0.7.
                case CameraPosition.RIGHT:
                    mCamRect.width = 1f - pos;
                    mCamRect.x = pos;
                    break;

                // The height shrinks as pos grows, while y stays where Initialize or earlier steps
                // left it.
                case CameraPosition.TOP:
                    mCamRect.height = 1f - pos;
                    break;

                // Height and y move together: pos 0.4 gives height 0.4 and y -0.6.
                case CameraPosition.BOTTOM:
                    mCamRect.height = pos;
                    mCamRect.y = pos - 1f;
                    break;

                // Only x moves; width and height stay at the TransitionSize values the transition
                // copied in.
                case CameraPosition.HORIZONTAL:
                    mCamRect.x = pos;
                    break;

                case CameraPosition.VERTICAL:
                    mCamRect.y = pos;
                    break;
            }
        }        

        // Volume is the inverse of the overlay alpha: an opaque overlay (alpha 1) means silence
        // and a clear one (alpha 0) means full volume. The scene is searched again on every
        // physics step.
        if(mAnimateVolume) {
            GUITexture tex = FindObjectOfType(typeof(GUITexture)) as GUITexture;
            if (tex && tex.name == "iTween Camera Fade")
            {
                Audio.volume = 1f - tex.guiTexture.color.a;
            }
        }
    }

    /// <summary>
    /// Activates camera scenario rendering on scene at open transition
    /// </summary>
    public void ActivateScenarioCamera()
    {
        // Renders one frame into mRenderTex and then detaches it, so later frames draw to the
        // screen again.
        mCamera.targetTexture = mRenderTex;
        mCamera.Render();
        mCamera.targetTexture = null;
    }

    /// <summary>
    /// Disables camera scenario rendering on scene at end of transitions
    /// </summary>
    public void DisableScenarioCamera()
    {
        mCamera.enabled = false;
    }

    public void EnableScenarioCamera()
    {
        mCamera.enabled = true;
        ActivateNavigationInPlace();
    }

    /// <summary>
    /// Handles open transition
    /// </summary>
    /// <returns>IEnumerator for lock navigation in place for transition</returns>
    public override IEnumerator OpenTransition()
    {
        // The lock is released at the end of the method, after the chosen animation has finished.
        TelverioLauncher.Instance.LockNavigation = true;
        switch(mType) {
            case TransitionType.SCENE:
                // Hides the menu bar during the fade and switches it to SCENARIO afterwards.
                TelverioLauncher.Instance.MenuBar.Mode = iPadMenuBarGUI.DisplayMode.NONE;
                mAnimateVolume = true;
                GUITexture tex = FindObjectOfType(typeof(GUITexture)) as GUITexture;
                if(tex && tex.name == "iTween Camera Fade") {
                    // The overlay starts as opaque grey and fades to alpha 0, so FixedUpdate
                    // raises the volume from 0 towards 1.
                    tex.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                    yield return StartCoroutine(fadeAnim(0f, FadeDuration));
                    mAnimateVolume = false;

                    // Sets the final volume exactly, whatever value FixedUpdate sampled last.
                    Audio.volume = 1f;
                }
                TelverioLauncher.Instance.MenuBar.Mode = iPadMenuBarGUI.DisplayMode.SCENARIO;
                break;

            case TransitionType.CLOISON:
                // LEFT with a recorded width of 1 and a TransitionSize width of 0.2 runs pos from
                // -0.2 to 1. RIGHT runs from 1.2 to 0, so the width grows from -0.2 to 1 while x
                // falls to 0.
                switch(Position) {
                    case CameraPosition.LEFT:
                        mAnimStart = -TransitionSize.width;
                        mAnimEnd = mRectSizeStart;
                        break;

                    case CameraPosition.RIGHT:
                        mAnimStart = mRectSizeStart + TransitionSize.width;
                        mAnimEnd = 0f;
                        break;

                    case CameraPosition.TOP:
                        mAnimStart = mRectSizeStart + TransitionSize.height;
                        mAnimEnd = 0f;
                        break;

                    case CameraPosition.BOTTOM:
                        mAnimStart = -TransitionSize.height;
                        mAnimEnd = mRectSizeStart;
                        break;

                    // The fixed-size rect slides its x from the recorded width down to minus its
                    // own width. The size is copied again on every open, in case a close or other
                    // code changed it.
                    case CameraPosition.HORIZONTAL:
                        mAnimStart = mRectSizeStart;
                        mAnimEnd = -TransitionSize.width;
                        mCamRect.width = TransitionSize.width;
                        mCamRect.height = TransitionSize.height;
                        break;

                    case CameraPosition.VERTICAL:
                        mAnimStart = mRectSizeStart;
                        mAnimEnd = -TransitionSize.height;
                        mCamRect.width = TransitionSize.width;
                        mCamRect.height = TransitionSize.height;
                        break;
                }
                yield return StartCoroutine(stretchCamera());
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
        // Follows the same steps as OpenTransition but in the reverse direction, and does not
        // restore the menu bar mode.
        TelverioLauncher.Instance.LockNavigation = true;
        switch(mType) {
            case TransitionType.SCENE:
                TelverioLauncher.Instance.MenuBar.Mode = iPadMenuBarGUI.DisplayMode.NONE;
                mAnimateVolume = true;
                GUITexture tex = FindObjectOfType(typeof(GUITexture)) as GUITexture;
                if(tex && tex.name == "iTween Camera Fade") {
                    // Starts clear and fades to opaque, so the volume falls to 0.
                    tex.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0f);
                    yield return StartCoroutine(fadeAnim(1f, FadeDuration));
                    mAnimateVolume = false;

                    Audio.volume = 0f;
                }
                break;

            case TransitionType.CLOISON:
                // Each case swaps the start and end values of the matching case in OpenTransition,
                // so a close retraces the open.
                switch(Position) {
                    case CameraPosition.LEFT:
                        mAnimStart = mRectSizeStart;
                        mAnimEnd = -TransitionSize.width;
                        break;

                    case CameraPosition.RIGHT:
                        mAnimStart = 0f;
                        mAnimEnd = mRectSizeStart + TransitionSize.width;
                        break;

                    case CameraPosition.TOP:
                        mAnimStart = 0f;
                        mAnimEnd = mRectSizeStart + TransitionSize.height;
                        break;

                    case CameraPosition.BOTTOM:
                        mAnimStart = mRectSizeStart;
                        mAnimEnd = -TransitionSize.height;
                        break;

                    case CameraPosition.HORIZONTAL:
                        mAnimStart = -TransitionSize.width;
                        mAnimEnd = mRectSizeStart;
                        mCamRect.width = TransitionSize.width;
                        mCamRect.height = TransitionSize.height;
                        break;

                    case CameraPosition.VERTICAL:
                        mAnimStart = -TransitionSize.height;
                        mAnimEnd = mRectSizeStart;
                        mCamRect.width = TransitionSize.width;
                        mCamRect.height = TransitionSize.height;
                        break;
                }
                yield return StartCoroutine(stretchCamera());
                break;
        }
        TelverioLauncher.Instance.LockNavigation = false;
    }

    /// <summary>
    /// Animation for horizontal or vertical transition
    /// </summary>
    /// <returns>IEnumerator for interval animation</returns>
    protected IEnumerator stretchCamera()
    {
        // Sizes the step so that mAnimDelta reaches 1 after TransitionDuration worth of fixed
        // steps, for example 0.02 / 0.5 = 0.04, which takes 25 steps.
        mAnimStep = Time.fixedDeltaTime / TransitionDuration;
        mAnimDelta = 0f;
        mAnimateBackground = true;

        // The flag is cleared by elapsed time, not by mAnimDelta reaching 1, so the final rect is
        // whatever the last step before this point produced.
        yield return new WaitForSeconds(TransitionDuration);

        mAnimateBackground = false;
    }

    /// <summary>
    /// Handles fade animation
    /// </summary>
    /// <param name="pValue">Opacity from begin to end of animation</param>
    /// <param name="pDuration">Duration of animation</param>
    /// <returns>IEnumerator for interval animation</returns>
    protected IEnumerator fadeAnim(float pValue, float pDuration)
    {
        // The fade length comes from FadeDuration and the wait from pDuration; both callers here
        // pass FadeDuration, so the wait covers the whole fade.
        iTween.CameraFadeTo(pValue, FadeDuration);

        yield return new WaitForSeconds(pDuration);
    }
}
