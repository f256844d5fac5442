/*
 * Inspector settings for one AudioSource; AudioManager copies each field onto a new source and
 * assigns it to its private field named by fieldName.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

[Serializable]
public class Sound
{
    [Header("Field Name")]
    [Tooltip("Must use correct name based on AudioClipNames enum")] public string fieldName;

    [Header("General")]
    public AudioClip clip;
    public AudioMixerGroup output;

    [Header("bools")]
    public bool mute;
    public bool bypassEffects;
    public bool bypassReverbZones;
    public bool playOnAwake;
    public bool loop;

    [Header("Audio Settings")]
    [Range(0f, 256f)] public int priority;
    [Range(0f, 1f)] public float volume;
    [Range(-3f, 3f)] public float pitch;
    [Range(-1f, 1f)] public float stereoPan;
    [Range(0f, 1f)] public float SpatialBlend;
    [Range(0f, 1.1f)] public float ReverbZoneMix;
}
