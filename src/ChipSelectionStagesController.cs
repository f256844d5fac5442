/*
 * Starts a chip-selection walkthrough step when any chip button is clicked. It picks the side-bets
 * step while the side-bets banner is open and the main step otherwise. Both steps and the banner
 * manager are looked up on first use and cached.
 */
using UnityEngine;
using UnityEngine.UI;
using static ReferenceHolderExtension;

public class ChipSelectionStagesController : WalkthroughStageController
{
    [SerializeField] private string mainStage;
    [SerializeField] private string sideBetStage;
    [SerializeField] private Button[] chipSelectionButtons;

    private SideBetsUIManager _banner;
    
    private WalkthroughStep _mainStep;
    private WalkthroughStep _sideBetsStep;

    private SideBetsUIManager Banner
    {
        get
        {
            if (_banner is null)
            {
                // Without the include-inactive flag this finds only an active manager; if none is
                // found, the field stays null and the search runs again on the next click.
                _banner = FindFirstObjectByType<SideBetsUIManager>();
            }
            return _banner;
        }
    }

    private WalkthroughStep MainStep
    {
        get
        {
            if (_mainStep == null)
            {
                _mainStep = FindStep(mainStage);
            }
            return _mainStep;
        }
    }

    private WalkthroughStep SideBetsStep
    {
        get
        {
            if (_sideBetsStep == null)
            {
                _sideBetsStep = FindStep(sideBetStage);
            }
            return _sideBetsStep;
        }
    }

    private void OnEnable()
    {
        foreach (var chipSelectionButton in chipSelectionButtons)
        {
            chipSelectionButton.onClick.AddListener(OnChipSelectionButtonClick);
        }
    }
    
    private void OnDisable()
    {
        foreach (var chipSelectionButton in chipSelectionButtons)
        {
            chipSelectionButton.onClick.RemoveListener(OnChipSelectionButtonClick);
        }
    }

    private void OnChipSelectionButtonClick() 
    {
        var stage = Banner.BannerOpen ? SideBetsStep : MainStep;
        
        // Jumping only when the step is neither current nor behind keeps repeated chip clicks from
        // restarting it or pulling the walkthrough back.
        if(!Context.IsCurrent(stage) && !Context.IsBehind(stage))
            Context.NextStepSpecific(stage);
    }
}
