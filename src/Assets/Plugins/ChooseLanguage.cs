/*
 * Reads the stored "unity_lang" preference at start and logs which language version applies. When
 * the preference is neither "fr" nor "en", it falls back to the device's system language.
 */
using UnityEngine;

public class ChooseLanguage : MonoBehaviour {

    public string LocalStartScene;
    public string EnglishStartScene;

	// Use this for initialization
	void Start () {
        string language = PlayerPrefs.GetString("unity_lang");
        Debug.Log("Telverio current language : " + language);

        if(language == "fr") {
            Debug.Log("Launch local version");
        }
        else if(language == "en") {
            Debug.Log("Launch english version");
        }
        else {
            Debug.Log("Launch default version");
            // A French system language selects the local version; any other language selects
            // English.
            if(Application.systemLanguage == SystemLanguage.French) {
                Debug.Log(" => local version");
            }
            else {
                Debug.Log(" => english version");
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
