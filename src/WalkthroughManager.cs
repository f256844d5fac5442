using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Connects the global tutorial toggle and the end-of-round event to the single Walkthrough found
/// in the scene.
/// </summary>
public class WalkthroughManager : MonoBehaviour
{
    Walkthrough walkthrough;
    StateController stateController;


    #region Unity functions
    void Awake()
    {
        //find components
        walkthrough = FindFirstObjectByType<Walkthrough>(FindObjectsInactive.Include);
        // Both lookups include inactive objects, so a Walkthrough or StateController that starts
        // hidden is still found.
        stateController = FindFirstObjectByType<StateController>(FindObjectsInactive.Include);

        // Add event listeners
        WalkthroughToggle.onValuesChanged += OnWalkthroughToggleChanged;
        stateController.OnEndRound += OnEndRound;

        // Initially sets whether disable / enable walkthroughs based on initial value
        OnWalkthroughToggleChanged(WalkthroughToggle.WalkthroughEnabled);
    }

    void OnDestroy()
    {
        // Remove event listeners
        WalkthroughToggle.onValuesChanged -= OnWalkthroughToggleChanged;
        // The toggle event is static and outlives this object, so it must be unsubscribed or it
        // would keep calling a destroyed component.
        stateController.OnEndRound -= OnEndRound;
    }

    #endregion
    #region Internal Logic
    void OnEndRound(object sender, System.EventArgs args)
    {
        //Disable skippable steps after the first round
        Walkthrough.displayStartStages = false;
    }

    void OnWalkthroughToggleChanged(bool on)
    {
        if (on) walkthrough.Enable();
        else walkthrough.Disable();
    }
    #endregion
}
