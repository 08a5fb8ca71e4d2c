/*
 * Drives a cover-flow carousel: a row of planes shows a window of textures centred on the current
 * index. Dragging across the pick plane bends the row by sampling the CoverFlow animation clip at
 * a time that depends on the drag. Update reads touch or mouse input and starts a drag only when a
 * press hits planPick. It accumulates horizontal movement into varNormX and steps the current
 * index when varNormX passes an edge or on release. Index changes and drag starts and stops are
 * reported to each handler in Handlers through its delegates, skipping null ones.
 */
using UnityEngine;


public class CoverFlow : MonoBehaviour 
{
	public bool deplaceGo = false ;
	public Transform[] plans ;
	public Texture[] textures ;
	public Texture TextVide ;
	public int vitesse = 5 ;
	public float seuilX = 30 ;
	public Animation anim ;
	private Vector3 varMouse ;
	private Vector3 oldMousePos ;
	/// <summary>
	/// Drag offset expressed as a clip time: 0.5 is the rest pose, and a value below 0 or above 1
	/// steps the index.
	/// </summary>
	private float varNormX ;
	/// <summary>
	/// Index of the plane that shows the current texture; Init sets it to 3.
	/// </summary>
	private int idMiddle ;
	private int cur ;
	private bool isClickDown ;
	private bool isClick ;
	private bool isClickUp ;

	// Inform about current texture
	public int Current 
	{
		get { 
			return cur; 
		}
		// Setting Current redraws the planes and notifies the handlers.
		set { 
			cur = value; 
			InitializedPlane();
		}
	}
		
	private Vector3 clickPosition ;
	public int nbPixel ;
    public Transform planPick ;

    public Camera curCam;

    public CoverFlowHandler[] Handlers ;

    private int suiv ;
    private int prec ;

    private bool coverflowMode;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        this.idMiddle = 3 ;
        this.cur = 0 ;
        InitializedPlane();
    }

    public void ReloadTexture()
    {
        for(int i = 0; i < this.plans.Length; i++)
		{
			// Plane i shows textures[cur - (idMiddle - i)]. Example with cur 0 and idMiddle 3:
			// planes 0 to 2 map to indices -3 to -1 and get TextVide, plane 3 shows textures[0]
			// and plane 4 shows textures[1].
			if(cur-(this.idMiddle-i) < this.textures.Length && cur-(this.idMiddle-i) >= 0)
			{
               this.plans[i].renderer.material.mainTexture = this.textures[cur-(this.idMiddle-i)] ;
            }
            else
			{
                this.plans[i].renderer.material.mainTexture = this.TextVide ;
			}
		}
    }
    public void HideCoverFlow()
    {
        for (int i = 0; i < this.plans.Length; i++)
        {
            this.plans[i].renderer.enabled = false;
        }
    }

    public void ShowCoverFlow()
    {
        for (int i = 0; i < this.plans.Length; i++)
        {
            this.plans[i].renderer.enabled = true;
        }
    }

    protected void InitializedPlane()
    {
        this.ReloadTexture();
        // Enabling the state, sampling and then disabling it poses the planes at the clip's
        // midpoint without letting the animation play on.
        this.anim["CoverFlow"].normalizedTime = 0.5f;
        this.anim["CoverFlow"].enabled = true;
        this.anim.Sample() ;
        this.anim["CoverFlow"].enabled = false;
        this.varNormX = 0.5f;

        foreach(CoverFlowHandler coverHandler in Handlers)
        {
            if (coverHandler.SetCurrentCover != null)
            {
                coverHandler.SetCurrentCover(this.cur);
            }
        }
    }

    /// <summary>
    /// Wraps val + i into the range 0 to mod-1. Example: val 0, i -1, mod 5 gives 4; val 4, i 1,
    /// mod 5 gives 0.
    /// </summary>
    private int rol (int val, int i, int mod) {
        int res;
        if (val + i < 0)
        {
            res = mod + (val + i);
        }
        else
        {
            res = (val + i) % mod;
        }
        return res;
    }

    private void changeTexture(float varNormX)
	{
		// A negative offset (drag to the left) moves to the next texture, and any other offset
		// moves to the previous one. Both are clamped to the ends of the array.
		if(varNormX < 0)
		{
            this.cur = Mathf.Min(this.cur += 1, this.textures.Length - 1);
		}
		else
		{
            this.cur = Mathf.Max(this.cur -= 1, 0);
		}

        foreach(CoverFlowHandler coverHandler in Handlers)
        {
            if (coverHandler.SetCurrentCover != null)
            {
                coverHandler.SetCurrentCover(this.cur);
            }
        }

		for(int i = 0; i < this.plans.Length; i++)
		{
			if(cur-(this.idMiddle-i) < this.textures.Length && this.cur-(this.idMiddle-i) >= 0)
			{
				this.plans[i].renderer.material.mainTexture = this.textures[cur-(this.idMiddle-i)] ;
			}
			else
			{
				this.plans[i].renderer.material.mainTexture = this.TextVide ;
			}
		}
	}
    void OnDisable()
    {
        // Clears the references held in textures; the array keeps its length.
        for (int i = 0; i < this.textures.Length; i++)
        {
            this.textures[i] = null;
        }
    }
	void Update()
	{
		if(TelverioLauncher.Instance.EnableIHM == true)
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// Only the first touch is read. A touch that ends this frame clears isClick and
				// sets isClickUp.
				if( Input.touchCount > 0 )
				{
					this.isClick = true ;
					this.isClickUp = false ;
					this.isClickDown = false ;
					
					if(Input.GetTouch(0).phase == TouchPhase.Began)
					{
						this.isClickDown = true ;
					}
					if(Input.GetTouch(0).phase == TouchPhase.Ended)
					{
						this.isClickUp = true ;
						this.isClick = false ;
					}
					this.clickPosition = Input.GetTouch(0).position ;
				}
				else
				{
					this.isClick = false ;
					this.isClickUp = false ;
					this.isClickDown = false ;
				}
			}
			else
			{
            isClick = Input.GetMouseButton(0);
            isClickDown = Input.GetMouseButtonDown(0);
            isClickUp = Input.GetMouseButtonUp(0);
            clickPosition = Input.mousePosition;
			}

            Ray ray = this.curCam.ScreenPointToRay( this.clickPosition ) ;
            RaycastHit hit ;

            // A drag starts only when the press begins over an object within 100 units whose name
            // matches planPick's name.
            if( Physics.Raycast(ray, out hit, 100) )
            {
                if(hit.transform.name == this.planPick.name)
                {
                    if(this.isClickDown == true)
                    {
                        this.coverflowMode = true;
                        this.oldMousePos = clickPosition ;
                        foreach(CoverFlowHandler coverHandler in Handlers)
                        {
                            if (coverHandler.HandleStartCover != null)
                            {
                                coverHandler.HandleStartCover();
                            }
                        }
                    }
                }
            }
			
			if( this.isClick == true && coverflowMode == true)
			{
                   this.varMouse = this.clickPosition - this.oldMousePos ;
			
                   this.oldMousePos = this.clickPosition ;

					// Each pixel of horizontal movement adds 0.5 / seuilX, so with seuilX 30 a
					// 60-pixel drag to the right moves varNormX from 0.5 to 1.5. At the last
					// texture varNormX cannot go below 0.4, and at the first it cannot exceed 0.6,
					// so dragging past an end never crosses a step threshold.
					if(this.cur == this.textures.Length-1)
					{
					   varNormX = Mathf.Max(varNormX + 0.5f*varMouse.x/this.seuilX, 0.4f);
					}
					else if(this.cur == 0)
					{
					   varNormX = Mathf.Min(varNormX + 0.5f*varMouse.x/this.seuilX, 0.6f);
					}
					else
                    {
                        varNormX += 0.5f * varMouse.x / this.seuilX ;
                    }
					
				// Crossing an edge steps one texture and recentres, so a long drag can step
				// through several textures in turn.
				if(this.varNormX > 1f || this.varNormX < 0)
				{
					changeTexture(this.varNormX) ;
					this.varNormX = 0.5f ;
				}
					this.anim["CoverFlow"].normalizedTime = this.varNormX ;
					this.anim["CoverFlow"].enabled = true ;
					this.anim.Sample() ;
					this.anim["CoverFlow"].enabled = false ;
			}
			else if( this.isClickUp == true )
			{
				// On release, a drag that ended above 0.8 or below 0.2 still steps one texture
				// before the row snaps back to 0.5.
				if(this.varNormX > 0.8f)
				{
					changeTexture(1f) ;
				}
				if(this.varNormX < 0.2f)
				{
					changeTexture(-1f) ;
				}

                // This branch runs on any release, so the stop handlers fire even when the press
                // did not start on planPick.
                this.coverflowMode = false;

                foreach(CoverFlowHandler coverHandler in Handlers)
                {
                    if (coverHandler.HandleStopCover != null)
                    {
                        coverHandler.HandleStopCover();
                    }
                }

				this.varNormX = 0.5f ;
                this.anim["CoverFlow"].normalizedTime = this.varNormX ;
                this.anim["CoverFlow"].enabled = true ;
                this.anim.Sample() ;
                this.anim["CoverFlow"].enabled = false ;
			}
		}
	}
}
