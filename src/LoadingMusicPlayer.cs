/*
 * Plays one randomly chosen clip from musicNames through AudioManager. It starts on Start when
 * playOnAwake is set and stops when the component is disabled.
 */
using System;
using UnityEngine;

public class LoadingMusicPlayer : MonoBehaviour
{
    [SerializeField]
    private bool playOnAwake = true;
    private readonly System.Random random = new();

    [SerializeField]
    private AudioClipNames[] musicNames;

    private AudioSource currentSource;

    // Start is called before the first frame update
    void Start()
    {
        if (playOnAwake)
        {
            StartMusic();
        }
    }
    private void OnDisable()
    {
        if(currentSource != null)
        {
            currentSource.Stop();
        }
    }

    public void StartMusic()
    {
        if(currentSource != null) {currentSource.Stop(); }
        // An empty musicNames array throws here, since random.Next(0) returns 0. A null source is
        // not played.
        currentSource = Singleton<AudioManager>.Instance.GetSource(musicNames[random.Next(musicNames.Length)]);
        if (currentSource != null)
        {
            currentSource.Play();
        }
    }
}
