using UnityEngine;
using UnityEngine.UI;

public class CallWhenToggleIsTrue : MonoBehaviour
{
    [SerializeField] private Toggle toggle;  // Reference to the Toggle component
    public UnityEngine.Events.UnityEvent onToggleTrue; // UnityEvent to trigger when toggle is true

    // New method to set toggle state without firing OnToggleValueChanged
    public void SetToggleStateWithoutEvent(bool state)
    {
        // Temporarily remove the listener
        toggle.onValueChanged.RemoveListener(OnToggleValueChanged);

        // Set the toggle state
        toggle.isOn = state;

        // Reattach the listener
        toggle.onValueChanged.AddListener(OnToggleValueChanged);
    }


    private void Start()
    {
        // Without both references the listener is never attached, so the component does nothing.
        if (toggle == null || onToggleTrue == null)
        {
            Debug.LogError("Toggle or UnityEvent not assigned!");
            return;
        }

        // Add a listener that gets called when the toggle's value changes; one that
        // SetToggleStateWithoutEvent attached before Start is not added twice
        toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
        toggle.onValueChanged.AddListener(OnToggleValueChanged);
    }

    // Method that gets called when the toggle's value changes
    private void OnToggleValueChanged(bool isOn)
    {
        if (isOn)
        {
            // Invoke the UnityEvent when toggle is true
            onToggleTrue.Invoke();
        }
    }
}
