/*
 * Mirrors this object's own Toggle onto two other toggles. Awake copies the starting state, and
 * every later change is then pushed to both.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class CardsColorToggle : MonoBehaviour
{
    [SerializeField] Toggle deckToggle;
    [SerializeField] Toggle miniToggle;
    Toggle toggle;

    private void Awake()
    {
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(OnValueChanged);
        
        deckToggle.isOn = toggle.isOn;
        miniToggle.isOn = toggle.isOn;
    }

    void OnValueChanged(bool value)
    {
        deckToggle.isOn = value;
        miniToggle.isOn = value;
    }
}
