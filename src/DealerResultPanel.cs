/*
 * Shows the dealer's hand: the panel is activated before SetText so the label refreshes at once,
 * and the animation methods only fire triggers without waiting.
 */
using BaseCode;
using TMPro;
using UnityEngine;

public class DealerResultPanel : BaseResultPanel
{
    public void DisplayHand(string cardsString, Card[] dealerCards)
    {
        gameObject.SetActive(true);
        SetText(handTypeText, SplitCardsString(cardsString));
        handCardsDisplayer.DisplayHand(dealerCards, true);

    }

    public void EnterAnimation()
    {
        animator.SetTrigger("Enter");
    }

    public void ExitAnimation()
    {
        animator.SetTrigger("Exit");
    }
}
