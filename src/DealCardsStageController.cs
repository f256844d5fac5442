/*
 * Advances the walkthrough past the configured deal-cards step when the deal button is clicked. It
 * then removes its own listener, so further clicks do nothing until the next enable adds it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class DealCardsStageController : WalkthroughStageController
{
    [SerializeField] string dealCardsStage;
    [SerializeField] Button dealCardsButton;

    WalkthroughStep _step;
    WalkthroughStep Step => _step ??= FindStep(dealCardsStage);

    private void OnEnable()
    {
        dealCardsButton.onClick.AddListener(OnDealCards);
    }

    private void OnDisable()
    {
        dealCardsButton.onClick.RemoveListener(OnDealCards);
    }

    private void OnDealCards()
    {
        NextStageOrAfter(Step);
        dealCardsButton.onClick.RemoveListener(OnDealCards);
    }
}
