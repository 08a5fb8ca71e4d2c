using UnityEngine;

/// <summary>
/// Label of the home screen, drawn at its transform's screen point, that opens a scene of a stack menu
/// </summary>
public class Billboard2D : LanguageHandler
{
	/// <summary>
	/// Label id of the scene (ButtonStackMenu.LabelHomeID)
	/// </summary>
	public string Name;

	/// <summary>
	/// Name of the stack menu holding the scene
	/// </summary>
	public string Stack;

	/// <summary>
	/// Whether the label is shown
	/// </summary>
	public bool Active;

	/// <summary>
	/// Handlers told of a click on the label
	/// </summary>
	public BillboardHandler[] Handlers;

	private Texture2D mLabel;

	protected string pathPlatform;

	void Start()
	{
		if (Application.platform == RuntimePlatform.Android)
			pathPlatform = "jar:file://" + Application.dataPath + "!/assets/Telverio";
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
			pathPlatform = Application.dataPath + "/Raw/Telverio";
		else
			pathPlatform = Application.dataPath + "/StreamingAssets/Telverio";

		this.LanguageChanged = UpdateImages;
		TelverioLauncher.Instance.AddLanguageHandler(this);
		UpdateImages();
	}

	void OnGUI()
	{
		if (Active && mLabel)
		{
			Vector3 lPos = Camera.main.WorldToScreenPoint(transform.position);
			Rect lRect = new Rect(lPos.x - mLabel.width / 2f, Screen.height - lPos.y - mLabel.height / 2f, mLabel.width, mLabel.height);
			if (GUI.Button(lRect, mLabel, GUIStyle.none))
			{
				foreach (BillboardHandler lHandler in Handlers)
				{
					lHandler.HandleBillboardClick(this);
				}
			}
		}
	}

	private void UpdateImages()
	{
		ConfigurationManager.StackMenu lStack = TelverioLauncher.Instance.ConfigManager.StackMenus[this.Stack];
		foreach (ConfigurationManager.ButtonStackMenu lScene in lStack.Scenes)
		{
			if (lScene.LabelHomeID == this.Name)
			{
				mLabel = new Texture2D(64, 64, TextureFormat.ARGB32, false);
				string lPath = pathPlatform + "/IHM/Menu/" + this.Stack + "/" + TelverioLauncher.Instance.CurrentLanguage + "/";
				TelverioTools.LoadTexture(lPath + lScene.LabelPath, mLabel);
			}
		}
	}
}
