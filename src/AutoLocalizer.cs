/*
 * Replaces known English phrases in a TextMeshPro label with localized text from
 * LocalizationHelper. Each Inspector boolean turns on one group of phrases.
 * ReplaceSelectedLocalizationsInText runs the enabled groups in a fixed order over one
 * StringBuilder and writes the label once. It runs on Start and can be called again from outside,
 * as BannerMove does before each new banner line scrolls.
 */
using System;
using System.Text;
using TMPro;
using UnityEngine;

public class AutoLocalizer : MonoBehaviour
{
    TextMeshProUGUI paytableText;
    [Header("Control values that need to be localized and replaced")]
    [SerializeField]
    private bool LocalizeMainGameHandRanks;
    [SerializeField]
    private bool LocalizeAdditional4CardHandRanks;
    [SerializeField]
    private bool LocalizeHighestAndLowest;
    [SerializeField]
    private bool Localize3Card;
    [SerializeField]
    private bool LocalizePays;
    [SerializeField]
    private bool LocalizeBettingTitles;

    void Awake()
    {
        paytableText = GetComponent<TextMeshProUGUI>();
    }

    void Start()
    {
        ReplaceSelectedLocalizationsInText();
    }

    public void ReplaceSelectedLocalizationsInText()
    {
        // Looks the label up here when it is not yet cached, so a call that comes in before Awake
        // does not use a null label.
        if (paytableText == null)
        {
            paytableText = GetComponent<TextMeshProUGUI>();
        }

        // Each enabled group works on the output of the groups before it, and the label is
        // assigned only once at the end.
        StringBuilder sb = new(paytableText.text);

        // The 4-card phrases contain main-game ranks ("Straight Flush", "Pair"), so they go first.
        if (LocalizeAdditional4CardHandRanks) { LocalizeExtra4CardRanks(sb); }
        if (LocalizeMainGameHandRanks) { LocalizeHandRanks(sb); }
        if (LocalizeHighestAndLowest) { LocalizeHighestLowest(sb); }
        if (Localize3Card) { Localize3CardRanges(sb); }
        if (LocalizePays) { LocalizePaysText(sb); }
        if (LocalizeBettingTitles) { LocalizeBetTitles(sb); }

        paytableText.text = sb.ToString();
    }

    /// <summary>
    /// Longer names go before the shorter names they contain: "Royal Flush" and "Straight Flush"
    /// before "Flush", "Straight Flush" before "Straight", and "Two Pair" before "Pair". In reverse
    /// order, "Straight Flush" would become "Straight" plus the localized Flush, so the combined
    /// rank would never be matched.
    /// </summary>
    private void LocalizeHandRanks(StringBuilder sb)
    {
        sb.Replace("Royal Flush", LocalizationHelper.GetRoyalFlushLocalizedText());
        sb.Replace("Straight Flush", LocalizationHelper.GetStraightFlushLocalizedText());
        sb.Replace("Four of a Kind", LocalizationHelper.GetQuadsLocalizedText());
        sb.Replace("Full House", LocalizationHelper.GetFullHouseLocalizedText());
        sb.Replace("Flush", LocalizationHelper.GetFlushLocalizedText());
        sb.Replace("Straight", LocalizationHelper.GetStraightLocalizedText());
        sb.Replace("Three of a Kind", LocalizationHelper.GetThreesLocalizedText());
        sb.Replace("Two Pair", LocalizationHelper.GetTwoPairLocalizedText());
        sb.Replace("Pair", LocalizationHelper.GetPairLocalizedText());
        sb.Replace("High Card", LocalizationHelper.GetHighCardLocalizedText());
    }

    private void LocalizeExtra4CardRanks(StringBuilder sb)
    {
        sb.Replace("Straight Flush (4 Cards) ", LocalizationHelper.GetStraightFlush4CardsLocalizedText());
        sb.Replace("4 RED or\u00A0ANY\u00A04-card\u00A0combination of\u00A0Red\u00A0and\u00A0Blue", LocalizationHelper.Get4RedBlueCombinationLocalizedText());
        sb.Replace("4 BLACK or ANY\u00A04-card\u00A0combination of\u00A0Black and Green", LocalizationHelper.Get4GreenBlackCombinationLocalizedText());
        sb.Replace("Pair From 7 and Up ", LocalizationHelper.GetPairFrom7AndUpLocalizedText());
    }
    private void LocalizeHighestLowest(StringBuilder sb)
    {
        sb.Replace("Highest", LocalizationHelper.GetHighestLocalizedText());
        sb.Replace("Lowest", LocalizationHelper.GetLowestLocalizedText());
    }
    /// <summary>
    /// The label is searched for the mixed-case "3 To N", but the key passed to LocalizationHelper
    /// is the upper-case "3 TO N".
    /// </summary>
    private void Localize3CardRanges(StringBuilder sb)
    {
        sb.Replace("3 To 4", LocalizationHelper.TryLocalizingText("3 TO 4"));
        sb.Replace("3 To 5", LocalizationHelper.TryLocalizingText("3 TO 5"));
        sb.Replace("3 To 6", LocalizationHelper.TryLocalizingText("3 TO 6"));
        sb.Replace("3 To 8", LocalizationHelper.TryLocalizingText("3 TO 8"));
        sb.Replace("3 To 10", LocalizationHelper.TryLocalizingText("3 TO 10"));
        sb.Replace("3 To 11", LocalizationHelper.TryLocalizingText("3 TO 11"));
        sb.Replace("3 To 17", LocalizationHelper.TryLocalizingText("3 TO 17"));
        sb.Replace("3 To 20", LocalizationHelper.TryLocalizingText("3 TO 20"));
    }
    /// <summary>
    /// Only these two casings are matched; any other casing keeps the English word.
    /// </summary>
    private void LocalizePaysText(StringBuilder sb)
    {
        sb.Replace("Pays", LocalizationHelper.GetPaysLocalizedText());
        sb.Replace("PAYS", LocalizationHelper.GetPaysLocalizedText());
    }
    private void LocalizeBetTitles(StringBuilder sb)
    {
        sb.Replace("3 CARD BONUS", LocalizationHelper.Get3CardBonusLocalizedText());
        sb.Replace("4 CARD BONUS", LocalizationHelper.Get4CardBonusLocalizedText());
        sb.Replace("MAIN GAME", LocalizationHelper.GetMainGameLocalizedText());
    }
}
