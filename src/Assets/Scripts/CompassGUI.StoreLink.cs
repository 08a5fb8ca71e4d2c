/*
 * Draws the store-link button for the compass menu. When it is clicked on iPhone or Android, it
 * opens the app's store page in the current launcher language.
 */
using UnityEngine;


    /// <summary>
    /// Display GUI element for compass menu
    /// </summary>
    public partial class CompassGUI : MonoBehaviour
    {
		[System.Serializable]
        /// <summary>
        /// Structure to keep GUI parameters
        /// </summary>
        public partial class CompassParameters
        {
            /// <summary>
            /// Supplies the Position rect and the Icon texture that DisplayStoreLink draws as a
            /// clickable button.
            /// </summary>
            public TelverioTools.RelativeButton Button;
		}

        /// <summary>
        /// Display the store link
        /// </summary>
        private void DisplayStoreLink()
        {
            
            //Display the button in the corresponding area
            if (GUI.Button(Parameters.Button.Position, Parameters.Button.Icon, new GUIStyle()))
            {
                
				// GUI.Button returns true only on the click. The page opened depends on the
				// runtime platform, and on any platform other than iPhone or Android the click
				// does nothing.
				if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
					// Language codes Fr, It, Sp and Pt select the matching regional store page,
					// with Sp using the es region. Any other code falls back to the en page.
					if(TelverioLauncher.Instance.CurrentLanguage == "Fr"){
						Application.OpenURL("http://itunes.apple.com/fr/app/glass-compass/idAPP_STORE_ID?mt=8");
					}
					else if(TelverioLauncher.Instance.CurrentLanguage == "It"){
						Application.OpenURL("http://itunes.apple.com/it/app/glass-compass/idAPP_STORE_ID?mt=8");
					}
					else if(TelverioLauncher.Instance.CurrentLanguage == "Sp"){
						Application.OpenURL("http://itunes.apple.com/es/app/glass-compass/idAPP_STORE_ID?mt=8");
					}
					else if(TelverioLauncher.Instance.CurrentLanguage == "Pt"){
						Application.OpenURL("http://itunes.apple.com/pt/app/glass-compass/idAPP_STORE_ID?mt=8");
					}
					else{
						Application.OpenURL("http://itunes.apple.com/en/app/glass-compass/idAPP_STORE_ID?mt=8");
					}
                }
                else if (Application.platform == RuntimePlatform.Android)
                {
					// Uses the same language mapping as on iPhone, passed as the page's language
					// parameter, with en as the fallback.
					if(TelverioLauncher.Instance.CurrentLanguage == "Fr"){
                    	Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorravel.glass&feature=search_result&hl=fr");
					}
					else if(TelverioLauncher.Instance.CurrentLanguage == "It"){
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorravel.glass&feature=search_result&hl=it");
					}
					else if(TelverioLauncher.Instance.CurrentLanguage == "Sp"){
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorravel.glass&feature=search_result&hl=es");
					}
					else if(TelverioLauncher.Instance.CurrentLanguage == "Pt"){
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorravel.glass&feature=search_result&hl=pt");
					}
					else{
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorravel.glass&feature=search_result&hl=en");
					}
                }
            }
        }
    }
