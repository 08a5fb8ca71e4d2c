using UnityEngine;


    /// <summary>
    /// GUI Component used to adapt the GUI to the device language
    /// </summary>
    public class LanguageGUI : MonoBehaviour
    {
		/// <summary>
		/// Total open or close time in seconds, shared across all buttons. Example: a fixed step of
		/// 0.02 s, a duration of 0.5 s and 4 languages give a step of 0.16 per fixed update.
		/// </summary>
		public float AnimationDuration;
        /// <summary>
        /// Structure to keep data about a language image
        /// </summary>
        [System.Serializable]
        public class LanguageButton
        {
            /// <summary>
            /// Constructor to initialize internal values
            /// </summary>
            public LanguageButton()
            {
                CurrentLang = null;
                LangOn = null;
                LangOff = null;
                LangCode = string.Empty;
            }

            private Rect mPosition;

            /// <summary>
            /// Position and size of the button
            /// </summary>
            public Rect Position
            {
                get
                {
                    return mPosition;
                }
                set
                {
                    mPosition = value;
                }
            }

            public void setX(float x)
            {
                mPosition.x = x;
            }
            public void setY(float y)
            {
                mPosition.y = y;
            }
            public void setWidth(float width)
            {
                mPosition.width = width;
            }
            public void setHeight(float height)
            {
                mPosition.height = height;
            }
            
            /// <summary>
            /// Image of the current language
            /// </summary>
            public Texture2D CurrentLang;
            /// <summary>
            /// Image used when user has selected button
            /// </summary>
            public Texture2D LangOn;
            /// <summary>
            /// Image used when user has not selected button
            /// </summary>
            public Texture2D LangOff;
            /// <summary>
            /// Key which identify language
            /// </summary>
            public string LangCode;
			
			/// <summary>
			/// Parks the button off screen and sizes it from LangOn, so LangOn must already be
			/// loaded.
			/// </summary>
			public void initialize()
			{
				Position = new Rect(-1000.0f,-1000.0f,LangOn.width,LangOn.height);
			}
        }

		protected Rect mReference;
		
		public TelverioTools.RelativePosition Button;

		private LanguageButton[] Languages;


        protected string pathPlatform;

        /// <summary>
        /// Represents the size of the language menu
        /// </summary>
        public Rect Reference
        {
            get
            {
                return mReference;
            }
            // Reads Languages[0], so it needs Start to have run and at least one language. The
            // stack is one LangOn wide and sits directly above mReference.y. Example: 4 buttons 50
            // px high with y = 600 give a stack from 400, 200 high.
            set
            {
                mReference = value;
                Button.updateSize(mReference, Languages[0].CurrentLang);

				float width = Languages[0].LangOn == null ? 0 : Languages[0].LangOn.width;
                float height = Languages[0].LangOn == null ? 0 : Languages.Length * Languages[0].LangOn.height;
				mStackRect = new Rect(Button.Position.x,mReference.y - height, width, height);
            }
        }

		
	/// <summary>
        /// Representing the stack position and size
        /// </summary>
        protected Rect mStackRect;

        /// <summary>
        /// Check if the user is on menu
        /// </summary>
        public bool isOnMenu
        {
            get
            {
				Rect screenArea = TelverioLauncher.Instance.MainCamera.ScreenSize;
		
				Vector3 vec = Input.mousePosition;
				vec.y = (vec.y / Screen.height) * screenArea.height - screenArea.y;
				vec.y = screenArea.height - vec.y;
				
				// False while the stack is closed or closing.
				return mStackRect.Contains(vec) && !mAnimClose;
            }
        }

        // Current selection to display it on top of the stack
		private int mCurrentSelection ;

		private float pos;
		private float step;
		private bool mLaunchAnim;
		private bool mAnimClose;
		private int mIndexAnim;

        // Awake use for persistence
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        // Use this for initialization
        void Start()
        {
            Debug.Log("AVANT LANGUE");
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

            // Initialization of language list
            this.Languages = new LanguageButton[TelverioLauncher.Instance.ConfigManager.Languages.Count];
            int i = 0;
            foreach (ConfigurationManager.Language lang in TelverioLauncher.Instance.ConfigManager.Languages)
            {
                Debug.Log(lang.Name);
                // Building of the path
                string path = pathPlatform
                             + "/IHM/Languages/"
                             + lang.Name
                             + "/";

                this.Languages[i] = new LanguageButton();
                // Each image is optional and an empty path leaves it null. Only a selected image
                // triggers initialize, which depends on it.
                if (lang.CurrentPath != string.Empty)
                {
                    this.Languages[i].CurrentLang = new Texture2D(64, 64, TextureFormat.ARGB32, false);
                    TelverioTools.LoadTexture(path + lang.CurrentPath, this.Languages[i].CurrentLang);
                }
                if (lang.SelectedPath != string.Empty)
                {
                    this.Languages[i].LangOn = new Texture2D(64, 64, TextureFormat.ARGB32, false);
                    TelverioTools.LoadTexture(path + lang.SelectedPath, this.Languages[i].LangOn);
					this.Languages[i].initialize();
                }
                if (lang.UnselectedPath != string.Empty)
                {
                    this.Languages[i].LangOff = new Texture2D(64, 64, TextureFormat.ARGB32, false);
                    TelverioTools.LoadTexture(path + lang.UnselectedPath, this.Languages[i].LangOff);
                }
                this.Languages[i].LangCode = lang.Name;

                i++;
            }

			// One step per button: the total duration is split across all buttons.
			this.step = (Time.fixedDeltaTime / AnimationDuration) ;
			this.step *= this.Languages.Length ;

			this.mLaunchAnim = false ;
			this.mAnimClose = true ;
			this.mIndexAnim = 0 ;

            //Get the current index
            SetCurrentSelection();
        }
        
		void Update()
		{
			Rect screenArea = TelverioLauncher.Instance.MainCamera.ScreenSize;
			
			Vector3 vec = Input.mousePosition;
			vec.y = (vec.y / Screen.height) * screenArea.height - screenArea.y;
			vec.y = screenArea.height - vec.y;

			// A click outside the open stack closes it.
			if(!mAnimClose && Input.GetMouseButtonDown(0) && !mStackRect.Contains(vec))
			{
				CloseStack() ;
			}
		}

		// Animate the buttons language when opening or closing
		void FixedUpdate()
		{
			// Opening animates from the last index down to 0, and each button slides up by one
			// slot. Closing goes from index 0 upward, sliding each button back and hiding it. The
			// animation ends when the index leaves the array.
			if(this.mLaunchAnim )
			{
				if(this.mAnimClose)
				{
					this.pos -= this.step ;
				}
				else
				{
					this.pos += this.step ;
				}

				// Clamping makes the exact comparisons with 1 and 0 below reliable.
				if(this.pos > 1)
				{
					this.pos = 1 ;
				}
				else if(this.pos < 0)
				{
					this.pos = 0 ;
				}
				
				this.AnimButton(this.mIndexAnim, this.pos) ;

				if(this.pos == 1)
				{
					this.mIndexAnim-- ;
					this.pos = 0 ;
				}
				else if(this.pos == 0)
				{
					this.HideButton(this.mIndexAnim) ;
					this.mIndexAnim++ ;
					this.pos = 1 ;
				}

				if(this.mIndexAnim == -1 || this.mIndexAnim == this.Languages.Length)
				{
					this.mLaunchAnim = false;
					this.mIndexAnim = 0 ;
				}
			}
		}

        // Get the current language
        void SetCurrentSelection()
        {
            // Falls back to the first language when the current one is not in the list.
            mCurrentSelection = 0;

            for (int i = 0; i < this.Languages.Length; i++)
            {
                if (this.Languages[i].LangCode == TelverioLauncher.Instance.CurrentLanguage)
                {
                    mCurrentSelection = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Open language list if user has clicked on it
        /// </summary>
        public void OpenStack()
        {
			if(this.mAnimClose)
			{
				this.mLaunchAnim = true ;
				this.mAnimClose = false ;
				this.mIndexAnim = this.Languages.Length - 1 ;
                this.pos = 0;
			}

		}

		public void CloseStack()
		{
			if(!this.mAnimClose){
				this.mLaunchAnim = true ;
				this.mAnimClose = true ;
				this.mIndexAnim = 0 ;
                this.pos = 1 ;
                // Re-enables main input, which CoverFlow checks before handling drags.
                TelverioLauncher.Instance.EnableIHM = true ;
			}
		}

        /// <summary>
        /// Display the GUI
        /// </summary>
        public void Display()
        {
			if(mLaunchAnim || !mAnimClose)
			{
            	for (int i = 0; i < this.Languages.Length; i++)
            	{
                	if (DisplayButton(Languages[i]))
                	{
                    	mCurrentSelection = i;
                	}
            	}
			}

			// While animating, the main button is drawn as a label so it cannot be clicked
			// mid-animation.
			if(this.mLaunchAnim)
			{
                GUI.Label(this.Button.Position, this.Languages[this.mCurrentSelection].CurrentLang, GUIStyle.none);
			}
			else
			{
				if(GUI.Button(this.Button.Position, this.Languages[this.mCurrentSelection].CurrentLang, GUIStyle.none))
				{
					if(this.mAnimClose)
						{
							OpenStack() ;
						}
					else
						{
							CloseStack() ;
						}
				}
			}
        }

        /// <summary>
        /// Display the specified language button
        /// </summary>
        /// <param name="button">Language button to display</param>
        bool DisplayButton(LanguageButton pButton)
        {
            bool isSelected = TelverioLauncher.Instance.CurrentLanguage
                                            == pButton.LangCode;
            if (GUI.Button(pButton.Position, isSelected ?  pButton.LangOn : pButton.LangOff, GUIStyle.none))
            {
				// The stack is closed before the language change, and returning true lets Display
				// record the new selection.
				CloseStack() ;

                //Change the language
                TelverioLauncher.Instance.ChangeLanguage(pButton.LangCode);
                return (true);
            }
            return (false);
        }

		/// <summary>
        /// Animate the language button at the indicated index and a the delta position
        /// </summary>
        /// <param name="pIndex">Index of the focus language button</param>
        /// <param name="pDeltaPos">Position of the language button responding to the step</param>
		void AnimButton(int pIndex, float pDeltaPos)
		{
			// N counts slots upward from the main button, so the last index sits just above it.
			// Example: with 3 languages, index 0 has N = 3 and moves from y - 2h to y - 3h.
			int N = this.Languages.Length - pIndex ;
			this.Languages[pIndex].setX(this.Button.Position.x) ;
			this.Languages[pIndex].setY(Mathf.Lerp(this.mReference.y-(N-1)*this.Languages[pIndex].Position.height, 
                                                    	this.mReference.y-N*this.Languages[pIndex].Position.height, 
                                                    	pDeltaPos));
		}

		/// <summary>
        /// Hide the language button at the indicated index
        /// </summary>
        /// <param name="pIndex">Index of the language button to focus</param>
		void HideButton(int pIndex)
		{
			// -1000 parks the button off screen, the same spot initialize uses.
			this.Languages[pIndex].setX(-1000) ;
			this.Languages[pIndex].setY(-1000) ;
		}
    }
