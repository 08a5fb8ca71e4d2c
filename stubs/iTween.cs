// Replaces the iTween plug-in (tweening library) with a small working stand-in written from its callers:
// CameraFadeAdd, CameraFadeTo and RotateAdd, each a linear tween advanced once a frame.
using UnityEngine;

/// <summary>A running tween on a GameObject; the static calls start them.</summary>
public class iTween : MonoBehaviour
{
    private static GUITexture sFade;
    private GUITexture mFadeTexture;
    private float mFrom, mTo;
    private Vector3 mAmount;
    private float mDuration, mElapsed, mApplied;

    /// <summary>Adds, once, the "iTween Camera Fade" object: a full screen black GUITexture, alpha 0.</summary>
    public static GameObject CameraFadeAdd()
    {
        if (sFade != null) return sFade.gameObject;
        GameObject lObject = new GameObject("iTween Camera Fade");
        sFade = lObject.AddComponent<GUITexture>();
        sFade.texture = new Texture2D(1, 1) { name = "iTween Camera Fade" };
        sFade.pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
        sFade.color = new Color(0f, 0f, 0f, 0f);
        return lObject;
    }

    /// <summary>Takes the fade's alpha to that value linearly over the time (replaces a running fade).</summary>
    public static void CameraFadeTo(float pAlpha, float pTime)
    {
        if (sFade == null) return;
        foreach (iTween lRunning in sFade.gameObject.GetComponentsInChildren<iTween>()) Destroy(lRunning);
        iTween lTween = sFade.gameObject.AddComponent<iTween>();
        lTween.mFadeTexture = sFade;
        lTween.mFrom = sFade.color.a;
        lTween.mTo = pAlpha;
        lTween.mDuration = pTime;
    }

    /// <summary>Adds that euler rotation (self space) to the object linearly over the time.</summary>
    public static void RotateAdd(GameObject pTarget, Vector3 pAmount, float pTime)
    {
        iTween lTween = pTarget.AddComponent<iTween>();
        lTween.mAmount = pAmount;
        lTween.mDuration = pTime;
    }

    private void Update()
    {
        mElapsed += Time.deltaTime;
        float lT = mDuration > 0f ? Mathf.Clamp01(mElapsed / mDuration) : 1f;
        if (mFadeTexture != null)
        {
            Color lColor = mFadeTexture.color;
            lColor.a = Mathf.Lerp(mFrom, mTo, lT);
            mFadeTexture.color = lColor;
        }
        else
        {
            transform.Rotate(mAmount * (lT - mApplied));
            mApplied = lT;
        }
        if (lT >= 1f) Destroy(this);
    }
}
