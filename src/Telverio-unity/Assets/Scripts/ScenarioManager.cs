/*
 * Runs one scenario scene: it loads the scenario's textures and looping sounds from the
 * configuration and switches playback between a plain base sound and a per-solution filtered
 * variant, keeping the playback position. Start resolves the platform asset root, builds the
 * ordered solution list and starts one loading coroutine per sound. PlaySound records the name of
 * a clip that is not loaded yet, and LoadSound plays it when it arrives. A click in Update starts
 * one transition coroutine at a time, guarded by mIsActioned: a window open or close in glass
 * mode, or a move between the emitter and listener cameras otherwise. FixedUpdate slides the
 * transition rectangle and swaps the audio listeners while a move runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ScenarioManager : MonoBehaviour
{
    public CameraManager Manager;
    public CameraScenario2 ListenerManager;
    public CameraScenario2 EmetorManager;
    public CameraScenario2 CloisonManager;
    public TransitionOrthoCam TransitionCamera;
    public AudioListener Listener;
    public AudioListener Emetor;
    public Texture2D TransitionTexture;
    public Rect TransitionSize;
    public float TransitionDuration;

    public GameObject BulleAnimation;
    public Camera CameraCoverflow;
    public CoverFlow SolutionsIcons;
    public AudioSource Audio1;
    /// <summary>
    /// Index into mSolutionsList. PlaySound uses it to pick the filtered clip; CloseWindow resets
    /// it to 0.
    /// </summary>
    protected int mCurrentSolution;
    /// <summary>
    /// When true, PlaySound picks the current solution's prefixed clip; when false, it picks the
    /// plain SoundName clip.
    /// </summary>
    protected bool mAudioFiltred;
    public bool isPlane;
    public GameObject descriptionScenarioObj;
    public string SoundName;
    public Transform ActionButton;
    public Transform GotoListenerButton;
    public Transform GotoEmetterButton;
    public Vector3 positionOpenBulle;
    public Vector3 positionCloseBulle;
    public GameObject CoverFlowPicto;
    public Texture OpenTexture;
    public Texture CloseTexture;
    public Texture GotoListenerTexture;
    public Texture GotoEmetterTexture;
    public Renderer Bulle;
    public Renderer Message;
    public Renderer BulleEmetor;
    public Texture BulleTexture;
    public Texture BulleEmetorTexture;
    public TelverioTools.TextureSize MessageSize;
    /// <summary>
    /// True selects window open/close mode driven by Manager; false (with isPlane false) selects
    /// the emitter/listener mode driven by the three CameraScenario2 managers.
    /// </summary>
    public bool isSGGlassScenario = true;

    public WindowAnimationHandler[] Handlers;


    /// <summary>
    /// Window state. It is flipped after each open or close transition finishes and is pushed to
    /// every entry in Handlers.
    /// </summary>
    protected bool mOpen;
    /// <summary>
    /// Set when a click starts a transition coroutine and cleared at that coroutine's end, so
    /// clicks during a transition are ignored.
    /// </summary>
    protected bool mIsActioned;

    public bool Open { get { return mOpen; } }

    #region Sound

    /// <summary>
    /// Each is true only while GotoListener or GotoEmetor runs. They tell FixedUpdate which
    /// direction of crossing 0.5 should swap the listeners.
    /// </summary>
    protected bool mToFiltred;
    protected bool mFromFiltred;
    /// <summary>
    /// Lerp endpoints, accumulated lerp factor and per-fixed-step increment read by FixedUpdate.
    /// </summary>
    protected float mAnimStart;
    protected float mAnimEnd;
    protected float mAnimDelta;
    protected float mAnimStep;
    protected float mTransStart;

    /// <summary>
    /// Name of a clip PlaySound asked for before it finished loading. LoadSound plays it on
    /// arrival, and PlayClip then sets it to String.Empty.
    /// </summary>
    protected string mResquestClip;

    /// <summary>
    /// Caches keyed by clip name, solution name or scenario name. They are filled lazily and their
    /// contents are destroyed in OnDisable.
    /// </summary>
    protected IDictionary<string, AudioClip> mAudioClips;
    protected IList<string> mSolutionsList;
    protected IDictionary<string, Texture2D> mSolutionMessages;
    protected IDictionary<string, Texture2D> mSolutionIcons;
    protected string pathPlatform;


    #endregion

    private void Start()
    {

        // Android assets sit inside the package, so the root is a jar URL. iOS reads from Raw, and
        // other platforms read from StreamingAssets.
        if (Application.platform == RuntimePlatform.Android)
        {
            pathPlatform = "jar:file://" + Application.dataPath + "!/assets/Telverio";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            pathPlatform = Application.dataPath + "/Raw/Telverio";
        }
        else
        {
            pathPlatform = Application.dataPath + "/StreamingAssets/Telverio";
        }

        // These loads need pathPlatform, so they must follow the branch above. Each call allocates
        // a separate texture, even for the same file.
        Bulle.material.mainTexture = GetCommonTexture("Bulle.png");
        Message.material.mainTexture = GetCommonTexture("RectangleFermons.png");
        OpenTexture = GetCommonTexture("RectangleOuvrons.png");
        CloseTexture = GetCommonTexture("RectangleFermons.png");

        // Glass mode starts with the window open, the unfiltered sound and the cover-flow picto
        // hidden. The other mode starts on the filtered, listener side.
        if (isSGGlassScenario)
        {
            mAudioFiltred = false;
            mCurrentSolution = 0;
            CoverFlowPicto.SetActiveRecursively(false);
            mOpen = true;
        }
        else
        {
            mAudioFiltred = true;
            mCurrentSolution = 0;
        }

        if (TransitionCamera != null) TransitionCamera.gameObject.active = false;

        // The CoverFlowHandler must sit on the same GameObject. Selecting a cover updates the
        // message and the sound, and navigation is disabled between the start and stop cover
        // callbacks.
        var lHandler = GetComponent<CoverFlowHandler>();
        lHandler.SetCurrentCover = CurrentCover;
        lHandler.HandleStartCover = DisableNavigation;
        lHandler.HandleStopCover = EnableNavigation;


        foreach (var lCurrentHandler in Handlers)
        {
            lCurrentHandler.HandleWindowAnimation(mOpen);
        }

        // In the emitter/listener mode this targets whichever of the two managers has its camera
        // enabled.
        EnableNavigation();

        // Resting state: with a step of 0, mAnimDelta stays 0 and Lerp(1, 0, 0) gives 1, so
        // FixedUpdate holds the rectangle at the listener-side position.
        mAnimStep = 0.0F;
        mAnimDelta = 0.0F;

        mAnimStart = 1.0F;
        mAnimEnd = 0.0F;
        if (!isSGGlassScenario && !isPlane)
        {
            // The managers receive the normalized rectangle. Rect is a struct, so the pixel
            // conversion below does not change their copies.
            ListenerManager.TransitionSize = TransitionSize;
            ListenerManager.TransitionDuration = TransitionDuration;
            EmetorManager.TransitionSize = TransitionSize;
            EmetorManager.TransitionDuration = TransitionDuration;
            CloisonManager.TransitionSize = TransitionSize;
            CloisonManager.TransitionDuration = TransitionDuration;

            if (ListenerManager.Position == CameraScenario2.CameraPosition.LEFT ||
                ListenerManager.Position == CameraScenario2.CameraPosition.RIGHT)
            {
                mTransStart = TransitionSize.width;
            }
            else
            {
                mTransStart = TransitionSize.height;
            }

            // Normalized to pixel conversion. For example, with a screen rect of (0, 0, 1024,
            // 768), x = 0.5 becomes 512 and width = 0.25 becomes 256.
            Rect lScreenSize = TelverioLauncher.Instance.MainCamera.ScreenSize;
            TransitionSize.x = TransitionSize.x * lScreenSize.width + lScreenSize.x;
            TransitionSize.y = TransitionSize.y * lScreenSize.height + lScreenSize.y;
            TransitionSize.width = TransitionSize.width * lScreenSize.width;
            TransitionSize.height = TransitionSize.height * lScreenSize.height;
        }

        // The menu bar is optional; it is told the scenario only when one exists in the scene.
        iPadMenuBarGUI lMenuBar = (iPadMenuBarGUI) FindObjectOfType(typeof (iPadMenuBarGUI));
        if (lMenuBar)
        {
            lMenuBar.SetCurrentScenario(Application.loadedLevelName);
        }
        TelverioLauncher.Instance.CurrentCamera = getCurrentCameraManager();

        #region Sound

        // Null means no clip is waiting to be played.
        mResquestClip = null;

        mAudioClips = new Dictionary<string, AudioClip>();

        mSolutionsList = new List<string>();
        mSolutionMessages = new Dictionary<string, Texture2D>();
        mSolutionIcons = new Dictionary<string, Texture2D>();

        Debug.Log("Scenario name : " + name);
        // The configuration is looked up by this GameObject's name, so the object name must match
        // a scenario key.
        ConfigurationManager.Scenario lScenario = TelverioLauncher.Instance.ConfigManager.Scenarios[name];


        Debug.Log("Current country : " + TelverioLauncher.Instance.CurrentLanguage + " = " +
                  lScenario.Countries.Count);
        ConfigurationManager.ScenarioCountrySample lCountrySample =
            lScenario.Countries[TelverioLauncher.Instance.CurrentLanguage];
        // The order of Samples fixes the solution indices shared by the cover flow,
        // mCurrentSolution and the icon array.
        foreach (ConfigurationManager.ScenarioSample lSolution in lCountrySample.Samples)
        {
            mSolutionsList.Add(lSolution.Name);
        }

        // mAudioClips is still empty here, so this call only records the wanted clip name in
        // mResquestClip. The LoadSound coroutine for that name starts playback later. With
        // filtered audio this needs at least one solution.
        PlaySound(true);

        // Maps each clip name to its URL. Dictionary.Add throws on a duplicate key, so the
        // prefixed names must differ from each other and from SoundName.
        IDictionary<string, string> lSoundURLs = new Dictionary<string, string>();

        string lPath = pathPlatform + "/Catalogue/" +
                       TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Name + "/Commun/Sons/";
        lSoundURLs.Add(SoundName, CreateSoundURL(lPath, SoundName));

        foreach (string lSolutionName in mSolutionsList)
        {
            ConfigurationManager.ScenarioSample lSolution = lCountrySample.Samples[lSolutionName];
            ConfigurationManager.CatalogType lCatalogType =
                TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Types[lSolution.TypeSolution];
            ConfigurationManager.CatalogSolution lCatalogSolution = lCatalogType.Solutions[lSolution.Name];

            lPath = pathPlatform + "/Catalogue/" +
                    TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Name + "/" + lCatalogType.Name + "/SonsFiltres/";
            // The filtered clip name is the solution's SoundPrefix followed by the base SoundName.
            string lSoundName = lCatalogSolution.SoundPrefix + SoundName;

            lSoundURLs.Add(lSoundName, CreateSoundURL(lPath, lSoundName));
        }

        foreach (KeyValuePair<string, string> lSound in lSoundURLs)
        {
            // Every sound loads in its own coroutine, so clips can finish in any order.
            StartCoroutine(LoadSound(lSound));
        }
        if (isSGGlassScenario)
        {
            descriptionScenarioObj.renderer.material.mainTexture = GetScenarioMessage();
        }
        else
        {
            descriptionScenarioObj.renderer.material.mainTexture = GetSolutionMessage(0);
        }

        // Icons are added in solution order, so cover index i shows solution i.
        ArrayList lIconsSolutionsIcons = new ArrayList();
        for (int i = 0; i < GetSolutionCount(); i++)
        {
            Texture2D lTex = GetSolutionIcon(i);
            lIconsSolutionsIcons.Add(lTex);
        }
        SolutionsIcons.textures = (Texture[]) lIconsSolutionsIcons.ToArray(typeof (Texture));

        #endregion
    }

    private void Update()
    {
        // The ray is cast through the current camera, which in the emitter/listener mode is
        // whichever of the two has its camera enabled.
        if (Input.GetMouseButtonDown(0))
        {
            Ray lRay = getCurrentCameraManager().camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit lHit;

            if (Physics.Raycast(lRay, out lHit, Mathf.Infinity))
            {
                if (isSGGlassScenario)
                {
                    // The button toggles: it closes the window when it is open and opens it
                    // otherwise.
                    if (lHit.transform == ActionButton && !mIsActioned)
                    {
                        mIsActioned = true;
                        if (mOpen)
                        {
                            StartCoroutine(CloseWindow());
                        }
                        else
                        {
                            StartCoroutine(OpenWindow());
                        }
                    }
                }
                else
                {
                    if (lHit.transform == GotoListenerButton && !mIsActioned)
                    {
                        mIsActioned = true;
                        StartCoroutine(GotoListener());
                    }
                    else if (lHit.transform == GotoEmetterButton && !mIsActioned)
                    {
                        mIsActioned = true;
                        StartCoroutine(GotoEmetor());
                    }
                }
            }
        }
    }

    private void FixedUpdate()
    {
        // mAnimDelta grows by mAnimStep each fixed step. For example, a 1 s duration with a 0.02 s
        // fixed step gives 50 steps to reach 1. Lerp clamps its factor to [0, 1], so after a move
        // the value stays at mAnimEnd even though mAnimDelta keeps growing.
        if (!isSGGlassScenario && !isPlane)
        {
            mAnimDelta += mAnimStep;

            float lIntergral = Mathf.Lerp(mAnimStart, mAnimEnd, mAnimDelta);

            // Toward the listener the value runs from -0.028125 to 1 and passes 0.5 at a factor of
            // about 0.514. At that point the listener is enabled and the filtered clip takes over.
            if (mToFiltred)
            {
                if (lIntergral > 0.5f && !mAudioFiltred)
                {
                    Listener.enabled = true;
                    Emetor.enabled = false;
                    mAudioFiltred = true;
                    PlaySound(false);
                }
            }
            else if (mFromFiltred)
            {
                // Toward the emitter the value runs from 1 to -0.028125 and drops below 0.5 at a
                // factor of about 0.486. At that point the emitter listener is enabled and the
                // plain clip takes over.
                if (lIntergral < 0.5f && mAudioFiltred)
                {
                    Listener.enabled = false;
                    Emetor.enabled = true;
                    mAudioFiltred = false;
                    PlaySound(false);
                }
            }

            // A side layout slides x. For example, 0.5 on a 1024-wide screen at x 0 gives 512.
            // Other layouts slide y using 1 - value, so y moves opposite to the value.
            if (ListenerManager.Position == CameraScenario2.CameraPosition.LEFT ||
                ListenerManager.Position == CameraScenario2.CameraPosition.RIGHT)
            {
                TransitionSize.x = lIntergral*TelverioLauncher.Instance.MainCamera.ScreenSize.width +
                                   TelverioLauncher.Instance.MainCamera.ScreenSize.x;
            }
            else
            {
                TransitionSize.y = (1f - lIntergral)*TelverioLauncher.Instance.MainCamera.ScreenSize.height +
                                   TelverioLauncher.Instance.MainCamera.ScreenSize.y;
            }
        }
    }

    private void OnLevelWasLoaded(int level)
    {
        // Adds the iTween camera fade before the opening transition runs.
        iTween.CameraFadeAdd();
        StartCoroutine(LaunchScenario());
    }

    public IEnumerator LaunchScenario()
    {
        // The cover-flow camera stays off during the opening transition and is enabled again after
        // it.
        DesactivateCoverflow();

        if (BulleAnimation != null && BulleAnimation.animation != null)
        {
            TelverioTools.DisplayGameObject(BulleAnimation, false);
        }

        if (isSGGlassScenario || isPlane)
        {
            // In glass or plane mode, Manager must be a CameraScenarioGlass; otherwise the as-cast
            // yields null.
            var lGlassManager = Manager as CameraScenarioGlass;
            lGlassManager.transitionType = CameraScenarioGlass.TransitionType.SCENE;
            yield return StartCoroutine(lGlassManager.OpenTransition());
        }
        else
        {
            ListenerManager.transitionType = CameraScenario2.TransitionType.SCENE;
            yield return StartCoroutine(ListenerManager.OpenTransition());
        }

        // The bubble animation is shown and played only after the scene transition completes.
        if (BulleAnimation != null && BulleAnimation.animation != null)
        {
            TelverioTools.DisplayGameObject(BulleAnimation, true);
            BulleAnimation.animation.Play();
        }

        ActivateCoverflow();
    }

    public void EnableNavigation()
    {
        getCurrentCameraManager().ActivateNavigationInPlace();
    }

    public void DisableNavigation()
    {
        getCurrentCameraManager().DesactivateNavigation();
    }

    public void CurrentCover(int pIndex)
    {
        // The message changes only for an index inside the list. mCurrentSolution is stored
        // regardless, and PlaySound reads it when audio is filtered and already playing.
        if (pIndex < GetSolutionCount())
        {
            descriptionScenarioObj.renderer.material.mainTexture = GetSolutionMessage(pIndex);
        }
        mCurrentSolution = pIndex;
        PlaySound(false);
    }



    IEnumerator GotoEmetor()
    {
        // Sets the lerp that FixedUpdate runs from 1 down to -0.028125 over TransitionDuration
        // seconds.
        mAnimStep = Time.fixedDeltaTime/TransitionDuration;
        mAnimDelta = 0.0F;

        mAnimStart = 1.0F;
        mAnimEnd = -0.028125f;

        // The cover flow stays disabled on the emitter side. GotoListener enables it again.
        DesactivateCoverflow();

        ListenerManager.transitionType = CameraScenario2.TransitionType.SCENE;
        EmetorManager.transitionType = CameraScenario2.TransitionType.SCENE;
        CloisonManager.transitionType = CameraScenario2.TransitionType.SCENE;

        mFromFiltred = true;
        if (TransitionCamera != null) TransitionCamera.gameObject.active = true;
        // The listener view closes before the cameras swap and the emitter view opens. FixedUpdate
        // swaps audio during this time, while mFromFiltred is set.
        yield return StartCoroutine(ListenerManager.CloseTransition());
        ListenerManager.DesactivateCamera();
        EmetorManager.ActivateCamera();

        yield return StartCoroutine(EmetorManager.OpenTransition());

        if (TransitionCamera != null) TransitionCamera.gameObject.active = false;
        mFromFiltred = false;
        EmetorManager.transitionType = CameraScenario2.TransitionType.SCENE;


        // The launcher's current camera is updated only after both transitions complete.
        TelverioLauncher.Instance.CurrentCamera = EmetorManager;

        mIsActioned = false;
    }

    IEnumerator GotoListener()
    {
        // Mirror of GotoEmetor, with the lerp running from -0.028125 up to 1.
        mAnimStep = Time.fixedDeltaTime/TransitionDuration;
        mAnimDelta = 0.0F;

        mAnimStart = -0.028125f;
        mAnimEnd = 1.0F;

        ListenerManager.transitionType = CameraScenario2.TransitionType.SCENE;
        EmetorManager.transitionType = CameraScenario2.TransitionType.SCENE;
        CloisonManager.transitionType = CameraScenario2.TransitionType.SCENE;

        mToFiltred = true;
        if (TransitionCamera != null) TransitionCamera.gameObject.active = true;
        yield return StartCoroutine(EmetorManager.CloseTransition());
        EmetorManager.DesactivateCamera();
        ListenerManager.ActivateCamera();
        yield return StartCoroutine(ListenerManager.OpenTransition());

        if (TransitionCamera != null) TransitionCamera.gameObject.active = false;
        mToFiltred = false;

        ActivateCoverflow();

        // Returning to the listener resets the cover flow and shows solution 0's message.
        // mCurrentSolution is not changed here.
        SolutionsIcons.Init();

        if (!isSGGlassScenario)
            descriptionScenarioObj.renderer.material.mainTexture = GetSolutionMessage(0);
        ListenerManager.transitionType = CameraScenario2.TransitionType.SCENE;


        TelverioLauncher.Instance.CurrentCamera = ListenerManager;

        mIsActioned = false;
    }

    IEnumerator OpenWindow()
    {
        // The audio switches to the plain sound before the transition starts, so it changes as the
        // window begins to open.
        mAudioFiltred = false;
        PlaySound(false);

        CoverFlowPicto.SetActiveRecursively(false);
        SolutionsIcons.HideCoverFlow();
        descriptionScenarioObj.renderer.material.mainTexture = GetScenarioMessage();
        var lGlassManager = Manager as CameraScenarioGlass;
        lGlassManager.transitionType = CameraScenarioGlass.TransitionType.WINDOW;
        yield return StartCoroutine(lGlassManager.OpenTransition());
        // After opening, the action button shows the close texture at the close position, with
        // alpha forced back to 1.
        ActionButton.renderer.material.SetTexture("_MainTex", CloseTexture);
        ActionButton.transform.localPosition = positionCloseBulle;
        ActionButton.renderer.material.color = new Color(ActionButton.renderer.material.color.r,
                                                         ActionButton.renderer.material.color.g,
                                                         ActionButton.renderer.material.color.b, 1);
        // mOpen flips only after the transition, so the handlers see the finished state.
        mOpen = !mOpen;
        foreach (var lCurrentHandler in Handlers)
        {
            lCurrentHandler.HandleWindowAnimation(mOpen);
        }
        lGlassManager.transitionType = CameraScenarioGlass.TransitionType.SCENE;
        mIsActioned = false;
    }

    IEnumerator CloseWindow()
    {
        var lGlassManager = Manager as CameraScenarioGlass;
        lGlassManager.transitionType = CameraScenarioGlass.TransitionType.WINDOW;
        // The window closes first. Then the button switches to its open look and the cover flow
        // returns, showing solution 0.
        yield return StartCoroutine(lGlassManager.CloseTransition());
        ActionButton.renderer.material.SetTexture("_MainTex", OpenTexture);
        ActionButton.transform.localPosition = positionOpenBulle;
        ActionButton.renderer.material.color = new Color(ActionButton.renderer.material.color.r,
                                                         ActionButton.renderer.material.color.g,
                                                         ActionButton.renderer.material.color.b, 1);
        CoverFlowPicto.SetActiveRecursively(true);
        SolutionsIcons.ShowCoverFlow();
        SolutionsIcons.Init();
        descriptionScenarioObj.renderer.material.mainTexture = GetSolutionMessage(0);
        mOpen = !mOpen;
        foreach (var lCurrentHandler in Handlers)
        {
            lCurrentHandler.HandleWindowAnimation(mOpen);
        }
        lGlassManager.transitionType = CameraScenarioGlass.TransitionType.SCENE;
        mIsActioned = false;
        // Closing resumes filtered audio on solution 0. PlaySound changes the clip only if
        // something is already playing.
        mAudioFiltred = true;
        mCurrentSolution = 0;
        PlaySound(false);
    }

    private void ActivateCoverflow()
    {
        CameraCoverflow.enabled = true;
    }

    private void DesactivateCoverflow()
    {
        CameraCoverflow.enabled = false;
    }

    /// <summary>
    /// Destroys every clip and cached texture this component created for its caches, then empties
    /// the dictionaries.
    /// </summary>
    public void OnDisable()
    {
        foreach (AudioClip lClip in mAudioClips.Values)
        {
            DestroyImmediate(lClip);
        }
        mAudioClips.Clear();

        foreach (Texture2D lText in mSolutionMessages.Values)
        {
            DestroyImmediate(lText);
        }
        mSolutionMessages.Clear();
        foreach (Texture2D lIcon in mSolutionIcons.Values)
        {
            DestroyImmediate(lIcon);
        }
        mSolutionIcons.Clear();
    }


    public int GetSolutionCount()
    {
        return mSolutionsList.Count;
    }

    public Texture2D GetScenarioMessage()
    {
        // The scenario message is cached in the same dictionary as the solution messages, keyed by
        // the scenario's name.
        if (mSolutionMessages.ContainsKey(name))
        {
            return mSolutionMessages[name];
        }

        // A MessageSize texture is allocated and passed to TelverioTools.LoadTexture. The path is
        // Scenarios/<name>/Textures/Message/<language>/<message file>.
        Texture2D lMessage = new Texture2D(MessageSize.Width, MessageSize.Height, TextureFormat.ARGB32, false);

        ConfigurationManager.Scenario lScenario = TelverioLauncher.Instance.ConfigManager.Scenarios[name];
        string lPath = pathPlatform + "/Scenarios/" + name + "/Textures/Message/";
        TelverioTools.LoadTexture(lPath + TelverioLauncher.Instance.CurrentLanguage + "/" + lScenario.Message,
                                  lMessage);

        mSolutionMessages[name] = lMessage;
        return lMessage;
    }
    public Texture2D GetCommonTexture(string nameTex)
    {
        
        // This result is not cached, so each call allocates a new MessageSize texture.
        Texture2D lMessage = new Texture2D(MessageSize.Width, MessageSize.Height, TextureFormat.ARGB32, false);

        ConfigurationManager.Scenario lScenario = TelverioLauncher.Instance.ConfigManager.Scenarios[name];
        string lPath = pathPlatform + "/Scenarios/" + name + "/Textures/Commun/";
        TelverioTools.LoadTexture(lPath + TelverioLauncher.Instance.CurrentLanguage + "/" + nameTex,
                                  lMessage);
        
        return lMessage;
    }
    public Texture2D GetSolutionMessage(int pSolutionIndex)
    {
        // pSolutionIndex must lie in 0..GetSolutionCount()-1. The result is cached per solution
        // name.
        string lSolutionName = mSolutionsList[pSolutionIndex];
        if (mSolutionMessages.ContainsKey(lSolutionName))
        {
            return mSolutionMessages[lSolutionName];
        }

        Texture2D lMessage = new Texture2D(MessageSize.Width, MessageSize.Height, TextureFormat.ARGB32, false);

        ConfigurationManager.Scenario lScenario = TelverioLauncher.Instance.ConfigManager.Scenarios[name];
        ConfigurationManager.ScenarioCountrySample lCountrySample =
            lScenario.Countries[TelverioLauncher.Instance.CurrentLanguage];
        ConfigurationManager.ScenarioSample lSolution = lCountrySample.Samples[lSolutionName];
        string lPath = pathPlatform + "/Scenarios/" + name + "/Textures/Message/";
        TelverioTools.LoadTexture(
            lPath + TelverioLauncher.Instance.CurrentLanguage + "/" + lSolution.MessagePath, lMessage);

        mSolutionMessages[lSolutionName] = lMessage;
        return lMessage;
    }


    public Texture2D GetSolutionIcon(int pSolutionIndex)
    {
        string lSolutionName = mSolutionsList[pSolutionIndex];
        Debug.Log("Icon for solution (" + lSolutionName + ") index : " + pSolutionIndex);
        if (mSolutionIcons.ContainsKey(lSolutionName))
        {
            return mSolutionIcons[lSolutionName];
        }

        // Icons use a fixed 256x256 texture and are read from the catalogue type's
        // Textures/Thumbnail/<language> folder.
        Texture2D lIcon = new Texture2D(256, 256, TextureFormat.ARGB32, false);

        ConfigurationManager.Scenario lScenario = TelverioLauncher.Instance.ConfigManager.Scenarios[name];
        ConfigurationManager.ScenarioCountrySample lCountrySample =
            lScenario.Countries[TelverioLauncher.Instance.CurrentLanguage];
        ConfigurationManager.ScenarioSample lScenarioSolution = lCountrySample.Samples[lSolutionName];
        ConfigurationManager.CatalogType lCatalogType =
            TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Types[
                lScenarioSolution.TypeSolution];
        ConfigurationManager.CatalogSolution lCatalogSolution =
            lCatalogType.Solutions[lScenarioSolution.Name];

        string lPath = pathPlatform + "/Catalogue/" +
                       TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Name + "/" + lCatalogType.Name + "/Textures/Thumbnail/";
        TelverioTools.LoadTexture(lPath + TelverioLauncher.Instance.CurrentLanguage + "/" + lCatalogSolution.IconPath, lIcon);
        Debug.Log("Path solution => " + lPath + TelverioLauncher.Instance.CurrentLanguage + "/" + lCatalogSolution.IconPath);
        mSolutionIcons[lSolutionName] = lIcon;
        return lIcon;
    }



    #region Sound

    protected string CreateSoundURL(string pSoundPath, string pSoundName)
    {
        // On Android, files inside the package cannot be read through a file URL. Each mp3 is
        // therefore copied once into temporaryCachePath, under the path part after '!', and an
        // existing copy is reused.
        if (Application.platform == RuntimePlatform.Android)
        {
            string lSoundFile = pSoundName + ".mp3";
            string lSoundPath = Application.temporaryCachePath + Path.GetDirectoryName(pSoundPath).Split('!')[1] + "/";

            if (!File.Exists(lSoundPath + lSoundFile))
            {
                WWW lWWW = new WWW(pSoundPath + lSoundFile);
                // This loop spins on isDone, so the calling frame waits until the packaged file
                // has been read.
                while (!lWWW.isDone)
                {
                }
                if (!Directory.Exists(lSoundPath))
                {
                    Directory.CreateDirectory(lSoundPath);
                }
                File.WriteAllBytes(lSoundPath + lSoundFile, lWWW.bytes);
            }

            pSoundPath = lSoundPath;
        }
        return "file://" + pSoundPath + pSoundName + ".mp3";
    }

    private IEnumerator LoadSound(IDictionary<string, string> pSoundURLs)
    {
        foreach (KeyValuePair<string, string> lSound in pSoundURLs)
        {
            WWW lWWW = new WWW(lSound.Value);
            lWWW.threadPriority = ThreadPriority.Low;
            yield return lWWW;

            if (lWWW.error != null)
            {
                Debug.LogError(lWWW.error);
            }
            Debug.Log("Any other platform");
            lWWW = null;
            if (lSound.Key == mResquestClip)
            {
                PlayClip(mAudioClips[lSound.Key]);
            }
        }
    }

    private IEnumerator LoadSound(KeyValuePair<string, string> lSound)
    {
        // Low priority keeps loading behind other work. A failed load is logged, and the clip is
        // still stored.
        WWW lWWW = new WWW(lSound.Value);
        lWWW.threadPriority = ThreadPriority.Low;
        yield return lWWW;

        if (lWWW.error != null)
        {
            Debug.LogError(lWWW.error);
        }

        // GetAudioClip(threeD: true, stream: false, type). iOS decodes with AUDIOQUEUE, and every
        // other platform decodes as MPEG.
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXEditor:
                mAudioClips[lSound.Key] = lWWW.GetAudioClip(true, false, AudioType.MPEG);
                break;
            case RuntimePlatform.IPhonePlayer:
                mAudioClips[lSound.Key] = lWWW.GetAudioClip(true, false, AudioType.AUDIOQUEUE);
                break;
            default:
                mAudioClips[lSound.Key] = lWWW.GetAudioClip(true, false, AudioType.MPEG);
                break;
        }
        lWWW = null;
        Debug.Log(lSound.Key + " - " + mAudioClips[lSound.Key]);
        // A clip that PlaySound requested before it was loaded starts as soon as it arrives.
        if (lSound.Key == mResquestClip)
        {
            PlayClip(mAudioClips[lSound.Key]);
        }
    }


    protected void PlaySound(bool pFromStart)
    {
        // Starts playback only on the initial call; otherwise it only swaps a clip that is already
        // playing, so a silent source stays silent.
        if (pFromStart || Audio1.isPlaying)
        {
            string lSoundName;
            if (mAudioFiltred)
            {
                ConfigurationManager.Scenario lScenario = TelverioLauncher.Instance.ConfigManager.Scenarios[name];
                ConfigurationManager.ScenarioCountrySample lCountrySample =
                    lScenario.Countries[TelverioLauncher.Instance.CurrentLanguage];
                ConfigurationManager.ScenarioSample lSolution =
                    lCountrySample.Samples[mSolutionsList[mCurrentSolution]];
                ConfigurationManager.CatalogType lCatalogType =
                    TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Types[lSolution.TypeSolution];
                ConfigurationManager.CatalogSolution lCatalogSolution = lCatalogType.Solutions[lSolution.Name];
                lSoundName = lCatalogSolution.SoundPrefix + SoundName;
            }
            else
            {
                lSoundName = SoundName;
            }

            // When the clip is not loaded yet, only the name is remembered, and LoadSound plays it
            // later.
            if (!mAudioClips.ContainsKey(lSoundName))
            {
                mResquestClip = lSoundName;
                return;
            }

            // Keeps the playback position across the swap. For example, if the plain clip is at
            // 3.2 s, the filtered clip resumes at 3.2 s unless pFromStart is set.
            float lCurrentTime = Audio1.time;

            Audio1.volume = 0;
            Audio1.Stop();
            Audio1.time = 0;
            Audio1.clip = mAudioClips[lSoundName];

            if (!pFromStart)
            {
                Audio1.time = lCurrentTime;
            }

            Audio1.loop = true;
            Audio1.Play();
            Audio1.volume = 1;
        }
    }

    /// <summary>
    /// Swaps to the given clip at the current position without checking isPlaying, then clears the
    /// pending request.
    /// </summary>
    protected void PlayClip(AudioClip pClip)
    {
        float lCurrentTime = Audio1.time;

        Audio1.volume = 0;
        Audio1.Stop();
        Audio1.time = 0;
        Audio1.clip = pClip;
        Audio1.time = lCurrentTime;
        Audio1.loop = true;
        Audio1.Play();
        Audio1.volume = 1;
        mResquestClip = String.Empty;
    }

    private CameraManager getCurrentCameraManager()
    {
        if (isSGGlassScenario || isPlane)
        {
            return Manager;
        }
        else
        {
            // The emitter counts as current only while its camera is enabled; in every other case
            // the listener is returned.
            if (EmetorManager.camera.enabled)
                return EmetorManager;
            return ListenerManager;
        }
    }

    #endregion
}
