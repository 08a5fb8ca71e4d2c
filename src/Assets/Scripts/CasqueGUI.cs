/*
 * Draws a rocking control: two arrow images and a background image stay upright while the Texte
 * button texture swings back and forth between 0 and 70 degrees around the button centre. Start
 * turns the screen-fraction rects into pixels inside the main camera's screen area and sets up
 * both animations. FixedUpdate advances the swing angle and slides the arrows outward along a
 * bounce curve. OnGUI calls Display on each GUI pass to draw the current state.
 */
using UnityEngine;


    /// <summary>
    /// Display GUI element for casque menu
    /// </summary>
    public class CasqueGUI : MonoBehaviour
    {
        public TelverioTools.IhmButton Texte;

        public Texture texteTex;
        public Texture imageTex;
        public Texture arrowLeftTex;
        public Texture arrowRightTex;

        /// <summary>
        /// Swing limits in degrees, set in Start to 0 and 70.
        /// </summary>
        private float startAngle;
        private float endAngle;

        /// <summary>
        /// stepAngle is the number of degrees added per fixed step; speedAngle is the number of
        /// fixed steps one swing takes.
        /// </summary>
        private float stepAngle;
        private float speedAngle;

        private float currentAngle;
        private float targetAngle;

        /// <summary>
        /// These rects hold fractions of the camera screen area until Start scales them to pixels.
        /// </summary>
        private Rect buttonRect = new Rect(0.453f, 0.818f, 0.094f, 0.167f);

        private Rect arrowLeftRect = new Rect(0.421f, 0.922f, 0.033f, 0.059f);
        private Rect arrowRightRect = new Rect(0.541f, 0.922f, 0.033f, 0.059f);

        /// <summary>
        /// pos is the arrow animation's progress from 0 to 1, advanced by step on each fixed step.
        /// </summary>
        private float pos;
        private float step;

        /// <summary>
        /// Rest and outward positions of the arrows, in pixels, which FixedUpdate interpolates
        /// between.
        /// </summary>
        private Vector2 startArrowLeft;
        private Vector2 endArrowLeft;

        private Vector2 startArrowRight;
        private Vector2 endArrowRight;
        
        void Start()
        {
            Rect screenArea = TelverioLauncher.Instance.MainCamera.ScreenSize;

            // Example: with a screen area at x 0 that is 1000 wide, x 0.453 becomes 453 pixels and
            // width 0.094 becomes 94.
            this.buttonRect.x = this.buttonRect.x * screenArea.width + screenArea.x ;
            this.buttonRect.y = this.buttonRect.y * screenArea.height + screenArea.y ;
            this.buttonRect.width = this.buttonRect.width * screenArea.width ;
            this.buttonRect.height = this.buttonRect.height * screenArea.height ;

            this.arrowLeftRect.x = this.arrowLeftRect.x * screenArea.width + screenArea.x ;
            this.arrowLeftRect.y = this.arrowLeftRect.y * screenArea.height + screenArea.y ;
            this.arrowLeftRect.width = this.arrowLeftRect.width * screenArea.width ;
            this.arrowLeftRect.height = this.arrowLeftRect.height * screenArea.height ;

            this.arrowRightRect.x = this.arrowRightRect.x * screenArea.width + screenArea.x ;
            this.arrowRightRect.y = this.arrowRightRect.y * screenArea.height + screenArea.y ;
            this.arrowRightRect.width = this.arrowRightRect.width * screenArea.width ;
            this.arrowRightRect.height = this.arrowRightRect.height * screenArea.height ;

            this.startAngle = 0 ;
            this.endAngle = 70f ;
            this.currentAngle = this.startAngle ;
            this.targetAngle = this.endAngle ;

            this.speedAngle = 75 * 2f ;
            // 70 degrees over 150 steps gives about 0.47 degrees per fixed step.
            this.stepAngle = ( this.targetAngle - this.currentAngle ) / this.speedAngle ;

            // 100 fixed steps make one arrow cycle.
            this.step = 1.0f/100.0f ;

            float percent = 0.3f ;
            this.startArrowLeft = new Vector2(this.arrowLeftRect.x, this.arrowLeftRect.y) ;
            // The left arrow ends 30% of its width further left and 30% of its height lower, since
            // GUI y grows downward. The right arrow mirrors this to the right.
            this.endArrowLeft = new Vector2( this.arrowLeftRect.x - this.arrowLeftRect.width * percent,
                                             this.arrowLeftRect.y + this.arrowLeftRect.height * percent) ;
            
            this.startArrowRight = new Vector2(this.arrowRightRect.x, this.arrowRightRect.y) ;
            this.endArrowRight = new Vector2( this.arrowRightRect.x + this.arrowRightRect.width * percent,
                                             this.arrowRightRect.y + this.arrowRightRect.height * percent) ;
        }

        void OnGUI()
        {
            Display();
        }

        /// <summary>
        /// Display the GUI
        /// </summary>
        public void Display()
        {
            // Saved so that the rotation below affects only the Texte label and not GUI drawn
            // afterwards.
            Matrix4x4 backupMatrix = GUI.matrix;

            GUI.Label(arrowLeftRect, arrowLeftTex, new GUIStyle());
            GUI.Label(arrowRightRect, arrowRightTex, new GUIStyle());

            GUI.Label(this.buttonRect, imageTex, new GUIStyle());
            
            // Rotates GUI.matrix by currentAngle about the button centre; labels drawn before this
            // call stay upright.
            GUIUtility.RotateAroundPivot(this.currentAngle, new Vector2(this.buttonRect.x + this.buttonRect.width / 2f, this.buttonRect.y + this.buttonRect.height / 2f));

            GUI.Label(this.buttonRect, Texte.Button.GetCurrentTexture(), new GUIStyle());
            
            GUI.matrix = backupMatrix;
        }

        // Animate the titles to sign the volume on/off is available
        void FixedUpdate()
        {
            this.currentAngle += this.stepAngle;

            this.pos += step ;
            this.arrowLeftRect.x = Mathf.Lerp(this.startArrowLeft.x, this.endArrowLeft.x, Out(pos)) ;
            this.arrowLeftRect.y = Mathf.Lerp(this.startArrowLeft.y, this.endArrowLeft.y, Out(pos)) ;
            
            this.arrowRightRect.x = Mathf.Lerp(this.startArrowRight.x, this.endArrowRight.x, Out(pos)) ;
            this.arrowRightRect.y = Mathf.Lerp(this.startArrowRight.y, this.endArrowRight.y, Out(pos)) ;


            // Once the angle reaches 69.9, the step is recomputed toward 0. Once it falls to 0.1,
            // it is recomputed toward 70. Each swing spans speedAngle steps, so the button rocks
            // back and forth.
            if (this.currentAngle >= this.endAngle - 0.1)
            {
                this.targetAngle = this.startAngle;
                this.stepAngle = (this.targetAngle - this.currentAngle) / this.speedAngle;
            }
            else if (this.currentAngle <= this.startAngle + 0.1)
            {
                this.targetAngle = this.endAngle;
                this.stepAngle = (this.targetAngle - this.currentAngle) / this.speedAngle;
            }

            // After 100 steps pos passes 1, and the arrows jump back to their rest positions to
            // start again.
            if( this.pos > 1 )
            {
                this.pos = 0 ;
            }
        }

        // Animation of the button in function of time
        private float Out(float time)
        {
            // Bounce ease-out made of four quadratic arcs mapping 0 to 0 and 1 to 1. The later
            // arcs dip only to 0.75, 0.9375 and 0.984375 as ever smaller rebounds; for example,
            // Out(0.2) = 7.5625 × 0.04 ≈ 0.30.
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
    }
