/*
 * Jumps the walkthrough to one named step when a listed button is clicked, optionally at most once
 * per side-bets banner. OnEnable subscribes each button and the banner's close-start event, and
 * OnDisable removes them. A click sets the showed flag and the banner starting to close clears it,
 * so with showOnce the step can be shown again after each banner close.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using static ReferenceHolderExtension;

/// <summary>
/// Stage that gets invoked when any of the given `buttons` gets clicked
/// </summary>
public class ButtonsClickStageController : WalkthroughStageController
{
    [SerializeField] private Button[] buttons;
    
    [SerializeField] private string stage;
    [SerializeField] private bool showOnce;
    
    private bool showed;
    private SideBetsUIManager _uiManager;
    private WalkthroughStep _step;
    
    private SideBetsUIManager UIManager
    {
        get
        {
            if (null == _uiManager)
            {
                // Includes inactive objects, so the manager is found even while its banner is
                // hidden.
                _uiManager = FindFirstObjectByType<SideBetsUIManager>(FindObjectsInactive.Include);
            }

            return _uiManager;
        }
    }

    private WalkthroughStep Step
    {
        get
        {
            if (_step == null)
            {
                _step = FindStep(stage);
            }
            return _step;
        }
    }

    private void OnEnable()
    {
        foreach (var button in buttons)
        {
            button.onClick.AddListener(OnButtonClick);
        }

        UIManager.onBannerCloseStart += OnBannerClosed;
    }
    
    private void OnDisable()
    {
        foreach (var button in buttons)
        {
            button.onClick.RemoveListener(OnButtonClick);
        }
        if (null != UIManager)
        {
            UIManager.onBannerCloseStart -= OnBannerClosed;
        }
    }
    
    private void OnBannerClosed()
    {
        showed = false;
    }

    private void OnButtonClick()
    {
        // With showOnce off this check has no effect and every click jumps to the step; with it
        // on, a click is ignored once the step was shown or while the context reports it as
        // behind.
        if (showed || Context.IsBehind(Step))
        {
            if (showOnce) return;
        }
        Context.NextStepSpecific(Step);
        showed = true;
    }
}
