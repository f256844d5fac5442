/*
 * Builds an AudioSource for each configured Sound entry at Awake, stores it in a private field
 * with the same name by reflection, then indexes those fields by every AudioClipNames value so
 * callers can play, wait on or fetch a source by enum or string. Volume goes through each of the
 * two mixers' "MasterVolume" parameter, mapping a 0 to 1 slider onto -80 to 20 dB and scaling it
 * by saved on/off states. When the connection layer launches a game, the saved volume is applied
 * again and the launch data's sound flag mutes or unmutes everything through onAllowAudioSettings.
 * The sources must be built before the dictionary is filled, because the dictionary copies the
 * field values.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;

using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class AudioManager : Singleton<AudioManager>
{
    /// <summary>
    /// Both mixers are written through an exposed parameter named "MasterVolume" by the adjust
    /// methods.
    /// </summary>
    [SerializeField] private AudioMixer GameMusicMixer;
    [SerializeField] private AudioMixer GameSoundsMixer;

    /// <summary>
    /// Last non-zero slider value applied to each mixer; muting passes 0, which leaves these alone,
    /// so unmuting can restore them.
    /// </summary>
    private float lastGameMusicVolume;
    private float lastGameSoundsVolume;

    public float LastGameMusicVolume { get => lastGameMusicVolume; }
    public float LastGameSoundsVolume { get => lastGameSoundsVolume; }

    public event Action<float> onAudioChanged;
    /// <summary>
    /// Raised on game launch with the launch data's sound flag; this component subscribes its own
    /// handler in OnEnable.
    /// </summary>
    public event Action<bool> onAllowAudioSettings;

    private bool allowAudioSettings = false;
    public bool AllowAudioSettings { get => allowAudioSettings; }

    [Header("Sound Assets")]
    [SerializeField] private Sound[] sounds;

    /// <summary>
    /// Each of these fields is filled by reflection only when a Sound entry's fieldName matches it,
    /// and each must also share its name with an AudioClipNames value or the dictionary build
    /// throws.
    /// </summary>
    private AudioSource LoseSound;
    private AudioSource AmbientMusic;
    private AudioSource ThreeCardBonus;
    private AudioSource FourCardBonus;
    private AudioSource FourCardBonusWin;
    private AudioSource ButtonActionGeneric;
    private AudioSource CardBurn;
    private AudioSource CardDealingCommunity;
    private AudioSource CardDealingDealer;
    private AudioSource CardDealingPlayer;
    private AudioSource ChipPlacement;
    private AudioSource GreenTick;
    private AudioSource MainGameWin;
    private AudioSource MegaWin;
    private AudioSource SuperWin;
    private AudioSource UltraWin;
    private AudioSource TotalWinIncrementation;
    private AudioSource CloseButton;
    private AudioSource ClearLastAllRebet;
    private AudioSource Chips;
    private AudioSource SwooshSound;
    private AudioSource LoadingMusic1;
    private AudioSource LoadingMusic2;
    private AudioSource LoadingMusic3;

    /// <summary>
    /// Keyed by AudioClipNames.ToString(), with one entry per enum value; the value is null when no
    /// Sound entry filled that field.
    /// </summary>
    private Dictionary<string, AudioSource> audioSources;

    private void Awake()
    {
        // Sources must exist before the dictionary copies the field values; swapping these calls
        // would store nulls.
        SetAudioSourceFieldsValues();
        DontDestroyOnLoad(this);
        AddAudioSouceFieldsToDictionary();
    }

    private void SetAudioSourceFieldsValues()
    {
        // A fieldName matching no private instance AudioSource field still adds a component, but
        // no field refers to it; a repeated fieldName leaves the field holding the later source.
        foreach (var sound in sounds)
        {
            AudioSource newSource = gameObject.AddComponent<AudioSource>();
            newSource.clip = sound.clip;
            newSource.outputAudioMixerGroup = sound.output;
            newSource.mute = sound.mute;
            newSource.bypassEffects = sound.bypassEffects;
            newSource.bypassReverbZones = sound.bypassReverbZones;
            newSource.playOnAwake = sound.playOnAwake;
            newSource.loop = sound.loop;
            newSource.priority = sound.priority;
            newSource.volume = sound.volume;
            newSource.pitch = sound.pitch;
            newSource.panStereo = sound.stereoPan;
            newSource.spatialBlend = sound.SpatialBlend;
            newSource.reverbZoneMix = sound.ReverbZoneMix;

            // Find the corresponding field by name and assign the new source
            FieldInfo field = GetType().GetField(sound.fieldName, BindingFlags.NonPublic | BindingFlags.Instance);

            if (field != null && field.FieldType == typeof(AudioSource))
            {
                field.SetValue(this, newSource);
            }
        }
    }

    private void AddAudioSouceFieldsToDictionary()
    {
        audioSources = new Dictionary<string, AudioSource>();

        // Every enum value needs a private field of the same name, or this throws and the rest of
        // Awake does not run.
        foreach (AudioClipNames audioClip in Enum.GetValues(typeof(AudioClipNames)))
        {
            // Using FieldInfo to get a specific field
            FieldInfo audioSourceField = GetType().GetField(audioClip.ToString(), BindingFlags.NonPublic | BindingFlags.Instance);

            AudioSource audioSource = null;

            if(audioSourceField != null)
            {
                audioSource = (AudioSource)audioSourceField.GetValue(this);
            }
            else
            {
                string error = "Audio Source named: " + audioClip.ToString() + "is in enum but not audioManager";
                Debug.LogError(error);
                throw new Exception(error);
            }

            audioSources.Add(audioClip.ToString(), audioSource);
        }
    }

    private void OnEnable()
    {
        onAllowAudioSettings += OnAllowAudioSettings;
        ConnectionManager.Instance.OnLaunchGame += OnLaunchGame;
    }

    private void OnDisable()
    {
        onAllowAudioSettings -= OnAllowAudioSettings;
        ConnectionManager.UnsubscribeFromEvents(() =>
        {
            ConnectionManager.Instance.OnLaunchGame -= OnLaunchGame;
        });
    }

    private void OnLaunchGame(object sender, LaunchGameData e)
    {
        // Both mixers share one saved key, defaulting to 0.5, which maps to -30 dB; skipPrefs
        // false writes the same value back.
        float masterVolume = PlayerPrefs.GetFloat("MasterVolume", 0.5f);

        AdjustGameSoundsVolume(masterVolume, false);
        AdjustMusicVolume(masterVolume, false);

        // Volumes are applied first so the remembered levels are set, and an unmute triggered here
        // restores them instead of 0.
        onAllowAudioSettings(e.Sound);
    }

    /// <summary>
    /// Unmuting restores the last non-zero volumes rather than the saved preference.
    /// </summary>
    public void OnAllowAudioSettings(bool allowed)
    {
        allowAudioSettings = allowed;

        if (allowed)
        {
            UnMuteAllSounds();
        }
        else
        {
            MuteAllSounds();
        }
    }

    /// <summary>
    /// May return null when the enum value's field was never filled by a Sound entry.
    /// </summary>
    public AudioSource GetSource(AudioClipNames name)
    {
        if (!audioSources.ContainsKey(name.ToString()))
        {
            string error = "Could not find audio clip named: " + name.ToString();
            Debug.LogError(error);
            throw new Exception(error);
        }

        return audioSources[name.ToString()];
    }

    /// <summary>
    /// A call with only the enum binds to the one-argument overload below, not this one. With
    /// isRepeating false the loop flag is cleared on the source itself, so later plays don't loop
    /// either; true keeps the configured setting. A null source is skipped.
    /// </summary>
    public void PlaySound(AudioClipNames clipToPlay, bool isRepeating = false)
    {
        if (!audioSources.ContainsKey(clipToPlay.ToString()))
        {
            string error = "Could not find audio clip named: " + clipToPlay.ToString();
            Debug.LogError(error);
            throw new Exception(error);
        }

        if(!isRepeating && audioSources[clipToPlay.ToString()] != null)
        {
            audioSources[clipToPlay.ToString()].loop = false;
        }

        if (audioSources[clipToPlay.ToString()] != null)
        {
            audioSources[clipToPlay.ToString()].Play();
        }
    }

    /// <summary>
    /// Unlike the two-argument overload, this leaves loop as configured and calls Play on whatever
    /// source is stored.
    /// </summary>
    public void PlaySound(AudioClipNames clipToPlay)
    {
        if (!audioSources.ContainsKey(clipToPlay.ToString()))
        {
            string error = "Could not find audio clip named: " + clipToPlay.ToString();
            Debug.LogError(error);
            throw new Exception(error);
        }

        audioSources[clipToPlay.ToString()].Play();
    }

    public void PlayGenericBtnSound()
    {
        // No key check: the ButtonActionGeneric entry is expected to exist and hold a source.
        audioSources[AudioClipNames.ButtonActionGeneric.ToString()].Play();
    }

    /// <summary>
    /// The string must match an AudioClipNames name exactly, case included, since the dictionary
    /// uses the default comparer.
    /// </summary>
    public void PlaySound(string clipToPlay)
    {
        if (!audioSources.ContainsKey(clipToPlay))
        {
            string error = "Could not find audio clip named: " + clipToPlay;
            Debug.LogError(error);
            throw new Exception(error);
        }

        audioSources[clipToPlay].Play();
    }

    /// <summary>
    /// Yields once per frame until the source stops, and ends on its first step if the source is
    /// not playing. The key check runs only when the enumerator is first advanced, so a bad name
    /// throws inside the coroutine runner, not at the call.
    /// </summary>
    public IEnumerator WaitForAudioSource(AudioClipNames source)
    {
        if (!audioSources.ContainsKey(source.ToString()))
        {
            string error = "Could not find audio clip named: " + source.ToString();
            Debug.LogError(error);
            throw new Exception(error);
        }


        while (audioSources[source.ToString()].isPlaying)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Ends only when the source stops, which a looping source does not do on its own.
    /// </summary>
    public IEnumerator PlayAndWaitForAudioSource(AudioClipNames source)
    {
        if (!audioSources.ContainsKey(source.ToString()))
        {
            string error = "Could not find audio clip named: " + source.ToString();
            Debug.LogError(error);
            throw new Exception(error);
        }

        audioSources[source.ToString()].Play();

        while (audioSources[source.ToString()].isPlaying)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Saves the raw slider unless skipPrefs is set, remembers it if non-zero, scales it by the
    /// saved "GameSoundsState" (default 1) and writes the dB value. Example: slider 0.8 with state
    /// 1 gives Lerp(-80, 20, 0.8) = 0 dB; with state 0 it gives -80 dB.
    /// </summary>
    public void AdjustGameSoundsVolume(float sliderValue, bool skipPrefs = false)
    {
        if (!skipPrefs)
        {
            PlayerPrefs.SetFloat("MasterVolume", sliderValue);
        }

        if (sliderValue != 0)
        {
            lastGameSoundsVolume = sliderValue;
        }

        sliderValue *= PlayerPrefs.GetInt("GameSoundsState", 1);
        float audioValue = MapSliderToAudio(sliderValue);
        GameSoundsMixer.SetFloat("MasterVolume", audioValue);
    }

    /// <summary>
    /// Same steps as AdjustGameSoundsVolume, scaled by "MusicState" and applied to the music mixer;
    /// both write the same "MasterVolume" preference.
    /// </summary>
    public void AdjustMusicVolume(float sliderValue, bool skipPrefs = false)
    {
        if (!skipPrefs)
        {
            PlayerPrefs.SetFloat("MasterVolume", sliderValue);
        }

        if (sliderValue != 0)
        {
            lastGameMusicVolume = sliderValue;
        }

        sliderValue *= PlayerPrefs.GetInt("MusicState", 1);
        float audioValue = MapSliderToAudio(sliderValue);
        GameMusicMixer.SetFloat("MasterVolume", audioValue);
    }

    public void MuteAllSounds()
    {
        MuteGameSounds();
        MuteMusic();
    }

    public void UnMuteAllSounds()
    {
        UnmuteGameSounds();
        UnmuteMusic();
    }

    /// <summary>
    /// Passing 0 with skipPrefs leaves both the saved preference and the remembered volume
    /// unchanged.
    /// </summary>
    public void MuteGameSounds()
    {
        AdjustGameSoundsVolume(0, true);
    }

    /// <summary>
    /// If no non-zero volume was ever applied, the remembered value is still 0 and this stays
    /// silent.
    /// </summary>
    public void UnmuteGameSounds()
    {
        AdjustGameSoundsVolume(lastGameSoundsVolume, true);
    }

    public void MuteMusic()
    {
        AdjustMusicVolume(0, true);
    }

    public void UnmuteMusic()
    {
        AdjustMusicVolume(lastGameMusicVolume, true);
    }

    /// <summary>
    /// Mathf.Lerp clamps its t, so slider values outside 0 to 1 land at -80 or 20 dB.
    /// </summary>
    public float MapSliderToAudio(float sliderValue)
    {
        return Mathf.Lerp(-80f, 20f, sliderValue);
    }

    /// <summary>
    /// Clamped to 0 to 1; for example, -30 dB gives 0.5.
    /// </summary>
    public float MapAudioToSlider(float audioValue)
    {
        return Mathf.InverseLerp(-80f, 20f, audioValue);
    }
}
