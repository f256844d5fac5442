/*
 * Holds the walkthrough on/off flag as static state shared by all toggles, pushes it to each
 * Toggle when enabled, and raises onValuesChanged only on a real change, whether set in code or by
 * a Toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class WalkthroughToggle : MonoBehaviour
{
    [SerializeField]
    Toggle toggle;

    public static System.Action<bool> onValuesChanged;

    public static bool WalkthroughEnabled
    {
        get => _walkthroughEnabled;
        set
        {
            if (_walkthroughEnabled != value)
            {
                // The handler changes the field and raises the change event once.
                OnToggleValueChanged(value);
            }
        }
    }

    /// <summary>
    /// Walkthroughs start off.
    /// </summary>
    private static bool _walkthroughEnabled = false;

    #region Unity functions
    void OnEnable()
    {
        // Syncing before adding the listener keeps this UI update from calling back into the
        // handler.
        if (toggle.isOn != WalkthroughEnabled)
        {
            toggle.isOn = WalkthroughEnabled;
        }

        // add event listener
        toggle.onValueChanged.AddListener(OnToggleValueChanged);
    }

    void OnDisable()
    {
        // remove event listener
        toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
    }
    #endregion
    #region Internal Logic
    static void OnToggleValueChanged(bool on)
    {
        if (WalkthroughEnabled != on)
        {
            _walkthroughEnabled = on;
            onValuesChanged?.Invoke(on);
        }
    }
    #endregion
}
