/*
 * Builds the list of solutions that one product type of the active catalog offers in the current
 * language, then caches per-solution textures and loads sounds. LoadCatalog clears every cache and
 * records the catalog name that all texture paths use. It then fills the solution list, preloads
 * each icon, and returns an enumerator that fetches the common and filtered mp3 files into
 * mAudioClips. The texture getters resolve an index through the solution list, so LoadCatalog must
 * run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SolutionManager
{

	protected IList<string> mSolutionsList;
	
	protected int mCurrentAudio;
	protected int mCurrentSolution;
	protected bool mAudioFiltred;
	
	protected float mAudioStepAnim;	
	
	protected bool mIsChangingRoom;
	protected bool mIsShowingCurve;
	protected bool mIsShowingProduct;
	
	protected string mCatalogName;
	protected string mResquestClip;
		
	/// <summary>
	/// The loaded sounds, by file name
	/// </summary>
	public IDictionary<string, AudioClip> mAudioClips;
	/// <summary>
	/// The texture caches are keyed by solution name only, so they belong to the type last passed
	/// to LoadCatalog, which recreates them.
	/// </summary>
	protected IDictionary<string, Texture2D> mSolutionDescs;
	protected IDictionary<string, Texture2D> mSolutionCurves;
	protected IDictionary<string, Texture2D> mSolutionIcons;
	protected IDictionary<string, Texture2D> mSolutionProducts;


    public SolutionManager()
    {

    }

	/// <summary>
	/// Lists the type's solutions available in the language and loads their icons; the returned coroutine loads the sounds
	/// </summary>
	public IEnumerator LoadCatalog(string lCatalogName, IList<string> lSoundNames)
	{
	    // lCatalogName names a type within the active catalog; calling again discards every clip
	    // and texture from the previous call.
	    mSolutionsList = new List<string>();
		
		mAudioClips = new Dictionary<string, AudioClip>();
		mSolutionDescs = new Dictionary<string, Texture2D>();
		mSolutionCurves = new Dictionary<string, Texture2D>();
		mSolutionIcons = new Dictionary<string, Texture2D>();
		mSolutionProducts = new Dictionary<string, Texture2D>();

		string lCatalogPath = mCatalogName = TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Name;
	    ConfigurationManager.CatalogType lType = TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Types[lCatalogName];
		
		foreach (ConfigurationManager.CatalogSolution lSolution in lType.Solutions)
		{
			// A solution is kept only when it has an availability entry for the current language
			// and that entry is active.
			ConfigurationManager.CatalogSolutionAvaibility lAvaibility = lSolution.Avaibilities[TelverioLauncher.Instance.CurrentLanguage];
			if ((lAvaibility != null) && lAvaibility.Active)
			{
			    Debug.Log("    solution name : " + lSolution.Name);
			    mSolutionsList.Add(lSolution.Name);
			}
		}
		
		// Each call stores its icon in mSolutionIcons; the returned texture is not used here.
		for (int lIdx=0; lIdx<GetSolutionCount(); lIdx++)
		{
			GetSolutionIcon(lCatalogName, lIdx);
		}
		
		// Entries are added in this order: common sound 0, then each solution's filtered copy of
		// sound 0 (prefix plus name), then common sounds 1 onward, then each solution's filtered
		// copies of those. With 2 solutions and 3 sound names that is 3 common and 6 filtered, 9
		// entries. lSoundNames needs at least one entry, and Add throws if two keys collide.
		Dictionary<string, string> lSoundFilesURL = new Dictionary<string, string>();
	
	    string lSoundPath = "/Telverio/Catalogue/"+lCatalogPath+"/Commun/Sons/";
		lSoundFilesURL.Add(lSoundNames[0], CreateSoundURL(lSoundPath, lSoundNames[0]));
		foreach (string lSolutionName in mSolutionsList)
		{
            ConfigurationManager.CatalogSolution lSolution = lType.Solutions[lSolutionName];

			// Filtered sounds come from the type's own SonsFiltres folder; common ones come from
			// Commun/Sons.
			lSoundPath = "/Telverio/Catalogue/"+ lCatalogPath + "/"+lCatalogName+"/SonsFiltres/";
			string lAudioName = lSolution.SoundPrefix+lSoundNames[0];
			lSoundFilesURL.Add(lAudioName, CreateSoundURL(lSoundPath, lAudioName));
		}
		
		lSoundPath = "/Telverio/Catalogue/"+ lCatalogPath + "/Commun/Sons/";
		for (int lIdx=1; lIdx<lSoundNames.Count; lIdx++)
			lSoundFilesURL.Add(lSoundNames[lIdx], CreateSoundURL(lSoundPath, lSoundNames[lIdx]));
		
		foreach (string lSolutionName in mSolutionsList)
		{
            ConfigurationManager.CatalogSolution lSolution = lType.Solutions[lSolutionName];

			lSoundPath = "/Telverio/Catalogue/" + lCatalogPath + "/" + lCatalogName + "/SonsFiltres/";
			for (int lIdx=1; lIdx<lSoundNames.Count; lIdx++)
			{
				string lAudioName = lSolution.SoundPrefix + lSoundNames[lIdx];
				lSoundFilesURL.Add(lAudioName, CreateSoundURL(lSoundPath, lAudioName));
			}
		}
		
		// Nothing is downloaded until the caller runs the returned enumerator.
		return LoadSound(lSoundFilesURL);
	}
	
	
	public void UnLoad()
	{
	}
	
	protected string CreateSoundURL(string pSoundPath, string pSoundName)
	{
		return "file://" + Application.dataPath + "/StreamingAssets" + pSoundPath + pSoundName + ".mp3";
	}

	private IEnumerator LoadSound(IDictionary<string, string> pSoundURLs)
    {
        foreach (KeyValuePair<string, string> lSound in pSoundURLs)
        {
            yield return LoadSound(lSound);
        }
	}

	private IEnumerator LoadSound(KeyValuePair<string, string> lSound)
	{
		WWW www = new WWW(lSound.Value);
		www.threadPriority = ThreadPriority.Low;
		yield return www;
		// A failed download is only logged; a clip is still requested and stored under the key.
		if (www.error != null)
            Debug.LogError( www.error );
		// Only iPhone decodes through AUDIOQUEUE; every other platform falls through the default
		// label to MPEG. Both branches ask for a 3D clip that is not streamed.
		switch (Application.platform)
		{
		default:
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.WindowsEditor:
	        mAudioClips[lSound.Key] = www.GetAudioClip(true, false, AudioType.MPEG);
			break;
		
		case RuntimePlatform.IPhonePlayer:
	        mAudioClips[lSound.Key] = www.GetAudioClip(true, false, AudioType.AUDIOQUEUE);
			break;
		}
		www = null; 
	}
	
	public string GetSolutionName(int pSolutionID)
	{
	    // An index past the end yields an empty name; a negative index is still rejected by the
	    // list.
	    if (pSolutionID < mSolutionsList.Count)
			return mSolutionsList[pSolutionID];
		return string.Empty;
	}
	
	public int GetSolutionCount()
	{
		return mSolutionsList.Count;
	}
	
	public Texture2D GetSolutionDesc(string lCatalogName, int pSolutionIndex)
	{
	    string lSolutionName = GetSolutionName(pSolutionIndex);
	    Texture2D lDesc;
	    // A cached null counts as missing and is reloaded here; the product getter checks
	    // ContainsKey instead.
	    mSolutionDescs.TryGetValue(lSolutionName, out lDesc);
		if (lDesc == null)
		{
			// The new texture is filled from the catalog's type folder, under
			// Textures/Description/<language>/ plus DescriptionPath.
			lDesc = new Texture2D(16, 16, TextureFormat.RGB24, false);
			ConfigurationManager.CatalogSolution lSolution = TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Types[lCatalogName].Solutions[lSolutionName];
		    string prefix = Application.dataPath + "/StreamingAssets/Telverio/Catalogue/"+mCatalogName+"/"+lCatalogName+"/Textures/Description/";
			TelverioTools.LoadTexture(prefix+TelverioLauncher.Instance.CurrentLanguage+"/"+lSolution.DescriptionPath, lDesc);
			
			mSolutionDescs[lSolutionName] = lDesc;
		}
		return lDesc;
	}
	public Texture2D GetSolutionCurve(string lCatalogName, int pSolutionIndex)
	{
	    string lSolutionName = GetSolutionName(pSolutionIndex);
	    Texture2D lCurve;
	    mSolutionCurves.TryGetValue(lSolutionName, out lCurve);
		if (lCurve == null)
		{
			lCurve = new Texture2D(64, 64, TextureFormat.RGB24, false);
			ConfigurationManager.CatalogSolution lSolution = TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Types[lCatalogName].Solutions[lSolutionName];
		    string prefix = Application.dataPath + "/StreamingAssets/Telverio/Catalogue/"+mCatalogName+"/"+lCatalogName+"/Textures/Curve/";
			TelverioTools.LoadTexture(prefix+TelverioLauncher.Instance.CurrentLanguage+"/"+lSolution.CurvePath, lCurve);
			
			mSolutionCurves[lSolutionName] = lCurve;
		}
		return lCurve;
	}
	public Texture2D GetSolutionProduct(string lCatalogName, int pSolutionIndex)
	{
	    string lSolutionName = GetSolutionName(pSolutionIndex);
	    if (mSolutionProducts.ContainsKey(lSolutionName))
			return mSolutionProducts[lSolutionName];
		
	    Texture2D lProduct = new Texture2D(64, 64, TextureFormat.RGB24, false);
		ConfigurationManager.CatalogSolution lSolution = TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Types[lCatalogName].Solutions[lSolutionName];
	    string prefix = Application.dataPath + "/StreamingAssets/Telverio/Catalogue/"+mCatalogName+"/"+lCatalogName+"/Textures/PlusProduct/";
		TelverioTools.LoadTexture(prefix+TelverioLauncher.Instance.CurrentLanguage+"/"+lSolution.ProductPath, lProduct);
		mSolutionProducts[lSolutionName] = lProduct;
			
		return lProduct;
	}
	public Texture2D GetSolutionIcon(string lCatalogName, int pSolutionIndex)
	{
	    string lSolutionName = GetSolutionName(pSolutionIndex);
	    Texture2D lIcon;
	    mSolutionIcons.TryGetValue(lSolutionName, out lIcon);
		if (lIcon == null)
		{
			// Icons come from Textures/Thumbnail; LoadCatalog preloads one for each listed
			// solution.
			lIcon = new Texture2D(256, 256, TextureFormat.RGB24, false);
			ConfigurationManager.CatalogSolution lSolution = TelverioLauncher.Instance.ConfigManager.ActiveCatalog.Types[lCatalogName].Solutions[lSolutionName];
		    string prefix = Application.dataPath + "/StreamingAssets/Telverio/Catalogue/"+mCatalogName+"/"+lCatalogName+"/Textures/Thumbnail/";
			TelverioTools.LoadTexture(prefix+TelverioLauncher.Instance.CurrentLanguage+"/"+lSolution.IconPath, lIcon);
			
			mSolutionIcons[lSolutionName] = lIcon;
		}
		return lIcon;
	}
}
