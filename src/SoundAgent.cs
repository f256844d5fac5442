/*
 * Connects the master volume slider, the volume toggle and the AudioManager singleton. Slider
 * moves and AudioManager volume changes both reach OnAudioChanged. It sets the slider, applies the
 * value to game sounds and music, remembers the last audible level and keeps the toggle in step.
 * The toggle's ChangeVolumeState mutes or unmutes and moves the slider, which loops back to
 * OnAudioChanged. AllowAuioSettings shows or hides the settings group and mutes everything when
 * hidden. The toggle and group come from ResolveReferences and are null-checked where used.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Game_Engine;
using BaseCode;
using UnityEngine.Events;


public class SoundAgent : MonoBehaviour, IReferenceProvider, IReferenceRequest
{
    [SerializeField]
    private Slider audioSlider = default;

    public List<RectTransform> audioSettingUI = new();
    private float valueBeforeMute = 1;
    private VolumeToggleTag _volumeToggleTag;
    private AudioSettingsUIGroupTag _audioSettingsUIGroupTag;
    private IReferenceHolder _referenceHolder;

    public event Action<float> onAudioChanged;

    public void PlaySound(string clipToPlay)
    {
        Singleton<AudioManager>.Instance.PlaySound(clipToPlay);
    }

    public void PlaySound(AudioClipNames name)
    {
        Singleton<AudioManager>.Instance.PlaySound(name);
    }

    public void PlayGenericBtnSound()
    {
        Singleton<AudioManager>.Instance.PlayGenericBtnSound();
    }

    public void ChangeAllGameSoundsFromSlider(float sliderValue)
    {
        Singleton<AudioManager>.Instance.AdjustGameSoundsVolume(sliderValue);
        Singleton<AudioManager>.Instance.AdjustMusicVolume(sliderValue);
    }

    public void OnAudioChanged(float value)
    {
        // Setting the slider fires its listener, which calls this method again with the same
        // value; the inequality check stops that nested call from setting it once more.
        if (null != audioSlider && audioSlider.value != value)
            audioSlider.value = value;
        ChangeAllGameSoundsFromSlider(value);
        bool isMute = value == 0.0f;
        // Zero is never stored, so ChangeVolumeState(true) always restores an audible level. Stored
        // before the toggle turns on, which restores this value to the slider.
        if (!isMute)
            valueBeforeMute = value;
        if (null != _volumeToggleTag)
        {
            // The click sound is off around the change, so this programmatic update plays nothing.
            // Example: dragging the slider to 0 turns the toggle off, and its listener calls
            // ChangeVolumeState(false). Dragging back to 0.3 stores 0.3, turns the toggle on, and
            // ChangeVolumeState(true) sets the slider to 0.3 again.
            _volumeToggleTag.target.GetComponent<GenericClickSoundToggle>().playSound = false;
            _volumeToggleTag.target.isOn = !isMute;
            _volumeToggleTag.target.GetComponent<GenericClickSoundToggle>().playSound = true;
        }
    }

    public void OnEnable()
    {
        onAudioChanged += OnAudioChanged;
    }

    public void OnDisable()
    {
        onAudioChanged -= OnAudioChanged;
    }

    public void Start()
    {
        // OnEnable has already attached OnAudioChanged to onAudioChanged, so the Invoke below has
        // a handler. The saved MasterVolume, 0.5 by default, then takes the same path as a slider
        // move.
        audioSlider?.onValueChanged.AddListener(OnAudioChanged);

        onAudioChanged.Invoke(PlayerPrefs.GetFloat("MasterVolume", 0.5f));
        AllowAuioSettings(Singleton<AudioManager>.Instance.AllowAudioSettings);
        // Adds the event's delegate as it stands now, so AudioManager calls the handlers
        // onAudioChanged held at this moment, not ones added later.
        Singleton<AudioManager>.Instance.onAudioChanged += onAudioChanged;
        Singleton<AudioManager>.Instance.onAllowAudioSettings += AllowAuioSettings;
    }

    public void OnDestroy()
    {
        // The AudioManager outlives the game scene, which is loaded again after each round.
        Singleton<AudioManager>.UnsubscribeFromEvents(() =>
        {
            Singleton<AudioManager>.Instance.onAudioChanged -= OnAudioChanged;
            Singleton<AudioManager>.Instance.onAllowAudioSettings -= AllowAuioSettings;
        });
    }

    /// <summary>
    /// Shows or hides the audio settings group and, when shown, restores the saved mute state
    /// without firing the toggle's listener; when hidden (no sound allowed), keeps every sound muted.
    /// </summary>
    public void AllowAuioSettings(bool allow)
    {
        _audioSettingsUIGroupTag?.target.SetActive(allow);
        if (allow)
        {
            // Missing keys default to 1, so a first run starts with sound on.
            bool isVolumeToggleOn = PlayerPrefs.GetInt("VolumeState", 1) == 1;
            bool isGameSoundsToggleOn = PlayerPrefs.GetInt("GameSoundsState", 1) == 1;
            bool isAmbienceToggleOn = PlayerPrefs.GetInt("MusicState", 1) == 1;
            // SetIsOnWithoutNotify restores the saved state without running listeners;
            // ChangeVolumeState is then called directly once to apply it.
            _volumeToggleTag?.target.SetIsOnWithoutNotify(isVolumeToggleOn);
            // Removed first, so repeated calls with allow true keep a single ChangeVolumeState listener.
            _volumeToggleTag?.target.onValueChanged.RemoveListener(ChangeVolumeState);
            _volumeToggleTag?.target.onValueChanged.AddListener(ChangeVolumeState);
            ChangeVolumeState(isVolumeToggleOn);
        }
        else
            Singleton<AudioManager>.Instance.MuteAllSounds();
    }

    public void ChangeVolumeState(bool toggleValue)
    {
        // Saved first, so the state AllowAuioSettings reads next time matches the toggle.
        PlayerPrefs.SetInt("VolumeState", toggleValue ? 1 : 0);
        if (toggleValue)
        {
            Singleton<AudioManager>.Instance.UnMuteAllSounds();
            // Moving the slider runs OnAudioChanged, which applies the restored level to game
            // sounds and music.
            if (null != audioSlider)
                audioSlider.value = valueBeforeMute;
        }
        else
        {
            Singleton<AudioManager>.Instance.MuteAllSounds();
            // A zero slider makes OnAudioChanged keep the toggle off and leave valueBeforeMute
            // unchanged.
            if (null != audioSlider)
                audioSlider.value = 0;
        }
    }

    public void RegisterReference(IReferenceHolder holder)
    {
        _referenceHolder = holder;
        _referenceHolder.RegisterReference(this);
    }

    public void UnregisterReference()
    {
    }

    public void ResolveReferences(IReferenceHolder holder)
    {
        _volumeToggleTag = holder.RequestReference<VolumeToggleTag>();
        _audioSettingsUIGroupTag = holder.RequestReference<AudioSettingsUIGroupTag>();
    }
}
