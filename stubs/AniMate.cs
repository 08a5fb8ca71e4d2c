// Replaces the AniMate plug-in (Ani.Mate) with a small working stand-in written from its callers:
// Ani.Mate.To(Transform, duration, Hashtable) as a coroutine over "localPosition" and "localScale".
using System.Collections;
using UnityEngine;

namespace Ani
{
    /// <summary>Animates a transform's values.</summary>
    public class Mate
    {
        /// <summary>A coroutine taking the table's "localPosition" and "localScale" (Vector3) linearly to their values, a step a frame.</summary>
        public static IEnumerator To(Transform pTarget, float pDuration, Hashtable pProperties)
        {
            Vector3 lFromPosition = pTarget.localPosition, lFromScale = pTarget.localScale;
            object lPosition = pProperties["localPosition"], lScale = pProperties["localScale"];
            float lElapsed = 0f;
            while (lElapsed < pDuration)
            {
                yield return null;
                lElapsed += Time.deltaTime;
                float lT = Mathf.Clamp01(lElapsed / pDuration);
                if (lPosition is Vector3 lToPosition) pTarget.localPosition = Vector3.Lerp(lFromPosition, lToPosition, lT);
                if (lScale is Vector3 lToScale) pTarget.localScale = Vector3.Lerp(lFromScale, lToScale, lT);
            }
            if (lPosition is Vector3 lEndPosition) pTarget.localPosition = lEndPosition;
            if (lScale is Vector3 lEndScale) pTarget.localScale = lEndScale;
        }
    }
}
