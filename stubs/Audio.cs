// Stand-in for Unity's engine: audio (clips, sources and the listener keep their state; no sound is played).
using System;

namespace UnityEngine
{
    /// <summary>Spectrum analysis windows.</summary>
    public enum FFTWindow { Rectangular = 0, Triangle = 1, Hamming = 2, Hanning = 3, Blackman = 4, BlackmanHarris = 5 }

    /// <summary>Audio file types.</summary>
    public enum AudioType { UNKNOWN = 0, MPEG = 13, OGGVORBIS = 14, WAV = 20, AUDIOQUEUE = 24 }

    /// <summary>A sound (named after its file; its length is unknown: 0).</summary>
    public sealed class AudioClip : Object
    {
        /// <summary>Length in seconds (0: unknown, a playing source never ends by itself).</summary>
        public float length { get; internal set; }
    }

    /// <summary>Plays a clip: keeps clip, time, volume, loop and the playing state.</summary>
    public sealed class AudioSource : Behaviour
    {
        /// <summary>The clip.</summary>
        public AudioClip clip { get; set; }
        /// <summary>Play position in seconds.</summary>
        public float time { get; set; }
        /// <summary>Volume (1 by default).</summary>
        public float volume { get; set; } = 1f;
        /// <summary>Loops at the clip's end.</summary>
        public bool loop { get; set; }
        /// <summary>True while playing.</summary>
        public bool isPlaying { get; private set; }
        /// <summary>Starts playing.</summary>
        public void Play() => isPlaying = true;
        /// <summary>Stops and rewinds.</summary>
        public void Stop() { isPlaying = false; time = 0f; }

        internal override void Tick(float pDelta)
        {
            if (!isPlaying || !enabled) return;
            time += pDelta;
            float lLength = clip == null ? 0f : clip.length;
            if (lLength <= 0f || time < lLength) return;
            if (loop) time %= lLength;
            else Stop();
        }
    }

    /// <summary>The ears: a global volume and the spectrum the host gives.</summary>
    public sealed class AudioListener : Behaviour
    {
        /// <summary>Global volume (1 by default).</summary>
        public static float volume { get; set; } = 1f;

        /// <summary>Copies the host's spectrum (Host.Spectrum) into samples; zeros otherwise.</summary>
        public static void GetSpectrumData(float[] pSamples, int pChannel, FFTWindow pWindow)
        {
            float[] lSpectrum = Host.Spectrum;
            for (int i = 0; i < pSamples.Length; i++) pSamples[i] = lSpectrum != null && i < lSpectrum.Length ? lSpectrum[i] : 0f;
        }
    }
}
