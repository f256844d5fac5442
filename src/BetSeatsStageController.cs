/*
 * Moves the walkthrough to the bet-seats step before each ante, and past it on the first buy-in
 * after that. GetReferences wires every seat's onBuyIn and the bet-all button to OnSeatBuyIn, and
 * wires the buy-in UI's onPreAnte to OnPreAnte. OnDestroy removes all three. The inSecondBet flag
 * is cleared by OnPreAnte and set by OnSeatBuyIn, so only one buy-in per ante advances the
 * walkthrough.
 */
using BaseCode;
using UnityEngine;
using UnityEngine.UI;
using static ReferenceHolderExtension;

public class BetSeatsStageController : WalkthroughStageController
{
    [SerializeField] private string betSeatsStage;
    [SerializeField] private Button betAllButton;

    private AllSeatsContext allSeats;
    private BuyInStageUI buyInManager;

    private WalkthroughStep _step;

    /// <summary>
    /// Resolved by name on first use and then cached; if the lookup returns null, it runs again on
    /// the next access.
    /// </summary>
    private WalkthroughStep Step
    {
        get
        {
            if (_step == null)
            {
                _step = FindStep(betSeatsStage);
            }
            return _step;
        }
    }

    private bool inSecondBet;
    protected override void GetReferences(IReferenceHolder holder)
    {
        base.GetReferences(holder);
        allSeats = holder.RequestReference<AllSeatsContext>();
        for (var i = 0; i < allSeats.seats.Count; i++)
        {
            allSeats.seats[i].onBuyIn += OnSeatBuyIn;
        }
        betAllButton.onClick.AddListener(OnSeatBuyIn);    
        buyInManager = holder.RequestReference<BuyInStageUI>();
        buyInManager.onPreAnte += OnPreAnte;
    }
    
    void OnPreAnte()
    {
        Context.NextStepSpecific(Step);
        inSecondBet = false;
    }
    
    private void OnSeatBuyIn()
    {
        if (inSecondBet) return;
        NextStageOrAfter(Step);
        inSecondBet = true;
    }

    private void OnDestroy()
    {
        UnsubFromSeats();
        buyInManager.onPreAnte -= OnPreAnte;
    }

    private void UnsubFromSeats()
    {
        foreach (var s in allSeats.seats)
        {
            s.onBuyIn -= OnSeatBuyIn;
        }
        betAllButton.onClick.RemoveListener(OnSeatBuyIn);
    }
}
