/*
 * Drives the cards-count step of the walkthrough from two buttons. The open button jumps straight
 * to the step. The next button advances past it the first time and otherwise calls PreviousStep.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using static ReferenceHolderExtension;

public class CardsCountStageController : WalkthroughStageController
{
    [SerializeField] private Button nextStageButton;
    [SerializeField] private Button openButton;
    [SerializeField] private string cardsCountStage;
    [SerializeField] private GameObject cardsCountScreen;
    
    private WalkthroughStep _step;

    private WalkthroughStep Step
    {
        get
        {
            if (_step == null)
            {
                _step = FindStep(cardsCountStage);
            }
            return _step;
        }
    }
    
    public void OnEnable()
    {
        nextStageButton.onClick.AddListener(OnNextStageButtonClick);
        openButton.onClick.AddListener(OnOpenButtonClick);
        // When start stages are not to be shown, each enable jumps to the step right after this
        // one by index, skipping it; for example, if the step is at index 3, the context moves to
        // 4.
        if (!Walkthrough.displayStartStages)
        {
            Context.NextStepSpecific(Context.FindIndex(Step.name) + 1);
        }
    }

    public void OnDisable()
    {
        nextStageButton.onClick.RemoveListener(OnNextStageButtonClick);
        openButton.onClick.RemoveListener(OnOpenButtonClick);
    }

    private void OnNextStageButtonClick()
    {
        if (FirstTime)
        {
            NextStageOrAfter(Step);
        }
        else
        {
            Context.PreviousStep();
        }
    }

    private void OnOpenButtonClick()
    {
        Context.NextStepSpecific(Step);
    }
}
