/*
 * Plays the generic click sound whenever its Toggle turns on, using a SoundAgent from the
 * reference holder.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Toggle))]
public class GenericClickSoundToggle : MonoBehaviour, IReferenceRequest
{
    public bool playSound = true;
    private SoundAgent soundAgent;

    public void ResolveReferences(IReferenceHolder holder)
    {
        soundAgent = holder.RequestReference<SoundAgent>();

        Toggle toggle = GetComponent<Toggle>();
        // The listener is added only here, so the toggle stays silent until references are
        // resolved.
        toggle.onValueChanged.AddListener(PlayClickSound);
    }

    private void PlayClickSound(bool isOn)
    {
        // Turning the toggle off plays nothing.
        if(isOn && playSound)
        {
            soundAgent.PlayGenericBtnSound();
        }
    }
}
