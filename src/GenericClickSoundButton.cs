/*
 * Hooks a Button's click to the SoundAgent's generic button sound in Start, or, when setBySelf2 is
 * false, leaves that to callers of PlayGenericSound.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Button))]
public class GenericClickSoundButton : MonoBehaviour
{
    public bool setBySelf2 = true;
    private bool wasSet = false;
    private SoundAgent _soundAgent;
    private SoundAgent LazySoundAgent 
    {
        get 
        {
            // Includes inactive objects, unlike the search in Start, and searches again on each
            // call until one is found.
            if(_soundAgent == null) _soundAgent = FindFirstObjectByType<SoundAgent>(FindObjectsInactive.Include);
            return _soundAgent;
        }
    }
    void Start()
    {
        if(wasSet || !setBySelf2)return;

        Button button = GetComponent<Button>();
        // Searches active objects only; Start does not run again, so without an agent here the
        // button never gets the listener.
        SoundAgent soundAgent = FindFirstObjectByType<SoundAgent>();
        if (soundAgent != null)
        {
            button.onClick.AddListener(soundAgent.PlayGenericBtnSound);
            wasSet = true;
        }
        else
        {
            Debug.LogWarning("SoundAgent not found in the scene.");
        }
    }

    public void PlayGenericSound()
    {
        LazySoundAgent.PlayGenericBtnSound();
    }
}
