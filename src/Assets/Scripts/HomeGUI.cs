/*
 * Shows three localized title images on the home screen and drops two of them in from above the
 * top edge with a bouncing motion, repeating after a pause. Start picks the platform's asset
 * folder and sets UpdateImages as the language-change callback, so the textures are reloaded and
 * resized when the language changes. OnGUI draws the images at their relative positions, and
 * FixedUpdate animates the y positions of Home and Photo.
 */
using UnityEngine;


    public class HomeGUI : LanguageHandler
    {
        // Positions of the Welcome, Home and Photo panels
        public TelverioTools.RelativePosition WelcomePosition;
        public TelverioTools.RelativePosition HomePosition;
        public TelverioTools.RelativePosition PhotoPosition;
        public float timeToPlay = 5f; // in sec

        private Texture2D Welcome;
        private Texture2D Home;
        private Texture2D Photo;

        /// <summary>
        /// Animation progress; step is 1/150, so one drop takes 150 fixed steps.
        /// </summary>
        private float pos;
        private float step;

        /// <summary>
        /// Y positions in pixels: each start is minus the image height, just above the top edge,
        /// and each end is the configured y.
        /// </summary>
        private float startHome;
        private float endHome;

        private float startPhoto;
        private float endPhoto;

        private bool mLoading;

        private float elpasedtime ;

        protected string pathPlatform;

        /// <summary>
        /// Frees the textures created in UpdateImages.
        /// </summary>
        void OnDisable()
        {
            DestroyImmediate(Welcome);
            DestroyImmediate(Home);
            DestroyImmediate(Photo);
        }

        void Start()
        {
            // The root folder must be chosen before UpdateImages runs, because it prefixes every
            // image path. On Android the files are read from inside the packaged archive through a
            // jar URL.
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

            // Image intialization
            this.Welcome = null;
            this.Home = null;
            this.Photo = null;

            mLoading = false;

            //Register the LanguageChanged-event
            this.LanguageChanged = new LanguageFunction(this.UpdateImages);

            // The callback is assigned before the handler is added to the launcher.
            TelverioLauncher.Instance.AddLanguageHandler(this);

            UpdateImages();

            this.step = 1.0f/150.0f ;
        }

        void OnGUI()
        {
            // Skips drawing while UpdateImages is replacing the textures.
            if(!mLoading)
            {
                GUI.Label(HomePosition.Position, this.Home, GUIStyle.none);
                GUI.Label(WelcomePosition.Position, this.Welcome, GUIStyle.none);
                GUI.Label(PhotoPosition.Position, this.Photo, GUIStyle.none);
            }
        }

        // Animate the Home and Photo titles
        void FixedUpdate()
        {
            this.pos += step ;
            this.HomePosition.setY(Mathf.Lerp(startHome, endHome, Out(pos))) ;
            
            this.PhotoPosition.setY(Mathf.Lerp(startPhoto, endPhoto, Out(pos))) ;

            // After the drop completes, elpasedtime accumulates fixed time, and the drop restarts
            // from above once timeToPlay seconds (5 by default) have passed.
            if( this.pos >= 1 )
            {
                this.elpasedtime += Time.fixedDeltaTime ;
                if(this.elpasedtime > this.timeToPlay)
                {
                    this.pos = 0 ;
                    this.elpasedtime = 0 ;
                }  
            }
        }

        // Animation of the button in function of time
        private float Out(float time)
        {
            // Bounce ease-out over 0 to 1: Out(0) is 0, Out(1) is 1, and Out(0.2) = 7.5625 × 0.04
            // ≈ 0.30.
            if (time < (1f / 2.75f))
            {
                return 7.5625f * time * time;
            }
            else if (time < (2f / 2.75f))
            {
                time -= (1.5f / 2.75f);
                return 7.5625f * time * time + 0.75f;
            }
            else if (time < (2.5f / 2.75f))
            {
                time -= (2.25f / 2.75f);
                return 7.5625f * time * time + 0.9375f;
            }
            else
            {
                time -= (2.625f / 2.75f);
                return 7.5625f * time * time + 0.984375f;
            }
        }
    
        private void UpdateImages()
        {
            mLoading = true;

            Debug.Log("Home GUI new label");
            
            // Modification of welcome, home and photo textures with new translate
            Welcome = new Texture2D(64, 64, TextureFormat.ARGB32, false);
            // New 64x64 textures are passed to LoadTexture below for each file.
            Home = new Texture2D(64, 64, TextureFormat.ARGB32, false);
            Photo = new Texture2D(64, 64, TextureFormat.ARGB32, false);

            ConfigurationManager.IHMtextures textures = TelverioLauncher.Instance.ConfigManager.IHM;

            // Building of the path
            string path = pathPlatform
                       + "/IHM/Home/"
                       + TelverioLauncher.Instance.CurrentLanguage
                       + "/";

            // Loading local files
            TelverioTools.LoadTexture(path + textures.TitlePath, Welcome);
            TelverioTools.LoadTexture(path + textures.TitleCatalogPath, Home);
            TelverioTools.LoadTexture(path + textures.TitleScenarioPath, Photo);
            
            Rect screenArea = TelverioLauncher.Instance.MainCamera.ScreenSize;
            
            // Sizes each position from its loaded image and the screen area. The start and end
            // values below are read after this resize.
            WelcomePosition.updateSize(screenArea, Welcome);
            HomePosition.updateSize(screenArea, Home);
            PhotoPosition.updateSize(screenArea, Photo);

            // Recomputed on every language change, so each drop starts just above the top edge for
            // the new image height.
            this.startHome = -this.HomePosition.Position.height ;
            this.endHome = this.HomePosition.Position.y ;

            this.startPhoto = -this.PhotoPosition.Position.height ;
            this.endPhoto = this.PhotoPosition.Position.y ;

            mLoading = false;
        }
    
    }
