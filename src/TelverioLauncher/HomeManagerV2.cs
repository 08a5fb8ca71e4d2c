/*
 * Drives the home screen, where two clickable 3D buttons (house and photos) are tested with a
 * mouse raycast. A click either opens the first billboard's scene directly or grows the chosen
 * button while shrinking the other, then shows its billboard labels. Billboard clicks, from
 * BillboardHandler or a direct link, look up the billboard's stack in the launcher configuration
 * and load the matching scene. Catalog billboards get the current language appended to the scene
 * name. mIsActioned blocks clicks while a menu animation runs, mCurrentCamera tracks the active
 * CameraManager, and DisplayHome restores the starting layout and flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeManagerV2 : MonoBehaviour
{
	// Camera
	public CameraManager HomeCamera;
	/// <summary>
	/// Home button clicks are handled only while this equals HomeCamera.
	/// </summary>
	protected CameraManager mCurrentCamera;
	
	/// <summary>
	/// When set, a house click skips the menu animation and opens CatalogBillboards[0] directly, so
	/// that array needs at least one entry.
	/// </summary>
	public bool CatalogDirectLink;
	public Billboard2D[] CatalogBillboards;
	
	/// <summary>
	/// When set, a photos click opens ScenariosBillboards[0] directly through BillboardClick.
	/// </summary>
	public bool ScenarioDirectLink;
	public Billboard2D[] ScenariosBillboards;
	
	// Information
	public float TimeTransition;
	/// <summary>
	/// Used both as the iTween rotation time and as the wait before the house labels appear.
	/// </summary>
	public float HouseTimeTransition;
	
	//Objet et Data pour l'interaction
	public Animation HouseAnim;
	/// <summary>
	/// Center is the idle layout, Dest the enlarged pose and Minimize the shrunk pose used when the
	/// other menu is chosen; Dest and Minimize supply localPosition values.
	/// </summary>
	public Transform HouseButton;
	public Transform HouseButtonCenter;
	public Transform HouseButtonDest;
	public Transform HouseButtonMinimize;
	
	public Transform PhotosButton;
	public Transform PhotosButtonCenter;
	public Transform PhotosButtonDest;
	public Transform PhotosButtonMinimize;
	
	/// <summary>
	/// True from a non-direct click until the opening coroutine finishes, so Update ignores further
	/// clicks.
	/// </summary>
	protected bool mIsActioned;
	protected Vector3 mHouseRotation;
	
	/// <summary>
	/// True once that menu has finished opening; clicking its button again then only disables the
	/// scripts.
	/// </summary>
	protected bool mHouseMenu;
	protected bool mPhotoMenu;
	
	protected bool mInitialSelection;
	protected bool mCanDisplayCatalog;
	
	public bool DisplayCatalog
	{
		get { return mCanDisplayCatalog; }
	}
	
	void Start()
	{
		// set the function callback for clicking
		BillboardHandler _BillboardHandler = this.GetComponent<BillboardHandler>();
        // Requires a BillboardHandler on this GameObject; billboard clicks are routed to
        // BillboardClick.
        _BillboardHandler.HandleBillboardClick = BillboardClick;

        // Labels start hidden and appear only after a menu opens.
        HideHouseLabels();
        HidePhotosLabels();

        mCurrentCamera = HomeCamera;
        mHouseRotation = HouseButton.rotation.eulerAngles;

        mHouseMenu = false;
        mPhotoMenu = false;
        mIsActioned = false;
        mInitialSelection = true;
        mCanDisplayCatalog = false;

        // Publishes the home camera to the launcher and puts the menu bar into home mode before
        // the camera opens.
        TelverioLauncher.Instance.CurrentCamera = HomeCamera;
        TelverioLauncher.Instance.MenuBar.Mode = iPadMenuBarGUI.DisplayMode.HOME;

        HomeCamera.OpenManager(CameraManager.Transition.Open);
	}

    protected void OnDisable()
    {
    }

	void Update () {

		// Only a left press counts, while the home camera is active, the interface is enabled and
		// no menu animation is running.
		if(Input.GetMouseButtonDown(0) &&  mCurrentCamera == HomeCamera && TelverioLauncher.Instance.EnableIHM && !mIsActioned)
		{
			Ray lRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit lHit;
			// RaycastHit.transform is the hit collider's transform, or its rigidbody's, so the
			// collider must sit on the button itself to match.
			if(Physics.Raycast(lRay, out lHit, float.PositiveInfinity))
			{
				if(lHit.transform == HouseButton)
				{
					HomeGUI lHomeGUI = this.GetComponent<HomeGUI>();
					// HomeGUI and the photo stack script are disabled on any button hit, even when
					// that menu is already open.
					lHomeGUI.enabled = false;

                    StackPhotosScenario lHomeScript = PhotosButton.GetComponent<StackPhotosScenario>();
                    lHomeScript.enabled = false;

                    if (!mHouseMenu)
                    {
                        if (CatalogDirectLink)
                        {
                            HideHouseLabels();
                            HidePhotosLabels();
                            BillboardClickLanguage(CatalogBillboards [0]);
                        }
                        else
                        {
                            // Set before the coroutines start; both run in parallel, growing this
                            // button while shrinking the other, and ActivateHouseMenu clears the
                            // flag.
                            mIsActioned = true;
                            StartCoroutine(ActivateHouseMenu());
                            StartCoroutine(DesactivatePhotoMenu());
                        }
                    }
				}
				else if(lHit.transform == PhotosButton)
				{
					HomeGUI lHomeGUI = this.GetComponent<HomeGUI>();
					lHomeGUI.enabled = false;
                    StackPhotosScenario lHomeScript = PhotosButton.GetComponent<StackPhotosScenario>();
                    lHomeScript.enabled = false;
					if(!mPhotoMenu)
					{
                        if (ScenarioDirectLink)
                        {
                            HideHouseLabels();
                            HidePhotosLabels();
                            // Goes through BillboardClick, so the language suffix is added only if
                            // this billboard is also in CatalogBillboards.
                            BillboardClick(ScenariosBillboards [0]);
                        }
                        else
                        {
                            mIsActioned = true;
                            StartCoroutine(ActivatePhotoMenu());
                            StartCoroutine(DesactivateHouseMenu());
                        }
					}
				}
			}
		}			
	}
	
	public void DisplaySceneCatalog(CameraManager pNextManager)
	{
		// Returns early when the target camera is already showing, so a repeated request cannot
		// link a manager to itself.
		if(pNextManager.camera.enabled)
			return;
		
		pNextManager.PreviousManager = mCurrentCamera;
		mCurrentCamera.NextManager = pNextManager;
		mCurrentCamera.GotoNextManager(CameraManager.Transition.Close);
		mCurrentCamera = pNextManager;
        // Unlocks home clicks for when the user returns.
        mIsActioned = false;
	}
	
	public void DisplayScenario(string pScenarioName)
	{
		StartCoroutine(DisplayScenarioHelper(pScenarioName));
	}
	
	private IEnumerator DisplayScenarioHelper(string pScenarioName)
	{
		// Waits for the current camera's close transition to finish before the level loads.
		yield return StartCoroutine(mCurrentCamera.CloseTransition());
		Application.LoadLevel(pScenarioName);
	}
	
	public void DisplayHome()
	{						
		// Already home, so there is nothing to undo.
		if(HomeCamera.camera.enabled)			
			return;

		// Pointing the current manager back at HomeCamera makes GotoPreviousManager land on the
		// home screen.
		mCurrentCamera.PreviousManager = HomeCamera;
		mCurrentCamera.GotoPreviousManager(CameraManager.Transition.Close);
		mCurrentCamera = HomeCamera;
				
		ShowAndEnable(PhotosButton.gameObject, true);
		HideHouseLabels();
        HidePhotosLabels();

        // Snaps both buttons back to their center pose at once, using world position, which undoes
        // the Dest and Minimize tweens.
        HouseButton.position = HouseButtonCenter.position; 
        HouseButton.localScale = HouseButtonCenter.localScale; 
        PhotosButton.position = PhotosButtonCenter.position; 
        PhotosButton.localScale = PhotosButtonCenter.localScale;              

        // Restarts the idle animations that the menu coroutines stopped.
        HouseAnim.Play();
        PhotosButton.animation.Play();

        StackPhotosScenario lHomeScript = PhotosButton.GetComponent<StackPhotosScenario>();
        lHomeScript.enabled = true;
        
        // Clearing these flags lets the next click open a menu from scratch.
        mHouseMenu = false;
        mPhotoMenu = false;
        mInitialSelection = true;
        mIsActioned = false;
	}
	
	IEnumerator ActivateHouseMenu()
	{
        mInitialSelection = false;
		
        // Stops the idle animation so it does not fight the move and scale tween.
        HouseAnim.Stop();
        Hashtable lMaximizeProp = new Hashtable();
        lMaximizeProp.Add("localPosition", HouseButtonDest.localPosition);
        lMaximizeProp.Add("localScale", HouseButtonDest.localScale);

        // Waits until the button has reached its enlarged pose.
        yield return StartCoroutine(Ani.Mate.To(HouseButton, TimeTransition, lMaximizeProp));

        // Quaternion.Angle gives an unsigned 0 to 180 degrees. An angle of 30 becomes 330 and then
        // -330, a near full backward turn about Y, and 0 gives a full -360 turn.
        Vector3 lRot = new Vector3(0, Quaternion.Angle(HouseButton.rotation,HouseButtonCenter.rotation),0);
        lRot.y = 360 - lRot.y;
        lRot.y *= -1;
        iTween.RotateAdd(HouseButton.gameObject, lRot, HouseTimeTransition);        
        // Waits as long as the rotation so the labels appear only after it ends.
        yield return new WaitForSeconds(HouseTimeTransition);
		
		mHouseMenu = true;
        ShowHouseLabels();

        // The click lock is released only after the labels are visible.
        mIsActioned = false;
    }
	
	IEnumerator DesactivateHouseMenu()
	{
        HouseAnim.Stop();

        // Both label sets are hidden before shrinking so no label is left over the minimized
        // button.
        HideHouseLabels();
        HidePhotosLabels();
		
        Hashtable lMinimizeProps = new Hashtable();
        lMinimizeProps.Add("localPosition", HouseButtonMinimize.localPosition);
        lMinimizeProps.Add("localScale", HouseButtonMinimize.localScale);
        yield return StartCoroutine(Ani.Mate.To(HouseButton, TimeTransition, lMinimizeProps));		
		
        mHouseMenu = false;
    }
	
	IEnumerator ActivatePhotoMenu()
	{
        // Unlike the house menu, no rotation follows the move and scale.
        mInitialSelection = false;

        PhotosButton.animation.Stop();
        Hashtable lMaximizeProp = new Hashtable();
        lMaximizeProp.Add("localPosition", PhotosButtonDest.localPosition);
        lMaximizeProp.Add("localScale", PhotosButtonDest.localScale);
        yield return StartCoroutine(Ani.Mate.To(PhotosButton, TimeTransition, lMaximizeProp));		
		
        mPhotoMenu = true;
        ShowPhotosLabels();

        mIsActioned = false;
    }
	
	IEnumerator DesactivatePhotoMenu()
	{
        HideHouseLabels();
        HidePhotosLabels();

        Hashtable lMinimizeProps = new Hashtable();
        lMinimizeProps.Add("localPosition", PhotosButtonMinimize.localPosition);
        lMinimizeProps.Add("localScale", PhotosButtonMinimize.localScale);
        yield return StartCoroutine(Ani.Mate.To(PhotosButton, TimeTransition, lMinimizeProps));		

        mPhotoMenu = false;
    }

    protected void ShowAndEnable(GameObject pGame, bool pValue)
    {
        // GetComponentsInChildren includes the object itself, so its own renderers and colliders
        // are toggled too.
        Renderer[] lRends = pGame.GetComponentsInChildren<Renderer>();
        foreach (Renderer rend in lRends)
        {
            rend.enabled = pValue;
        }

        Collider[] lColliders = pGame.GetComponentsInChildren<Collider>();
        foreach (Collider col in lColliders)
        {
            col.enabled = pValue;
        }
    }

    protected void ShowPhotosLabels()
    {
        // Sets each scenario billboard active, so its label shows and can be clicked.
        foreach (Billboard2D _Billboard in ScenariosBillboards)
        {
            _Billboard.Active = true;
        }
    }

    protected void HidePhotosLabels()
    {
        // deactivate the billboards
        foreach (Billboard2D _Billboard in ScenariosBillboards)
        {
            _Billboard.Active = false;
        }
    }

    protected void ShowHouseLabels()
    {
        // activate the billboards
        foreach (Billboard2D _Billboard in CatalogBillboards)
        {
            _Billboard.Active = true;
        }
    }

    protected void HideHouseLabels()
    {
        // deactivate the billboards
        foreach (Billboard2D _Billboard in CatalogBillboards)
        {
            _Billboard.Active = false;
        }
    }

	// Handler from BillboardHandler
   	public void BillboardClick(Billboard2D billboard)
   	{
        // Catalog billboards take the language-suffixed path. Others load the first scene in their
        // stack whose LabelHomeID equals the billboard's Name, and with no match nothing loads and
        // the labels stay visible.
        if (System.Array.IndexOf(CatalogBillboards, billboard) >= 0)
        {
            BillboardClickLanguage(billboard);
            return;
        }

        ConfigurationManager.StackMenu lStackMenu = TelverioLauncher.Instance.ConfigManager.StackMenus[billboard.Stack];

        foreach (ConfigurationManager.ButtonStackMenu scene in lStackMenu.Scenes)
        {
		    if (scene.LabelHomeID == billboard.Name)
		    {
			    TelverioLauncher.Instance.DisplayScene(scene.Name);
                HideHouseLabels();
                HidePhotosLabels();
                // Stops at the first match, so only one scene is requested.
                break;
		    }
        }
   	}

    public void BillboardClickLanguage(Billboard2D billboard)
    {
        ConfigurationManager.StackMenu lStackMenu = TelverioLauncher.Instance.ConfigManager.StackMenus[billboard.Stack];

        foreach (ConfigurationManager.ButtonStackMenu scene in lStackMenu.Scenes)
        {
            if (scene.LabelHomeID == billboard.Name)
            {
                // The current language is appended to the scene name, so scene "Catalog" with
                // language "EN" loads "CatalogEN".
                TelverioLauncher.Instance.DisplayScene(scene.Name + TelverioLauncher.Instance.CurrentLanguage);
                HideHouseLabels();
                HidePhotosLabels();
                break;
            }
        }
    }
}
