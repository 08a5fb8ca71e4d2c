using UnityEngine;

/// <summary>
/// Black, half-transparent screen shown behind the popups
/// </summary>
public class BlackScreen : MonoBehaviour
{
	protected Texture2D mTexture;
	protected bool mActive;

	private static BlackScreen sBlackScreen;

	public static BlackScreen Instance
	{
		get
		{
			if (!sBlackScreen)
			{ // Create
				GameObject lObj = new GameObject("BlackScreen");
				sBlackScreen = lObj.AddComponent<BlackScreen>();
			}

			return sBlackScreen;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
		mTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		mTexture.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.5f));
		mTexture.Apply();
	}

	/// <summary>
	/// Shows the black screen
	/// </summary>
	public void ActiveBlackScreen()
	{
		mActive = true;
	}

	/// <summary>
	/// Hides the black screen
	/// </summary>
	public void DesactiveBlackScreen()
	{
		mActive = false;
	}

	void OnGUI()
	{
		if (mActive)
		{
			GUI.DrawTexture(TelverioLauncher.Instance.MainCamera.ScreenSize, mTexture, ScaleMode.StretchToFill, true);
		}
	}
}
