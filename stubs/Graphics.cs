// Stand-in for Unity's engine: textures, materials, GL, lightmaps and Resources (sizes and values are kept, nothing is drawn).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>Texture pixel formats.</summary>
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    /// <summary>Texture wrap modes.</summary>
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    /// <summary>Render texture formats.</summary>
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

    /// <summary>Base of the textures: a size, a name, a wrap mode.</summary>
    public class Texture : Object
    {
        /// <summary>Width in pixels.</summary>
        public int width { get; internal set; }
        /// <summary>Height in pixels.</summary>
        public int height { get; internal set; }
        /// <summary>Wrap mode (kept).</summary>
        public TextureWrapMode wrapMode { get; set; }
    }

    /// <summary>A texture of a given size (no pixels are kept).</summary>
    public sealed class Texture2D : Texture
    {
        /// <summary>A texture of that size.</summary>
        public Texture2D(int pWidth, int pHeight, TextureFormat pFormat, bool pMipmap) { width = pWidth; height = pHeight; }
        /// <summary>A texture of that size.</summary>
        public Texture2D(int pWidth, int pHeight) : this(pWidth, pHeight, TextureFormat.ARGB32, true) { }

        /// <summary>Takes the size of a PNG image; false (size kept) when the bytes are no PNG.</summary>
        public bool LoadImage(byte[] pData)
        {
            if (!Png.ReadSize(pData, out int lWidth, out int lHeight)) return false;
            width = lWidth;
            height = lHeight;
            return true;
        }

        /// <summary>Sets a pixel (pixels are not kept).</summary>
        public void SetPixel(int pX, int pY, Color pColor) { }

        /// <summary>Uploads the pixels (nothing to do here).</summary>
        public void Apply() { }
    }

    /// <summary>A texture a camera renders into.</summary>
    public sealed class RenderTexture : Texture
    {
        /// <summary>A render texture of that size.</summary>
        public RenderTexture(int pWidth, int pHeight, int pDepth, RenderTextureFormat pFormat) { width = pWidth; height = pHeight; }
        /// <summary>Creates it on the GPU (always succeeds here).</summary>
        public bool Create() => true;
        /// <summary>Power-of-two flag (kept).</summary>
        public bool isPowerOfTwo { get; set; }
    }

    /// <summary>A material: named properties (textures, colours, floats).</summary>
    public sealed class Material : Object
    {
        private readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Color> mColors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> mFloats = new Dictionary<string, float>();

        /// <summary>A material with that shader name.</summary>
        public Material(string pShaderName) => name = pShaderName;

        /// <summary>A copy of a material.</summary>
        public Material(Material pSource)
        {
            name = pSource.name;
            mTextures = new Dictionary<string, Texture>(pSource.mTextures);
            mColors = new Dictionary<string, Color>(pSource.mColors);
            mFloats = new Dictionary<string, float>(pSource.mFloats);
        }

        /// <summary>"_MainTex".</summary>
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        /// <summary>"_Color" (white by default).</summary>
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        /// <summary>Sets a texture property.</summary>
        public void SetTexture(string pName, Texture pValue) => mTextures[pName] = pValue;
        /// <summary>A texture property, or null.</summary>
        public Texture GetTexture(string pName) => mTextures.TryGetValue(pName, out Texture lValue) ? lValue : null;
        /// <summary>Sets a colour property.</summary>
        public void SetColor(string pName, Color pValue) => mColors[pName] = pValue;
        /// <summary>A colour property (white when unset).</summary>
        public Color GetColor(string pName) => mColors.TryGetValue(pName, out Color lValue) ? lValue : Color.white;
        /// <summary>Sets a float property.</summary>
        public void SetFloat(string pName, float pValue) => mFloats[pName] = pValue;
        /// <summary>A float property (0 when unset).</summary>
        public float GetFloat(string pName) => mFloats.TryGetValue(pName, out float lValue) ? lValue : 0f;
        /// <summary>Activates a pass for GL drawing (always succeeds).</summary>
        public bool SetPass(int pPass) => true;
    }

    /// <summary>Immediate drawing: keeps the vertices of the frame's quads (Host.Quads).</summary>
    public static class GL
    {
        /// <summary>Quads mode.</summary>
        public const int QUADS = 7;
        internal static List<Vector3> sQuads = new List<Vector3>();
        private static int sMode = -1;
        /// <summary>Saves the matrices (nothing here).</summary>
        public static void PushMatrix() { }
        /// <summary>Restores the matrices (nothing here).</summary>
        public static void PopMatrix() { }
        /// <summary>Orthographic 0..1 projection (nothing here).</summary>
        public static void LoadOrtho() { }
        /// <summary>Begins a primitive.</summary>
        public static void Begin(int pMode) => sMode = pMode;
        /// <summary>Ends the primitive.</summary>
        public static void End() => sMode = -1;
        /// <summary>Vertex colour (ignored).</summary>
        public static void Color(Color pColor) { }
        /// <summary>Texture coordinate (ignored).</summary>
        public static void TexCoord2(float pX, float pY) { }
        /// <summary>A vertex: kept when drawing quads.</summary>
        public static void Vertex3(float pX, float pY, float pZ) { if (sMode == QUADS) sQuads.Add(new Vector3(pX, pY, pZ)); }
    }

    /// <summary>A lightmap pair.</summary>
    public sealed class LightmapData
    {
        /// <summary>Far lightmap.</summary>
        public Texture2D lightmapFar { get; set; }
        /// <summary>Near lightmap.</summary>
        public Texture2D lightmapNear { get; set; }
    }

    /// <summary>The scene's lightmaps.</summary>
    public static class LightmapSettings
    {
        internal static LightmapData[] sLightmaps = new LightmapData[0];
        /// <summary>Lightmaps in use (empty by default).</summary>
        public static LightmapData[] lightmaps { get { return sLightmaps; } set { sLightmaps = value ?? new LightmapData[0]; } }
    }

    /// <summary>Assets under dataPath/Resources.</summary>
    public static class Resources
    {
        /// <summary>A Texture2D read from "dataPath/Resources/path.png" (named after path), or null.</summary>
        public static Object Load(string pPath, Type pType)
        {
            string lFile = Path.Combine(Application.dataPath, "Resources", pPath + ".png");
            if (pType != typeof(Texture2D) || !File.Exists(lFile)) return null;
            Texture2D lTexture = new Texture2D(2, 2) { name = pPath };
            lTexture.LoadImage(File.ReadAllBytes(lFile));
            return lTexture;
        }
    }

    /// <summary>Reads a PNG's size; writes blank PNGs.</summary>
    internal static class Png
    {
        private static readonly byte[] sSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        internal static bool ReadSize(byte[] pData, out int pWidth, out int pHeight)
        {
            pWidth = pHeight = 0;
            if (pData == null || pData.Length < 24) return false;
            for (int i = 0; i < 8; i++) if (pData[i] != sSignature[i]) return false;
            if (pData[12] != 'I' || pData[13] != 'H' || pData[14] != 'D' || pData[15] != 'R') return false;
            pWidth = BigEndian(pData, 16);
            pHeight = BigEndian(pData, 20);
            return true;
        }

        private static int BigEndian(byte[] pData, int pOffset)
        {
            return (pData[pOffset] << 24) | (pData[pOffset + 1] << 16) | (pData[pOffset + 2] << 8) | pData[pOffset + 3];
        }

        /// <summary>A black opaque RGB PNG of that size.</summary>
        internal static byte[] Blank(int pWidth, int pHeight)
        {
            MemoryStream lOut = new MemoryStream();
            lOut.Write(sSignature, 0, 8);
            byte[] lHeader = new byte[13];
            Put(lHeader, 0, pWidth);
            Put(lHeader, 4, pHeight);
            lHeader[8] = 8;
            lHeader[9] = 2;
            Chunk(lOut, "IHDR", lHeader);
            MemoryStream lPixels = new MemoryStream();
            using (ZLibStream lZip = new ZLibStream(lPixels, CompressionLevel.Optimal, true))
            {
                byte[] lRow = new byte[1 + pWidth * 3];
                for (int y = 0; y < pHeight; y++) lZip.Write(lRow, 0, lRow.Length);
            }
            Chunk(lOut, "IDAT", lPixels.ToArray());
            Chunk(lOut, "IEND", new byte[0]);
            return lOut.ToArray();
        }

        private static void Put(byte[] pData, int pOffset, int pValue)
        {
            pData[pOffset] = (byte)(pValue >> 24);
            pData[pOffset + 1] = (byte)(pValue >> 16);
            pData[pOffset + 2] = (byte)(pValue >> 8);
            pData[pOffset + 3] = (byte)pValue;
        }

        private static void Chunk(Stream pOut, string pType, byte[] pData)
        {
            byte[] lBody = new byte[4 + pData.Length];
            for (int i = 0; i < 4; i++) lBody[i] = (byte)pType[i];
            Array.Copy(pData, 0, lBody, 4, pData.Length);
            byte[] lNumber = new byte[4];
            Put(lNumber, 0, pData.Length);
            pOut.Write(lNumber, 0, 4);
            pOut.Write(lBody, 0, lBody.Length);
            uint lCrc = 0xFFFFFFFFu;
            foreach (byte lByte in lBody)
            {
                lCrc ^= lByte;
                for (int k = 0; k < 8; k++) lCrc = (lCrc & 1) != 0 ? 0xEDB88320u ^ (lCrc >> 1) : lCrc >> 1;
            }
            Put(lNumber, 0, (int)~lCrc);
            pOut.Write(lNumber, 0, 4);
        }
    }
}
