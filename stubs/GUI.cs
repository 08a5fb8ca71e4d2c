// Stand-in for Unity's engine: the immediate mode GUI; each call is listed in Host.Drawn, buttons answer the host's mouse.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>How DrawTexture fits a texture in its rect.</summary>
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }
    /// <summary>Where a style puts its image.</summary>
    public enum ImagePosition { ImageLeft = 0, ImageAbove = 1, ImageOnly = 2, TextOnly = 3 }

    /// <summary>Margins of a style.</summary>
    [Serializable]
    public sealed class RectOffset
    {
        /// <summary>Sizes.</summary>
        public int left, right, top, bottom;
        /// <summary>Zero margins.</summary>
        public RectOffset() { }
        /// <summary>Those margins.</summary>
        public RectOffset(int pLeft, int pRight, int pTop, int pBottom) { left = pLeft; right = pRight; top = pTop; bottom = pBottom; }
    }

    /// <summary>A style state's look.</summary>
    [Serializable]
    public sealed class GUIStyleState
    {
        /// <summary>Background texture.</summary>
        public Texture2D background;
    }

    /// <summary>A GUI style (kept, does not change what is drawn).</summary>
    [Serializable]
    public sealed class GUIStyle
    {
        /// <summary>The empty style.</summary>
        public static GUIStyle none => new GUIStyle();
        /// <summary>Normal state.</summary>
        public GUIStyleState normal = new GUIStyleState();
        /// <summary>Overflow margins.</summary>
        public RectOffset overflow = new RectOffset();
        /// <summary>Fixed width (0: none).</summary>
        public float fixedWidth;
        /// <summary>Fixed height (0: none).</summary>
        public float fixedHeight;
        /// <summary>Image placement.</summary>
        public ImagePosition imagePosition;
    }

    /// <summary>Immediate mode GUI: origin top left; rects inside a window are relative to it.</summary>
    public static class GUI
    {
        /// <summary>A window's content function.</summary>
        public delegate void WindowFunction(int pId);

        internal static List<Host.Drawing> sDrawn = new List<Host.Drawing>();
        private static Vector2 sOffset;

        /// <summary>The GUI matrix (kept; hit tests ignore it).</summary>
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        internal static void BeginFrame() => sDrawn = new List<Host.Drawing>();

        internal static void BeginBehaviour()
        {
            sOffset = Vector2.zero;
            matrix = Matrix4x4.identity;
        }

        internal static Rect Add(string pKind, Rect pRect, Texture pTexture, string pText, float pValue)
        {
            Rect lRect = new Rect(pRect.x + sOffset.x, pRect.y + sOffset.y, pRect.width, pRect.height);
            sDrawn.Add(new Host.Drawing { Kind = pKind, Rect = lRect, Texture = pTexture, Text = pText, Value = pValue });
            return lRect;
        }

        private static Vector2 Mouse() => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

        private static bool Clicked(Rect pRect) => Input.GetMouseButtonUp(0) && pRect.Contains(Mouse());

        /// <summary>An image button: true when the left button is released over it this frame.</summary>
        public static bool Button(Rect pRect, Texture pImage, GUIStyle pStyle) => Clicked(Add("Button", pRect, pImage, null, 0f));
        /// <summary>An image button.</summary>
        public static bool Button(Rect pRect, Texture pImage) => Button(pRect, pImage, null);
        /// <summary>A text button: true when the left button is released over it this frame.</summary>
        public static bool Button(Rect pRect, string pText, GUIStyle pStyle) => Clicked(Add("Button", pRect, null, pText, 0f));
        /// <summary>A text button.</summary>
        public static bool Button(Rect pRect, string pText) => Button(pRect, pText, null);

        /// <summary>An image label.</summary>
        public static void Label(Rect pRect, Texture pImage, GUIStyle pStyle) => Add("Label", pRect, pImage, null, 0f);
        /// <summary>An image label.</summary>
        public static void Label(Rect pRect, Texture pImage) => Label(pRect, pImage, null);
        /// <summary>A text label.</summary>
        public static void Label(Rect pRect, string pText, GUIStyle pStyle) => Add("Label", pRect, null, pText, 0f);
        /// <summary>A text label.</summary>
        public static void Label(Rect pRect, string pText) => Label(pRect, pText, null);

        /// <summary>Draws a texture in a rect.</summary>
        public static void DrawTexture(Rect pRect, Texture pImage, ScaleMode pScaleMode, bool pAlphaBlend) => Add("DrawTexture", pRect, pImage, null, 0f);

        /// <summary>A window: drawn, then its function is called with rects relative to it.</summary>
        public static Rect Window(int pId, Rect pRect, WindowFunction pFunction, Texture pImage, GUIStyle pStyle)
        {
            Rect lAbsolute = Add("Window", pRect, pImage, null, 0f);
            Vector2 lPrevious = sOffset;
            sOffset = new Vector2(lAbsolute.x, lAbsolute.y);
            try
            {
                pFunction(pId);
            }
            finally
            {
                sOffset = lPrevious;
            }
            return pRect;
        }

        /// <summary>A vertical slider: while the left button is held over it, the value follows the mouse (top to bottom).</summary>
        public static float VerticalSlider(Rect pRect, float pValue, float pTopValue, float pBottomValue, GUIStyle pSlider, GUIStyle pThumb)
        {
            Rect lRect = Add("VerticalSlider", pRect, null, null, pValue);
            Vector2 lMouse = Mouse();
            if (Input.GetMouseButton(0) && lRect.Contains(lMouse))
            {
                pValue = Mathf.Lerp(pTopValue, pBottomValue, lRect.height > 0f ? (lMouse.y - lRect.y) / lRect.height : 0f);
                sDrawn[sDrawn.Count - 1].Value = pValue;
            }
            return pValue;
        }
    }

    /// <summary>Automatic layout GUI.</summary>
    public static class GUILayout
    {
        /// <summary>A text label (listed with an empty rect at the top left).</summary>
        public static void Label(string pText) => GUI.Add("LayoutLabel", new Rect(0f, 0f, 0f, 0f), null, pText, 0f);
    }

    /// <summary>GUI helpers.</summary>
    public static class GUIUtility
    {
        /// <summary>Rotates the GUI around a point (listed as "Rotate" with the angle as Value).</summary>
        public static void RotateAroundPivot(float pAngle, Vector2 pPivot) => GUI.Add("Rotate", new Rect(pPivot.x, pPivot.y, 0f, 0f), null, null, pAngle);
    }
}
