/*
 * Bet container for combo side bets, where nine selection flags choose which community cards glow.
 * A non-zero bet swaps the pre-bet UI for the post-bet UI and shows glows on the selected indexes;
 * Zero clears the total text, restores the pre-bet UI and removes all glows.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class ThreeCardComboBetContainer : BetContainer
{
    /// <summary>
    /// Array containing the true/false values that have been selected for three card combo and nine card combo
    /// </summary>
    public bool[] selections = new bool[9];

    [SerializeField] private Image arrowImage;
    [SerializeField] private GameObject preBetUI;
    [SerializeField] private GameObject postBetUI;

    private CommunityCardsGlow communityCardsGlows;

    protected override string GetTotalBetFormat()
    {
        // The total is shown as the bare value, with nothing around it.
        return "{0}";
    }

    public void HideArrows()
    {
        arrowImage.enabled = false;
    }

    void Awake()
    {
        // Found once in Awake; Zero and ApplyGlows both use it.
        communityCardsGlows = FindFirstObjectByType<CommunityCardsGlow>();
    }

    public override void Zero()
    {
        totalBetText.EnglishText = "";
        preBetUI.SetActive(true);
        postBetUI.SetActive(false);

        communityCardsGlows.HideAllGlows();
    }

    public override void BetPlaced(decimal totalBet)
    {
        // A zero total skips the base call entirely and leaves the pre-bet UI in place.
        if (totalBet == decimal.Zero)
        {
            return;
        }

        base.BetPlaced(totalBet);

        postBetUI.SetActive(true);
        preBetUI.SetActive(false);

        ApplyGlows();
    }

    public void ApplyGlows()
    {
        System.Collections.Generic.List<int> selectedIndexes = new System.Collections.Generic.List<int>();
        // Example: flags true at 0 and 4 pass [0, 4] to ShowGlows.
        for (int i = 0; i < selections.Length; i++)
        {
            if (selections[i] == true)
            {
                selectedIndexes.Add(i);
            }
        }

        communityCardsGlows.ShowGlows(selectedIndexes.ToArray());
    }
}
