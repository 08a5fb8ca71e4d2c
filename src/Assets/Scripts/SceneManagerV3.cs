/*
 * Runs one catalog scene: it builds the list of solutions that are active in the current language,
 * shows their icons, descriptions, curves and product sheets, and plays looping sounds for them.
 * Start fills the solution list and the icons, then queues every original and filtered MP3 for the
 * LoadSound coroutine. When loading ends, that coroutine opens the camera manager and calls
 * EnableManager. Each frame, Update handles clicks on sound buttons, rotating buttons and popup
 * targets, and swaps between the filtered and original clip when the camera crosses a FilterZone
 * plane. PlaySound picks a clip key from mAudioFiltred, mCurrentAudio and mCurrentSolution; if
 * that clip is not loaded yet, the key waits in mResquestClip until the loader plays it.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class SceneManagerV3 : MonoBehaviour
{
    // Déclaration d'une struture AudioButton
    // Un player audio button est un bouton pour lire un son.
    // un bouton est composé d'un GameObject qui possède soit un mesh renderer soit un sprite
    // le nom du son
    [Serializable]
    public class AudioButton
    {
        /// <summary>
        /// Update matches the raycast hit by name against this object's transform name, so button
        /// names must differ from each other and from the other clickable objects.
        /// </summary>
        public GameObject Button;
        public GameObject Border;
        /// <summary>
        /// Base file name without extension; CreateSoundURL appends ".mp3", and the filtered
        /// variant is keyed as the solution's SoundPrefix plus this name, e.g. prefix "F1_" and
        /// "rain" give "F1_rain".
        /// </summary>
        public string SoundName;
    }

    /// <summary>
    /// Only OnGUI's debug label reads these: it indexes AudioSolutions by mCurrentAudio and Filtred
    /// by mCurrentSolution, so both arrays must be long enough while debug mode is on.
    /// </summary>
    [Serializable]
    public class SoundManager
    {
        public AudioClip Original;
        public AudioClip[] Filtred;
    }

    [Serializable]
    public class TextureManager
    {
        public string Name;
        public Texture2D Icon;
        public Texture2D Desc;
        public Texture2D Curve;
        public string Web; 
    }

    [Serializable]
    public class RoomButton
    {
        public GameObject Button;
        public GameObject Destination;
        public GameObject Control;
        public NavigationManager NavManager;
        public bool ActiveFilter;
    }
    
    /// <summary>
    /// Half-space test: a plane through Origin, whose normal is one of Origin's local axes, plus
    /// the side of that plane that counts as inside.
    /// </summary>
    [Serializable]
    public class FilterZone
    {
        /// <summary>
        /// Chooses which local axis of Origin becomes the plane normal.
        /// </summary>
        public enum ZoneOrientation
        {
            UP,
            RIGHT,
            FORWARD,
        }

        /// <summary>
        /// POSITIVE is the half-space the normal points into; NEGATIVE is the other one.
        /// </summary>
        public enum ZoneSide
        {
            NEGATIVE,
            POSITIVE,
        }

        public Transform Origin;
        public ZoneOrientation Orientation;
        public ZoneSide Side;
        /// <summary>
        /// Built only by initZone, so isInZone needs initZone to run first; Start does this, and
        /// later movement of Origin is not picked up.
        /// </summary>
        protected Plane mPlane;

        /// <summary>
        /// Captures Origin's axis and position at call time; an out-of-range enum value falls back
        /// to world up.
        /// </summary>
        public void initZone()
        {
            Vector3 normal;
            switch (Orientation)
            {
                case ZoneOrientation.UP:
                    normal = Origin.up;
                    break;

                case ZoneOrientation.RIGHT:
                    normal = Origin.right;
                    break;

                case ZoneOrientation.FORWARD:
                    normal = Origin.forward;
                    break;

                default:
                    normal = new Vector3(0,1,0);
                    break;
            }
            mPlane = new Plane(normal, Origin.position);
        }

        /// <summary>
        /// Plane.GetSide is true when the point lies strictly on the normal's side; e.g. with
        /// orientation UP, Origin at y=2 and the camera at y=3, POSITIVE gives true and NEGATIVE
        /// false. A point exactly on the plane gives false, so NEGATIVE counts it as inside.
        /// </summary>
        public bool isInZone(Transform pObject)
        {
            bool returnValue;
            switch (Side)
            {
                case ZoneSide.POSITIVE:
                    returnValue = mPlane.GetSide(pObject.position);
                    break;
                case ZoneSide.NEGATIVE:
                    returnValue = !mPlane.GetSide(pObject.position);
                    break;
                default:
                    returnValue = false;
                    break;
            }
            return returnValue;
        }
    }

    /// <summary>
    /// DisplaySolution swaps the visible model only when this is TYPOGRAPHY_3D.
    /// </summary>
    public TelverioTools.SceneType Type;

    // Tableau des types de son a lire. Il est propre a chaque scene
    public AudioButton[] AudioButtons;
    /// <summary>
    /// Read only by the debug sound-name label in OnGUI.
    /// </summary>
    public SoundManager[] AudioSolutions;
    public TextureManager[] TextureSolutions;
    /// <summary>
    /// If the camera is inside any of these zones, the filtered clip plays; with none, the original
    /// always plays.
    /// </summary>
    public FilterZone[] FilterZones;

    
    /// <summary>
    /// Two or three objects that trade positions when clicked; other lengths leave index
    /// unallocated and the rotation code skipped.
    /// </summary>
    public GameObject[] buttontab;
    /// <summary>
    /// index[k] is the buttontab entry that currently sits in slot k; it starts as the identity,
    /// e.g. {0,1,2}.
    /// </summary>
    private int[] index; //l'index du tri des boutons

    // l'audio source est commune. Elle permet de lire un des types de son de la scene.
    public AudioSource Audio1;

    // Composant qui capte les bruit pour les ecouter
    public AudioListener Listener;

    // Manager de la camera. Il permet de controler le type de camera (fixe ou libre).
    public CameraManager Manager;

    // Racine contenant les solutions
    public GameObject SolutionsRoot;

    // Manager del l'affichage des solutions
    public CoverFlow SolutionsIcons;

    // L'afficheur de description
    public Material SolutionsDescMat;
    /// <summary>
    /// The object named like this opens the product popup when clicked.
    /// </summary>
    public Transform SolutionProduct;
    /// <summary>
    /// The object named like this opens the curve popup when clicked.
    /// </summary>
    public Transform SolutionCurve;
    public Transform SolutionWeb;
    /// <summary>
    /// Size used to allocate description textures before they are loaded.
    /// </summary>
    public TelverioTools.TextureSize DescriptionSize;
    /// <summary>
    /// Popup display size passed to DisplayPopup in OnGUI; the curve texture itself is allocated at
    /// 64x64.
    /// </summary>
    public TelverioTools.TextureSize CurveSize;
    public TelverioTools.TextureSize ProductSize;

    /// <summary>
    /// Gates click handling in Update and the texture refresh in CurrentLanguage; only
    /// EnableManager sets it, and DisableManager clears it.
    /// </summary>
    protected bool mIsActivated = false;
    /// <summary>
    /// Names of the active solutions in catalog order; a solution index is a position in this list,
    /// and every per-solution getter maps the index through GetSolutionName.
    /// </summary>
    protected ArrayList mSolutionsList;

    /// <summary>
    /// Index into AudioButtons; it is -1 until Start sets it to 1.
    /// </summary>
    protected int mCurrentAudio;
    protected int mCurrentSolution = 0;
    /// <summary>
    /// True selects the prefixed filtered clip. The zone test in Update drives it, and the S key
    /// forces it to true.
    /// </summary>
    protected bool mAudioFiltred;
    protected float mAudioStepAnim = 0;

    protected bool mIsChangingRoom = false;
    /// <summary>
    /// Set by a click in Update and cleared by HideCurve when the popup closes; OnGUI draws the
    /// curve while it is true.
    /// </summary>
    protected bool mIsShowingCurve = false;
    protected bool mIsShowingProduct = false;
    /// <summary>
    /// False while the LoadSound coroutine runs, so OnGUI shows the wait label during that time.
    /// </summary>
    protected bool mSoundsLoaded = false;

    private AudioClip cliptest;

    /// <summary>
    /// The setter redraws the model and swaps the clip at its current position only if one is
    /// playing; unlike CurrentCover, it leaves SolutionsDescMat unchanged.
    /// </summary>
    public int CurrentSolution
    {
        get { return mCurrentSolution; }
        set
        {
            mCurrentSolution = value;
            DisplaySolution();
            PlaySound(false);
        }
    }




    // donnees a cacher
    protected string mCatalogName = null;
    /// <summary>
    /// Clip key that PlaySound asked for before it was loaded; LoadSound plays it when that key
    /// arrives. StopSound and PlayClip reset it to empty.
    /// </summary>
    protected string mResquestClip = null;
    /// <summary>
    /// Keyed by the base sound name for original clips and by prefix plus name for filtered ones,
    /// the same keys Start puts in the load list.
    /// </summary>
    protected IDictionary<string, AudioClip> mAudioClips;
    /// <summary>
    /// Hashtable caches keyed by solution name; the indexer returns null for a missing key, which
    /// the getters treat as not yet loaded.
    /// </summary>
    protected Hashtable mSolutionDescs;
    protected Hashtable mSolutionCurves;
    protected Hashtable mSolutionIcons;
    /// <summary>
    /// A Dictionary indexer throws on a missing key, so GetSolutionProduct checks ContainsKey
    /// instead of testing for null.
    /// </summary>
    protected IDictionary<string, Texture2D> mSolutionProducts;
    /// <summary>
    /// Root of the streamed catalog files; every path built later starts from it, so it must be set
    /// first in Start.
    /// </summary>
    protected string pathPlatform;

    // MonoBehavior Functions
    private void OnDisable()
    {
        // Destroys the loaded clips and textures whenever the component is disabled.
        UnLoad();
    }

    /// <summary>
    /// Start funtion
    /// </summary>
    private void Start()
    {


        // On Android the root is a jar URL inside the package, e.g. "...apk!/assets/Telverio";
        // CreateSoundURL later splits this path on '!'.
        if (Application.platform == RuntimePlatform.Android)
        {
            pathPlatform = "jar:file://" + Application.dataPath + "!/assets/Telverio"; //le path android est dans le patch (appLocation)
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            pathPlatform = Application.dataPath + "/Raw/Telverio";
        }
        else
        {
            pathPlatform = Application.dataPath + "/StreamingAssets/Telverio"; //le path de build standalone chemin : "MC_EN.exe_Data\StreamingAssets"
        }


        // Initialisation des fonctions de callback grace aux evenements du cycle de vie d'un objet.
        mCatalogName = TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Name;

        // Opening the popup calls DisplayCurve, and closing it calls HideCurve, which clears both
        // popup flags.
        PopupHandler lPopupHanlder = GetComponent<PopupHandler>();
        lPopupHanlder.Open = DisplayCurve;
        lPopupHanlder.Close = HideCurve;
        TelverioLauncher.Instance.AddPopupHandler(lPopupHanlder);

        // A language change runs CurrentLanguage, which reloads textures only while the manager is
        // active.
        LanguageHandler lLangHandler = GetComponent<LanguageHandler>();
        lLangHandler.LanguageChanged = CurrentLanguage;
        TelverioLauncher.Instance.AddLanguageHandler(lLangHandler);

        mIsActivated = false;
        mCurrentAudio = -1;
        mCurrentSolution = 0;
        mAudioFiltred = true;
        mAudioStepAnim = 0;
        mIsChangingRoom = false;
        mIsShowingCurve = false;
        mResquestClip = null;

        // Load Configuration
        mSolutionsList = new ArrayList();
        mAudioClips = new Dictionary<string, AudioClip>();
        mSolutionDescs = new Hashtable();
        mSolutionCurves = new Hashtable();
        mSolutionIcons = new Hashtable();
        mSolutionProducts = new Dictionary<string, Texture2D>();

        // Identity order for the rotating buttons; other lengths leave index null, and Update
        // touches it only for lengths 2 and 3.
        if (buttontab.Length == 2)
        {
            index = new int[2];
            index[0] = 0;
            index[1] = 1;
        }
        else if (buttontab.Length == 3)
        {
            index = new int[3];
            index[0] = 0;
            index[1] = 1;
            index[2] = 2;
        }

        Debug.Log("TYPE Solution " + name);
        // The GameObject's name is the catalog type key, and also the folder name used in the
        // asset paths below.
        ConfigurationManager.CatalogType lCatType = TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Types[name];

        //load les boutons son et l'etat transitoire
        foreach (ConfigurationManager.CatalogSolution lSol in lCatType.Solutions)
        {
            // A solution is kept only if it has an entry for the current language and that entry
            // is active; the order kept here fixes the solution indices.
            if (lSol.Avaibilities.ContainsKey(TelverioLauncher.Instance.CurrentLanguage))
            {
                ConfigurationManager.CatalogSolutionAvaibility lAvat = lSol.Avaibilities[TelverioLauncher.Instance.CurrentLanguage];
                if (lAvat.Active)
                {
                    Debug.Log("    solution name : " + lSol.Name);

                    mSolutionsList.Add(lSol.Name);


                }
            }
        }


        // The planes are fixed here from each Origin's pose at Start.
        for (int i = 0; i < FilterZones.Length; i++)
        {
            FilterZones[i].initZone();
        }


                
        // Icones
        ArrayList lImgs = new ArrayList();
        // Loads every icon synchronously now, in solution order, so cover i shows solution i.
        for (int i = 0; i < GetSolutionCount(); i++)
        {
            Texture2D lIcon = GetSolutionIcon(i);
            lImgs.Add(lIcon);
        }
        SolutionsIcons.textures = lImgs.ToArray(typeof(Texture)) as Texture[];

        // Preset de la premiere valeur
        mCurrentSolution = GetSolutionCount()-1;
        // The second sound button is the default, so AudioButtons needs at least two entries.
        mCurrentAudio = 1;

        // Liste des sons à chargé
        IDictionary<string, string> lDictio = new Dictionary<string, string>();

        // 1 Chargé d'abord le son original car c'est lui qui est joue au départ et si on arrive dans une zone sans effet
        string lSoundPath = pathPlatform + "/Catalogue/" + mCatalogName + "/Commun/Sons/";
        // The default button's original sound is added first and its filtered variants next, so
        // the clips needed at start are queued earliest. Dictionary.Add throws on a duplicate key,
        // so sound names and prefix-plus-name keys must all be unique.
        lDictio.Add(AudioButtons[mCurrentAudio].SoundName, CreateSoundURL(lSoundPath, AudioButtons[mCurrentAudio].SoundName));

        // 2 Les sons de la solution par default
        foreach (string lSol in mSolutionsList)
        {
            ConfigurationManager.CatalogSolution lSol2 = lCatType.Solutions[lSol];
            // Filtered files live in the scene's own SonsFiltres folder; originals live in the
            // catalog's Commun/Sons folder.
            lSoundPath = pathPlatform + "/Catalogue/" + mCatalogName + "/" + name + "/SonsFiltres/";
            // le nom du fichier est compose du prefixe et du nom du fichier du son.
            string lSoundFileName = lSol2.SoundPrefix + AudioButtons[mCurrentAudio].SoundName;
            lDictio.Add(lSoundFileName, CreateSoundURL(lSoundPath, lSoundFileName));
        }

        // Load Basics sound in common ? par default
        lSoundPath = pathPlatform + "/Catalogue/" + mCatalogName + "/Commun/Sons/";
        for (int i = 0; i < AudioButtons.Length; i++)
        {
            // On verifie si le son courant actif est deja chargé
            if (i != mCurrentAudio)
            {
                lDictio.Add(AudioButtons[i].SoundName, CreateSoundURL(lSoundPath, AudioButtons[i].SoundName));
            }
        }
        
        // Load Filtred Sounds
        foreach (string lSol in mSolutionsList)
        {
            ConfigurationManager.CatalogSolution lSol2 = lCatType.Solutions[lSol];

            lSoundPath = pathPlatform + "/Catalogue/" + mCatalogName + "/" + name + "/SonsFiltres/";
            // After this loop the dictionary holds one original per button plus one filtered file
            // per button and solution, which the coroutine then loads one by one.
            for (int i = 0; i < AudioButtons.Length; i++)
            {
                // On verifie si le son courant actif est deja chargé
                if (i != mCurrentAudio)
                {
                    // le nom du fichier est compose du prefixe et du nom du fichier du son.
                    string lSoundFileName = lSol2.SoundPrefix + AudioButtons[i].SoundName;
                    lDictio.Add(lSoundFileName, CreateSoundURL(lSoundPath, lSoundFileName));
                }
            }
        }

        // Load all sounds
        StartCoroutine(LoadSound(lDictio));
    }

    /// <summary>
    /// Update funtion
    /// </summary>
    private void Update()
    {
        // Clicks count only while the interface is enabled and this manager is active; the zone
        // filtering and key handling below run regardless.
        if (TelverioLauncher.Instance.EnableIHM)
        {
            if (mIsActivated)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    // Only objects with colliders can be hit; the hit is then matched by name.
                    Ray lScreenRay = Manager.camera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit lResult;
                    if (Physics.Raycast(lScreenRay, out lResult, Mathf.Infinity))
                    {
                        for (int i = 0; i < AudioButtons.Length; i++)
                        {
                            if (lResult.transform.name == AudioButtons[i].Button.transform.name)
                            {
                                // Clicking the button that is already selected leaves playback
                                // untouched.
                                if (mCurrentAudio == i)
                                {
                                    break;
                                }

                                StopSound();

                                mCurrentAudio = i;
                                // A new button restarts from 0: StopSound reset the time, and
                                // pFromStart is true.
                                PlaySound(true);

                                break;
                            }
                        }

                        // With two buttons, clicking the one in slot 0 swaps the two objects'
                        // positions and the index entries, e.g. {0,1} becomes {1,0}.
                        if (buttontab.Length == 2)
                        {
                            if (lResult.transform.name == buttontab[index[0]].name)
                            {
                                Vector3 position1 = new Vector3(buttontab[index[0]].transform.position.x, buttontab[index[0]].transform.position.y, buttontab[index[0]].transform.position.z);

                                buttontab[index[0]].transform.position = new Vector3(buttontab[index[1]].transform.position.x, buttontab[index[1]].transform.position.y, buttontab[index[1]].transform.position.z);

                                buttontab[index[1]].transform.position = position1;

                                int temp1 = index[1];
                                index[1] = index[0];
                                index[0] = temp1;

                            }
                        }
                        else if (buttontab.Length == 3)
                        {
                            // Clicking slot 0 moves slot 0's object to slot 1, slot 1's to slot 2
                            // and slot 2's to slot 0; index {0,1,2} becomes {2,0,1}. Clicking slot
                            // 1 does nothing.
                            if (lResult.transform.name == buttontab[index[0]].name)
                            {
                                Vector3 position1 = new Vector3(buttontab[index[0]].transform.position.x, buttontab[index[0]].transform.position.y, buttontab[index[0]].transform.position.z);
                                buttontab[index[0]].transform.position = new Vector3(buttontab[index[1]].transform.position.x, buttontab[index[1]].transform.position.y, buttontab[index[1]].transform.position.z);

                                buttontab[index[1]].transform.position = new Vector3(buttontab[index[2]].transform.position.x, buttontab[index[2]].transform.position.y, buttontab[index[2]].transform.position.z);

                                buttontab[index[2]].transform.position = position1;

                                int temp1 = index[1];
                                index[1] = index[0];
                                index[0] = index[2];
                                index[2] = temp1;
                            }
                            else if (lResult.transform.name == buttontab[index[2]].name)
                            {
                                Vector3 position1 = new Vector3(buttontab[index[1]].transform.position.x, buttontab[index[1]].transform.position.y, buttontab[index[1]].transform.position.z);
                                buttontab[index[1]].transform.position = new Vector3(buttontab[index[0]].transform.position.x, buttontab[index[0]].transform.position.y, buttontab[index[0]].transform.position.z);

                                buttontab[index[0]].transform.position = new Vector3(buttontab[index[2]].transform.position.x, buttontab[index[2]].transform.position.y, buttontab[index[2]].transform.position.z);

                                buttontab[index[2]].transform.position = position1;

                                int temp1 = index[0];
                                index[0] = index[1];
                                index[1] = index[2];
                                index[2] = temp1;
                            }
                        }

                        // Calling the getter here also loads and caches the curve texture if it is
                        // missing.
                        if (lResult.transform.name == SolutionCurve.name && GetSolutionCurve(mCurrentSolution) != null)
                        {
                            TelverioLauncher.Instance.ActivePopup = true;
                            mIsShowingCurve = true;
                        }
                        if (lResult.transform.name == SolutionProduct.name && GetSolutionProduct(mCurrentSolution) != null)
                        {
                            TelverioLauncher.Instance.ActivePopup = true;
                            mIsShowingProduct = true;
                        }

                    }
                }
            }
        }


        //filtre son
        bool isHeavy = false;
        // The camera's position is tested against each zone; one hit is enough.
        for (int i = 0; i < FilterZones.Length; i++)
        {
            if (FilterZones[i].isInZone(Manager.camera.transform))
            {
                isHeavy = true;
                break;
            }
        }

        // The clip is switched only when the state changes, not every frame. PlaySound(false)
        // keeps the play position and does nothing if the sound is stopped.
        if (isHeavy && !mAudioFiltred)
        {
            mAudioFiltred = true;
            PlaySound(false);
        }
        else if (!isHeavy && mAudioFiltred)
        {
            mAudioFiltred = false;
            PlaySound(false);
        }

        //Gestion du Nav connexion
        Manager.mNavigation.AudioFiltred = mAudioFiltred;

        // S steps to the next solution and wraps around, e.g. with 3 solutions, 2 goes to 0; it
        // forces the filtered clip and restarts it from the beginning.
        if (Input.GetKeyUp(KeyCode.S))
        {
            mCurrentSolution++;
            if (mCurrentSolution >= GetSolutionCount())
            {
                mCurrentSolution = 0;
            }

            DisplaySolution();

            mAudioFiltred = true;
            PlaySound(true);
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {
            DisableManager();
        }

        // P toggles Audio1 directly, without changing which clip is selected.
        if (Input.GetKeyUp(KeyCode.P))
        {
            if (!Audio1.isPlaying)
            {
                Audio1.Play();
            }
            else
            {
                Audio1.Stop();
            }
        }

        if (TelverioLauncher.Instance.debugTelverio)
        {
            if (Input.GetKeyUp(KeyCode.C))
            {
                UnLoad();
            }
        }


    }

    /// <summary>
    /// Destroys every cached texture and clip but empties only the product and clip tables.
    /// </summary>
    public void UnLoad()
    {
        // clean the memory
        foreach (Texture2D lDesc in mSolutionDescs.Values)
        {
            // The description, curve and icon tables keep their destroyed entries; Unity's
            // overloaded == makes a destroyed texture equal null, so the getters reload it on next
            // use.
            Destroy(lDesc);
        }
        foreach (Texture2D lCurve in mSolutionCurves.Values)
        {
            Destroy(lCurve);
        }

        foreach (Texture2D lProduct in mSolutionProducts.Values)
        {
            Destroy(lProduct);
        }
        mSolutionProducts.Clear();

        foreach (Texture2D lIcon in mSolutionIcons.Values)
        {
            Destroy(lIcon);
        }

        foreach (AudioClip lSound in mAudioClips.Values)
        {
            Destroy(lSound);
        }
        mAudioClips.Clear();
    }

    /// <summary>
    /// Display Messages on the screen
    /// </summary>
    private void OnGUI()
    {
        // Nothing is drawn while a level is loading.
        if (!Application.isLoadingLevel)
        {
            // The listener is enabled only between EnableManager and DisableManager, so the popups
            // and debug label appear only then.
            if (Listener.enabled)
            {
                if (mIsShowingCurve)
                {
                    Vector2 lsize = CurveSize.ToVector2();
                    TelverioLauncher.Instance.DisplayPopup(GetSolutionCurve(mCurrentSolution), lsize, false, new Rect(0.903f, 0.051f, 0.0654f, 0.0625f));
                }
                
                if (mIsShowingProduct)
                {
                    Vector2 lsize = ProductSize.ToVector2();
                    TelverioLauncher.Instance.DisplayPopup(GetSolutionProduct(mCurrentSolution), lsize, false, new Rect(0.903f, 0.051f, 0.0654f, 0.0625f));
                }

                // Display Music Name
                if (TelverioLauncher.Instance.debugTelverio)
                {
                    if (Audio1.isPlaying)
                    {
                        string lSoundName;
                        if (mAudioFiltred)
                        {
                            // Uses the same three indices as PlaySound, so the label names the
                            // clip that should be playing.
                            lSoundName = AudioSolutions[mCurrentAudio].Filtred[mCurrentSolution].name;
                        }
                        else
                        {
                            lSoundName = AudioSolutions[mCurrentAudio].Original.name;
                        }
                        GUI.Label(new Rect(300, 300, 1000, 20), lSoundName);
                    }
                }
            }


            //Logo de chargement des sons
            if (!mSoundsLoaded)
            {
                // Centres a 160x23 label; e.g. on a 1024x768 screen it sits at (432, 372.5).
                Vector2 lsize = new Vector2(160, 23);
                Vector2 lPos = new Vector2((Screen.width - lsize.x) / 2, (Screen.height - lsize.y) / 2);

                string texte = string.Empty;

                // A language code that matches none of these leaves the label empty.
                if (TelverioLauncher.Instance.CurrentLanguage == "Fr")
                {
                    texte = "Veuillez patienter...";
                }
                if (TelverioLauncher.Instance.CurrentLanguage == "En")
                {
                    texte = "Please wait...";
                }
                if (TelverioLauncher.Instance.CurrentLanguage == "It")
                {
                    texte = "Si prega di attendere ...";
                }
                if (TelverioLauncher.Instance.CurrentLanguage == "Sp")
                {
                    texte = "Por favor, espere ...";
                }
                if (TelverioLauncher.Instance.CurrentLanguage == "Pt")
                {
                    texte = "Por favor, aguarde ...";
                }

                GUI.Label(new Rect(lPos.x, lPos.y, lsize.x, lsize.y), texte);
            }
        }
    }


    // Callback functions

    /// <summary>
    /// Called when the current cover displayed by the Solution display change
    /// </summary>
    /// <param name="pIndex"the index of the new cover displayed</param>
    public void CurrentCover(int pIndex)
    {
        // Cover-flow callback: it updates the description material and the model, then swaps the
        // clip at its current time if one is playing.
        mCurrentSolution = pIndex;
        SolutionsDescMat.mainTexture = GetSolutionDesc(mCurrentSolution);
        DisplaySolution();
        PlaySound(false);
    }
    /// <summary>
    /// Drops the cached textures so the getters reload them from the new language's folders, then
    /// rebuilds the cover-flow textures in solution order.
    /// </summary>
    public void CurrentLanguage()
    {
        if (mIsActivated)
        {
            mSolutionDescs.Clear();
            mSolutionIcons.Clear();
            mSolutionCurves.Clear();
            mSolutionProducts.Clear();
            SolutionsDescMat.mainTexture = GetSolutionDesc(mCurrentSolution);
            // Icones
            ArrayList lImgs = new ArrayList();
            for (int i = 0; i < GetSolutionCount(); i++)
            {
                Texture2D lIcon = GetSolutionIcon(i);
                lImgs.Add(lIcon);
            }
            SolutionsIcons.textures = lImgs.ToArray(typeof(Texture)) as Texture[];
            SolutionsIcons.Current = SolutionsIcons.Current;
        }
    }
    /// <summary>
    /// The popup is driven by the flags set in Update, so opening it needs nothing here.
    /// </summary>
    public void DisplayCurve()
    {
    }
    public void HideCurve()
    {
        mIsShowingCurve = false;
        mIsShowingProduct = false;
    }
    /// <summary>
    /// Enables the navigation into a solution.
    /// </summary>
    public void EnableNavigation()
    {
        Manager.ActivateNavigationInPlace();
    }
    /// <summary>
    /// Disables the navigation into a solution.
    /// </summary>
    public void DisableNavigation()
    {
        Manager.DesactivateNavigation();
    }

    /// <summary>
    /// Enables the manager.
    /// </summary>
    public void EnableManager()
    {
        // Update callback functions
        CoverFlowHandler lCoverHandler = GetComponent<CoverFlowHandler>();
        // These callbacks are cleared in DisableManager, so an inactive manager ignores the cover
        // flow.
        lCoverHandler.SetCurrentCover = CurrentCover;
        lCoverHandler.HandleStartCover = DisableNavigation;
        lCoverHandler.HandleStopCover = EnableNavigation;

        SolutionsIcons.enabled = true;
        // Init runs before CurrentLanguage, which then assigns the icon textures and sets Current.
        SolutionsIcons.Init();
        CurrentLanguage();

        Listener.enabled = true;
        Audio1.enabled = true;
        // Covers a call made before Start has set the default button.
        if (mCurrentAudio < 0)
        {
            mCurrentAudio = 1;
        }
        // If the selected clip is not loaded yet, PlaySound only records the request.
        PlaySound(true);

        Manager.ActivateCamera();

        mIsActivated = true;

        TelverioLauncher.Instance.CurrentCamera = Manager;

        // Only a scene with the menu bar object gets told the loaded level's name.
        iPadMenuBarGUI lSelectorController = (iPadMenuBarGUI)FindObjectOfType(typeof(iPadMenuBarGUI));
        if (lSelectorController)
        {
            // 2 collectors possible : "Timbres" or "Typos"
            lSelectorController.SetCurrentCatalog(Application.loadedLevelName);
        }
        else
        {
            // 1 collector possible : "Solo_Typo"
        }


        

     }
    
    /// <summary>
    /// Disables the manager.
    /// </summary>
    public void DisableManager()
    {
        mIsActivated = false;

        // StopSound also clears the pending request, so a clip that finishes loading later does
        // not start.
        StopSound();
        Listener.enabled = false;
        Audio1.enabled = false;

        Manager.DesactivateNavigation();

        SolutionsIcons.enabled = false;
        
        // Update callback functions
        CoverFlowHandler lCoverHandler = GetComponent<CoverFlowHandler>();
        lCoverHandler.SetCurrentCover = null;
        lCoverHandler.HandleStartCover = null;
        lCoverHandler.HandleStopCover = null;
    }

    /// <summary>
    /// Displays the solution.
    /// </summary>
    protected void DisplaySolution()
    {
        // The current index is mapped to its solution name, and that name selects the
        // configuration entry.
        ConfigurationManager.CatalogSolution lSol = TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Types[name].Solutions[GetSolutionName(mCurrentSolution)];

        if (Type == TelverioTools.SceneType.TYPOGRAPHY_3D)
        {
            // GameObject.Find with "Root/Model" finds the model by hierarchy path; every renderer
            // under the root is hidden first, and then the chosen model is shown.
            string path = SolutionsRoot.name + "/" + lSol.ModelName;
            GameObject lObject = GameObject.Find(path);
            DisplayGameObject(SolutionsRoot, false);
            DisplayGameObject(lObject, true);
        }
    }

    protected void DisplayGameObject(GameObject pGame, bool pValue)
    {
        // GetComponentsInChildren includes pGame itself and, by default, skips inactive objects.
        Renderer[] lRenderers = pGame.GetComponentsInChildren<Renderer>();
        foreach (Renderer lRenderer in lRenderers)
        {
            lRenderer.enabled = pValue;
        }
    }

    /// <summary>
    /// Creates a sound URL.
    /// </summary>
    /// <returns>The sound URL.</returns>
    /// <param name="pSoundPath">Sound path.</param>
    /// <param name="pSoundName">Sound name.</param>
    protected string CreateSoundURL(string pSoundPath, string pSoundName)
    {
        // On Android a file inside the package can't be read through a file URL, so it is copied
        // once to the temporary cache and served from there.
        if (Application.platform == RuntimePlatform.Android)
        {
            string lNomFichier = pSoundName + ".mp3";
            // Path.GetDirectoryName drops the trailing slash, and the part after '!' is kept, e.g.
            // "/assets/Telverio/Catalogue/C/Commun/Sons" appended to the cache path.
            string lRepDest = Application.temporaryCachePath + Path.GetDirectoryName(pSoundPath).Split('!')[1] + "/";
            // A file already in the cache is not downloaded again on later runs.
            if (!File.Exists(lRepDest + lNomFichier))
            {
                WWW lLoader = new WWW(pSoundPath + lNomFichier);
                while (!lLoader.isDone)
                {
                    // Note : attention on bloque là pendant le chargement...
                    // c'est pas très joli...
                }
                if (!Directory.Exists(lRepDest))
                {
                    Directory.CreateDirectory(lRepDest);
                }
                File.WriteAllBytes(lRepDest + lNomFichier, lLoader.bytes);
            }
            pSoundPath = lRepDest;
        }
        return "file://" + pSoundPath + pSoundName + ".mp3";
    }

    /// <summary>
    /// Loads the sound.
    /// </summary>
    /// <param name="pSoundURLs">Sounds to load per key</param>
    private IEnumerator LoadSound(IDictionary<string, string> pSoundURLs)
    {
        // Loads sequentially: each yield waits for one download before the next starts.
        mSoundsLoaded = false;
        foreach (KeyValuePair<string, string> lSound in pSoundURLs)
        {
            // this part of code follows the guidelines
            // the goal is to not cook the cpu with concurrency
            WWW www = new WWW(lSound.Value);
            www.threadPriority = ThreadPriority.High;
            yield return www;
            // An error is only logged, and a clip is still taken from the result and stored under
            // the key.
            if (www.error != null)
            {
                Debug.LogError(www.error);
            }
            // Unity 4.2 : http://docs.unity3d.com/Documentation/ScriptReference/WWW.GetAudioClip.html
            switch(Application.platform)
            {
              // iOS decodes with AUDIOQUEUE; the editors and every other platform use MPEG. The
              // clip is created as 3D and not streamed.
              case RuntimePlatform.WindowsEditor:
              case RuntimePlatform.OSXEditor:
                  mAudioClips[lSound.Key] = www.GetAudioClip(true, false, AudioType.MPEG);
                  break;
              case RuntimePlatform.IPhonePlayer:
                  mAudioClips[lSound.Key] = www.GetAudioClip(true, false, AudioType.AUDIOQUEUE);
                  break;
              default:
                  mAudioClips[lSound.Key] = www.GetAudioClip(true, false, AudioType.MPEG);
                  break;
            }
            // unlock the cache
            www = null;

            // Plays the clip now if PlaySound asked for it while it was still loading.
            if (lSound.Key == mResquestClip)
            {
                PlayClip(mAudioClips[lSound.Key]);
            }
        }

        // Runs only after the whole list is loaded; mSoundsLoaded becomes true after
        // EnableManager, so the wait label stays up until then.
        Manager.OpenManager(CameraManager.Transition.Open);
        EnableManager();
        mSoundsLoaded = true;
    }

    /// <summary>
    /// Single-entry load at low priority; it stores the clip and serves a pending request the same
    /// way, but does not touch mSoundsLoaded or enable the manager.
    /// </summary>
    private IEnumerator LoadSound(KeyValuePair<string, string> lSound)
    {
        {
            // this part of code follows the guidelines
            // the goal is to not cook the cpu with concurrency
            WWW www = new WWW(lSound.Value);
            www.threadPriority = ThreadPriority.Low;
            yield return www;
            if (www.error != null)
            {
                Debug.LogError(www.error);
            }
            // Unity 4.2 : http://docs.unity3d.com/Documentation/ScriptReference/WWW.GetAudioClip.html
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                    mAudioClips[lSound.Key] = www.GetAudioClip(true, false, AudioType.MPEG);
                    break;
                case RuntimePlatform.IPhonePlayer:
                    mAudioClips[lSound.Key] = www.GetAudioClip(true, false, AudioType.AUDIOQUEUE);
                    break;
                default:
                    mAudioClips[lSound.Key] = www.GetAudioClip(true, false, AudioType.MPEG);
                    break;
            }
            // unlock the cache
            www = null;

            if (lSound.Key == mResquestClip)
            {
                PlayClip(mAudioClips[lSound.Key]);
            }
        }
    }

    /// <summary>
    /// Plays the sound.
    /// </summary>
    /// <param name="pFromStart">If set to <c>true</c> play from start.</param>
    protected void PlaySound(bool pFromStart)
    {
        // Without pFromStart, nothing happens unless a sound is already playing, so a zone change
        // never starts a stopped sound.
        if (pFromStart || Audio1.isPlaying)
        {
            string lSound;
            if (mAudioFiltred)
            {
                ConfigurationManager.CatalogSolution lSol = TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Types[name].Solutions[GetSolutionName(mCurrentSolution)];
                // Builds the same prefix-plus-name key that Start used to load the filtered files.
                lSound = lSol.SoundPrefix + AudioButtons[mCurrentAudio].SoundName;
            }
            else
            {
                lSound = AudioButtons[mCurrentAudio].SoundName;
            }

            if (!mAudioClips.ContainsKey(lSound))
            {
                // The current clip keeps playing until LoadSound delivers the requested one.
                mResquestClip = lSound;
            }
            else
            {
                // The old time is kept so the variant resumes at the same point, e.g. an original
                // at 12.5 s switches to the filtered clip at 12.5 s.
                float lLastTime = Audio1.time;
                Audio1.Stop();
                Audio1.time = 0;

                Audio1.clip = mAudioClips[lSound];

                Debug.Log("IS playing : " + lSound);

                if (!pFromStart)
                {
                    Audio1.time = lLastTime;
                }
                Audio1.loop = true;
                Audio1.Play();
            }
        }
    }

    public void StopSound()
    {
        // An empty string matches no load key, so no clip still loading will start by itself.
        mResquestClip = string.Empty;
        Audio1.Stop();
        Audio1.time = 0;
    }
    protected void PlayClip(AudioClip pClip)
    {
        // Resumes at the previous time; after StopSound that time is 0, so a newly selected button
        // starts from the beginning.
        float lLastTime = Audio1.time;
        Audio1.Stop();
        Audio1.time = 0;

        Audio1.clip = pClip;

        Debug.Log("IS playing : " + mResquestClip + " from start : " + Audio1.time);
        Audio1.time = lLastTime;
        Audio1.loop = true;
        Audio1.Play();

        mResquestClip = string.Empty;
    }

    /// <summary>
    /// Gets the name of current solution.
    /// </summary>
    /// <returns>The solution name.</returns>
    /// <param name="pSolutionID">Solution ID index to consider</param>
    public string GetSolutionName(int pSolutionID)
    {
        // An index past the end returns an empty name, but a negative one is not checked.
        if (pSolutionID < mSolutionsList.Count)
        {
            return mSolutionsList[pSolutionID] as string;
        }
        return string.Empty;
    }

    /// <summary>
    /// Gets the solution count.
    /// </summary>
    /// <returns>The solution count.</returns>
    public int GetSolutionCount()
    {
        return mSolutionsList.Count;
    }
    /// <summary>
    /// On a cache miss it allocates a DescriptionSize texture, fills it from
    /// Description/&lt;language&gt;/&lt;DescriptionPath&gt; and caches it under the solution name.
    /// </summary>
    public Texture2D GetSolutionDesc(int pSolutionIndex)
    {
        string lSolutionName = GetSolutionName(pSolutionIndex);
        Texture2D lTexture = mSolutionDescs[lSolutionName] as Texture2D;
        if (lTexture == null)
        {
            lTexture = new Texture2D(DescriptionSize.Width, DescriptionSize.Height, TextureFormat.RGB24, false);


            ConfigurationManager.CatalogSolution lSol = TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Types[name].Solutions[lSolutionName];

            string path = pathPlatform + "/Catalogue/" + mCatalogName + "/" + name + "/Textures/Description/";
            // on charger en prenant en compte la langue
            TelverioTools.LoadTexture(path + TelverioLauncher.Instance.CurrentLanguage + "/" + lSol.DescriptionPath, lTexture);
            
            mSolutionDescs[lSolutionName] = lTexture;
        }

        return lTexture;
    }

    /// <summary>
    /// Gets the solution curve.
    /// </summary>
    /// <returns>The output solution curve.</returns>
    /// <param name="pSolutionIndex">The current solution index.</param>
    public Texture2D GetSolutionCurve(int pSolutionIndex)
    {
        // On a cache miss it allocates a 64x64 texture, fills it from Curve/<language>/<CurvePath>
        // and caches it.
        string lSolutionName = GetSolutionName(pSolutionIndex);
        Texture2D lTexture = mSolutionCurves[lSolutionName] as Texture2D;
        if (lTexture == null)
        {
            lTexture = new Texture2D(64, 64, TextureFormat.RGB24, false);
            ConfigurationManager.CatalogSolution lSol = TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Types[name].Solutions[lSolutionName];
            string path = pathPlatform + "/Catalogue/" + mCatalogName + "/" + name + "/Textures/Curve/";
            // on charger en prenant en compte la langue
            TelverioTools.LoadTexture(path + TelverioLauncher.Instance.CurrentLanguage + "/" + lSol.CurvePath, lTexture);

            mSolutionCurves[lSolutionName] = lTexture;
        }
        return lTexture;
    }

    /// <summary>
    /// Same scheme as the curve getter, using the PlusProduct folder and ContainsKey for the
    /// Dictionary cache.
    /// </summary>
    public Texture2D GetSolutionProduct(int pSolutionIndex)
    {
        string lSolutionName = GetSolutionName(pSolutionIndex);
        if (mSolutionProducts.ContainsKey(lSolutionName))
        {
            return mSolutionProducts[lSolutionName];
        }

        Texture2D lTexture = new Texture2D(64, 64, TextureFormat.RGB24, false);

        ConfigurationManager.CatalogSolution lSol = TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Types[name].Solutions[lSolutionName];
        string path = pathPlatform + "/Catalogue/" + mCatalogName + "/" + name + "/Textures/PlusProduct/";
        // on charger en prenant en compte la langue
        TelverioTools.LoadTexture(path + TelverioLauncher.Instance.CurrentLanguage + "/" + lSol.ProductPath, lTexture);

        mSolutionProducts[lSolutionName] = lTexture;
        return lTexture;
    }

    /// <summary>
    /// On a cache miss it allocates a 256x256 texture, fills it from
    /// Thumbnail/&lt;language&gt;/&lt;IconPath&gt; and caches it.
    /// </summary>
    public Texture2D GetSolutionIcon(int pSolutionIndex)
    {
        string lSolutionName = GetSolutionName(pSolutionIndex);
        Texture2D lTexture = mSolutionIcons[lSolutionName] as Texture2D;
        if (lTexture == null)
        {
            lTexture = new Texture2D(256, 256, TextureFormat.RGB24, false);

            ConfigurationManager.CatalogSolution lSol = TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Types[name].Solutions[lSolutionName];
            string path = pathPlatform + "/Catalogue/" + mCatalogName + "/" + name + "/Textures/Thumbnail/";
            TelverioTools.LoadTexture(path + TelverioLauncher.Instance.CurrentLanguage + "/" + lSol.IconPath, lTexture);

            mSolutionIcons[lSolutionName] = lTexture;
        }

        return lTexture;
    }
}
