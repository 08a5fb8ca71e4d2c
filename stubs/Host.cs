// Stand-in for Unity's engine: the host side, the stand-in's own additions (scenes, frames, device input, what was drawn, the log).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UnityEngine
{
    /// <summary>What plays Unity's part and the device's: registers scenes, runs frames, sets input, reads the screen and the log.</summary>
    public static class Host
    {
        /// <summary>One thing drawn in a frame (rect in GUI coordinates, absolute).</summary>
        public class Drawing
        {
            /// <summary>"Button", "Label", "DrawTexture", "Window", "VerticalSlider", "Rotate", "LayoutLabel" or "GUITexture".</summary>
            public string Kind;
            /// <summary>Where (a GUITexture's pixelInset).</summary>
            public Rect Rect;
            /// <summary>The texture, if any.</summary>
            public Texture Texture;
            /// <summary>The text, if any.</summary>
            public string Text;
            /// <summary>A slider's value, a rotation's angle, a GUITexture's alpha.</summary>
            public float Value;
        }

        private static List<Drawing> sDrawn = new List<Drawing>();
        private static List<Vector3> sQuads = new List<Vector3>();

        /// <summary>A fresh engine: no object, scene, input, log, time; every setting back to its default.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Input.Reset();
            Screen.sWidth = 1024;
            Screen.sHeight = 768;
            Screen.showCursor = true;
            Application.sLoadedLevelName = "";
            Application.sLoadedLevel = 0;
            Application.sDataPath = null;
            Application.sPlatform = RuntimePlatform.WindowsPlayer;
            Application.sLanguage = SystemLanguage.English;
            Debug.sLog = new List<string>();
            PlayerPrefs.sStrings = new Dictionary<string, string>();
            AudioListener.volume = 1f;
            LightmapSettings.sLightmaps = new LightmapData[0];
            GUI.sDrawn = new List<Drawing>();
            GUI.matrix = Matrix4x4.identity;
            GL.sQuads = new List<Vector3>();
            Spectrum = null;
            sDrawn = new List<Drawing>();
            sQuads = new List<Vector3>();
        }

        /// <summary>Registers a scene: its builder creates the objects and sets their fields (Awake comes after).</summary>
        public static void RegisterScene(string pName, Action pBuild)
        {
            Engine.sSceneNames.Add(pName);
            Engine.sSceneBuilders.Add(pBuild);
        }

        /// <summary>Unity's start: builds that scene now (no OnLevelWasLoaded for it).</summary>
        public static void Start(string pScene)
        {
            int lIndex = Engine.sSceneNames.IndexOf(pScene);
            if (lIndex < 0) throw new ArgumentException("Scene '" + pScene + "' is not registered.");
            Engine.Build(lIndex);
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame() => Engine.Frame();

        /// <summary>Runs that many frames.</summary>
        public static void Frames(int pCount) { for (int i = 0; i < pCount; i++) Engine.Frame(); }

        /// <summary>Runs frames for that much game time (0.02 s each).</summary>
        public static void Wait(float pSeconds) => Frames((int)Math.Ceiling(pSeconds / 0.02f - 1e-4));

        internal static void EndFrame()
        {
            sDrawn = GUI.sDrawn;
            sQuads = GL.sQuads;
            GL.sQuads = new List<Vector3>();
        }

        /// <summary>Mouse position (pixels, origin bottom left).</summary>
        public static Vector3 MousePosition { get { return Input.sMousePosition; } set { Input.sMousePosition = value; } }
        /// <summary>Left button held (down and up frames follow from its changes).</summary>
        public static bool MouseButton { get { return Input.sHostButton; } set { Input.sHostButton = value; } }
        /// <summary>The key is down during the next frame, up the frame after.</summary>
        public static void PressKey(KeyCode pKey) => Input.PressKey(pKey);
        /// <summary>Touches on the screen (null or empty: none).</summary>
        public static Touch[] Touches { get { return Input.sTouches; } set { Input.sTouches = value; } }

        /// <summary>Screen width.</summary>
        public static int ScreenWidth { get { return Screen.sWidth; } set { Screen.sWidth = value; } }
        /// <summary>Screen height.</summary>
        public static int ScreenHeight { get { return Screen.sHeight; } set { Screen.sHeight = value; } }
        /// <summary>Application.platform.</summary>
        public static RuntimePlatform Platform { get { return Application.sPlatform; } set { Application.sPlatform = value; } }
        /// <summary>Application.systemLanguage.</summary>
        public static SystemLanguage SystemLanguage { get { return Application.sLanguage; } set { Application.sLanguage = value; } }
        /// <summary>Application.dataPath (null: back to the default).</summary>
        public static string DataPath { get { return Application.dataPath; } set { Application.sDataPath = value; } }
        /// <summary>What AudioListener.GetSpectrumData gives.</summary>
        public static float[] Spectrum { get; set; }

        /// <summary>What the last completed frame drew: GUITextures, then GUI calls, in order.</summary>
        public static IList<Drawing> Drawn => new ReadOnlyCollection<Drawing>(sDrawn);
        /// <summary>GL vertices of the last completed frame's quads.</summary>
        public static IList<Vector3> Quads => new ReadOnlyCollection<Vector3>(sQuads);
        /// <summary>Every log line so far (errors as "Error: ...", exceptions as "Exception: ...").</summary>
        public static IList<string> Log => new ReadOnlyCollection<string>(Debug.sLog);
        /// <summary>Print log lines to standard output as they come (false by default).</summary>
        public static bool Echo { get { return Debug.sEcho; } set { Debug.sEcho = value; } }
    }
}
