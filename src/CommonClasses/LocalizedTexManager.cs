/*
 * Sets the renderer's shared material texture to the Image button's current texture at start and
 * again on each language change reported through the sibling LanguageHandler.
 */
using UnityEngine;

[RequireComponent(typeof(LanguageHandler))]
public class LocalizedTexManager : MonoBehaviour {
	
	public TelverioTools.IhmButton Image;
	
	// Use this for initialization
	void Start () 
	{
		LanguageHandler script = this.GetComponent<LanguageHandler>();
		script.LanguageChanged = CurrentLanguage;
		TelverioLauncher.Instance.AddLanguageHandler(script);
		CurrentLanguage();
	}
	
	public void CurrentLanguage()
	{
		if (Image != null)
        {
			// Changing sharedMaterial affects every renderer using that material, not just this
			// one.
			renderer.sharedMaterial.mainTexture = Image.Button.GetCurrentTexture();  
        }
	}
}
