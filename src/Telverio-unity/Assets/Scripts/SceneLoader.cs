/*
 * Loads the launcher's NextScene as soon as this object starts.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
    public string scene;
    public bool home;

    void Start()
    {
        Application.LoadLevel(TelverioLauncher.Instance.NextScene);
    }

}
