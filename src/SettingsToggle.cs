/*
 * Makes a Toggle look like a sliding switch. On enable it subscribes and applies the current state
 * at once. On slides the handle to -handleX and shows the on text; off slides it to +handleX and
 * shows the off text, keeping the handle's y.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingsToggle : MonoBehaviour
{
    [SerializeField] private Image handleImage;
    
    [SerializeField] private TextMeshProUGUI onText;
    
    [SerializeField] private TextMeshProUGUI offText;

    [SerializeField] private float handleX;
    
    private Toggle toggle;

    private void OnEnable()
    {
        // The Toggle must be on the same GameObject, and it is fetched again on each enable.
        toggle = GetComponent<Toggle>();
        
        toggle.onValueChanged.AddListener(OnValueChanged);

        // Applying the state now makes the visuals match any state set while this object was
        // disabled.
        OnValueChanged(toggle.isOn);
    }

    private void OnDisable()
    {
        toggle.onValueChanged.RemoveListener(OnValueChanged);
    }

    private void OnValueChanged(bool value)
    {
        if (value)
        {
            SwitchOn();
        }
        else
        {
            SwitchOff();
        }
    }

    private void SwitchOn()
    {
        handleImage.rectTransform.anchoredPosition = new Vector3(-handleX, handleImage.rectTransform.anchoredPosition.y);
        
        onText.gameObject.SetActive(true);
        offText.gameObject.SetActive(false);
    }

    private void SwitchOff()
    {
        handleImage.rectTransform.anchoredPosition = new Vector3(handleX, handleImage.rectTransform.anchoredPosition.y);
        
        onText.gameObject.SetActive(false);
        offText.gameObject.SetActive(true);
    }

}
