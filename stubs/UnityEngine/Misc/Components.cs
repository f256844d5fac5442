// Stand-in for the engine's scene components (Animator, AudioSource, AudioClip, ParticleSystem, Canvas, CanvasGroup, Camera, Renderers): state kept, nothing drawn or played.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    /// <summary>Keeps its parameters and the triggers set, so a run can read what would animate.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public readonly List<string> triggers = new List<string>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.TryGetValue(name, out var v) ? v : 0;
        /// <summary>
        /// Triggers pile up in this list and are never cleared. The engine resets a trigger once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        /// <summary>For the host, in the engine's form: length is lengthSamples / frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
    }

    /// <summary>Plays nothing; a started clip counts as playing for its length (real time, by pitch) or until stopped.</summary>
    public class AudioSource : Behaviour
    {
        float started;
        bool playing;
        public AudioClip clip { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool bypassEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public int priority { get; set; } = 128;
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public float reverbZoneMix { get; set; } = 1f;

        public bool isPlaying => playing && clip != null && isActiveAndEnabled && (loop || (Time.unscaledTime - started) * Math.Abs(pitch) < clip.length);
        public void Play() { started = Time.unscaledTime; playing = true; }
        public void Stop() => playing = false;
    }

    /// <summary>No simulation: particles are what SetParticles stored; emission lasts main.duration unless main.loop.</summary>
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public float remainingLifetime { get; set; }
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public int maxParticles { get => ps.maxParticles; set => ps.maxParticles = value; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public float duration { get => ps.duration; set => ps.duration = value; }
        }

        int maxParticles = 1000;
        bool loop = true, playing;
        float duration = 5f, started;
        readonly List<Particle> particles = new List<Particle>();

        public MainModule main => new MainModule(this);
        public int particleCount => particles.Count;
        public bool isEmitting => playing && (loop || Time.time - started < duration);
        public bool isPlaying => isEmitting || playing && particles.Count > 0;
        public void Play() { if (!playing) started = Time.time; playing = true; }
        /// <summary>
        /// Here Stop also clears the particles at once. The engine's Stop by default only stops
        /// emitting and lets live particles run out.
        /// </summary>
        public void Stop() { playing = false; particles.Clear(); }
        public int GetParticles(Particle[] buffer)
        {
            int n = Math.Min(buffer.Length, particles.Count);
            particles.CopyTo(0, buffer, 0, n);
            return n;
        }
        public void SetParticles(Particle[] buffer, int size)
        {
            particles.Clear();
            for (int i = 0; i < Math.Min(size, Math.Min(buffer.Length, maxParticles)); i++)
                if (buffer[i].remainingLifetime > 0) particles.Add(buffer[i]);
        }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        float a = 1f;
        public float alpha { get => a; set => a = Mathf.Clamp01(value); }
    }

    public sealed class Camera : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public static class RectTransformUtility
    {
        // No camera: world space is screen space, as for an overlay canvas.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => worldPoint;
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) =>
            rect.rect.Contains(rect.InverseTransformPoint(screenPoint));
    }
}
