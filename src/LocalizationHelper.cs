/*
 * Looks up display strings in the "Three of a Kind" table of Unity Localization, falling back to
 * the key itself when no entry is found or the lookup throws. Most wrappers here pass a fixed key,
 * so each key must match a table entry exactly to be translated. AddLocalizationComponents wires
 * every TextMeshPro text under an object to that same table, using its current text as the key.
 */
using BaseCode;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

public static class LocalizationHelper
{
    public static string GetSeatLocalizedText(int seatNum)
    {
        // The key is built by concatenation, so seat 3 looks up "Seat 3" and each seat number
        // needs its own entry.
        return TryLocalizingText("Seat " + seatNum);
    }

    public static string GetHighCardLocalizedText()
    {
        return TryLocalizingText("High Card");
    }

    public static string GetPairLocalizedText()
    {
        return TryLocalizingText("Pair");
    }

    public static string GetTwoPairLocalizedText()
    {
        return TryLocalizingText("Two Pair");
    }

    public static string GetThreesLocalizedText()
    {
        return TryLocalizingText("Three of a kind");
    }

    public static string GetStraightLocalizedText()
    {
        return TryLocalizingText("Straight");
    }

    public static string GetFlushLocalizedText()
    {
        return TryLocalizingText("Flush");
    }

    public static string GetFullHouseLocalizedText()
    {
        return TryLocalizingText("Full House");
    }

    public static string GetQuadsLocalizedText()
    {
        return TryLocalizingText("Four Of A Kind");
    }

    public static string GetStraightFlushLocalizedText()
    {
        return TryLocalizingText("Straight Flush");
    }

    public static string GetStraightFlush4CardsLocalizedText()
    {
        return TryLocalizingText("Straight Flush\u00A0(4 cards)");
    }

    public static string GetRoyalFlushLocalizedText()
    {
        return TryLocalizingText("Royal Flush");
    }

    public static string GetPaysLocalizedText()
    {
        return TryLocalizingText("Pays");
    }

    public static string GetTotalWinLocalizedText()
    {
        return TryLocalizingText("Total Win");
    }

    public static string GetWinLocalizedText()
    {
        return TryLocalizingText("Win");
    }

    public static string GetNoWinLocalizedText()
    {
        return TryLocalizingText("Lose");
    }

    public static string Get3CardBonusLocalizedText()
    {
        return TryLocalizingText("3 Card Bonus");
    }

    public static string Get4CardBonusLocalizedText()
    {
        return TryLocalizingText("4 Card Bonus");
    }

    public static string GetMainGameLocalizedText()
    {
        return TryLocalizingText("MAIN GAME");
    }

    public static string GetDepositLocalizedText()
    {
        return TryLocalizingText("Deposit");
    }

    public static string GetOkLocalizedText()
    {
        return TryLocalizingText("Ok");
    }

    public static string GetBalanceLocalizedText()
    {
        return TryLocalizingText("Balance");
    }

    public static string GetOnLocalizedText()
    {
        return TryLocalizingText("On");
    }


    public static string GetOffLocalizedText()
    {
        return TryLocalizingText("Off");
    }

    //Warning messages

    public static string GetReduceBetLocalizedText()
    {
        return TryLocalizingText("PLEASE REDUCE YOUR BET");
    }

    public static string GetIncreaseBetLocalizedText()
    {
        return TryLocalizingText("PLEASE INCREASE YOUR BET");
    }

    public static string GetMaximumAnteLocalizedText()
    {
        return TryLocalizingText("MAXIMUM ANTE BET:");
    }

    public static string GetMaximumBetLocalizedText()
    {
        // Returns an unlocalized format string; the caller must fill {0}.
        return "MAXIMUM {0}:";
    }

    public static string GetMinimumBetLocalizedText()
    {
        return "MINIMUM {0}:";
    }

    public static string GetMinimumAnteLocalizedText()
    {
        return TryLocalizingText("MINIMUM ANTE BET:");
    }

    public static string GetMinimum4CardLocalizedText()
    {
        return TryLocalizingText("MINIMUM 4 CARD BONUS BET:");
    }

    public static string GetMinimum3CardLocalizedText()
    {
        return TryLocalizingText("MINIMUM 3 CARD BONUS BET:");
    }

    public static string GetMaximumTotalLocalizedText()
    {
        return TryLocalizingText("MAXIMUM TOTAL BET:");
    }

    public static string GetMinimumTotalLocalizedText()
    {
        return TryLocalizingText("MINIMUM TOTAL BET:");
    }

    public static string GetGameNotAvaiableLocalizedText()
    {
        return TryLocalizingText("Game is not available");
    }

    public static string GetPleaseReloadTheGameLocalizedText()
    {
        return TryLocalizingText("PLEASE RELOAD THE GAME");
    }

    public static string GetSomethingWithWrongLocalizedText()
    {
        return TryLocalizingText("OOPS!!...SOMETHING WENT WRONG");
    }

    public static string GetInsufficientBalanceLocalizedText()
    {
        return TryLocalizingText("INSUFFICIENT BALANCE");
    }

    public static string GetErrorLocalizedText()
    {
        return TryLocalizingText("Error");
    }

    public static string GetBetWasNotPlacedLocalizedText()
    {
        return TryLocalizingText("BetWasNotPlaced");
    }

    public static string GetTemporaryProblemLocalizedText()
    {
        return TryLocalizingText("Temporary Problem");
    }

    public static string GetPleaseWaitLocalizedText()
    {
        return TryLocalizingText("Please Wait...");
    }

    public static string GetHighestLocalizedText()
    {
        return TryLocalizingText("Highest");
    }

    public static string GetLowestLocalizedText()
    {
        return TryLocalizingText("Lowest");
    }

    public static string GetPairFrom7AndUpLocalizedText()
    {
        return TryLocalizingText("Pair from 7 and up");
    }

    public static string Get4RedBlueCombinationLocalizedText()
    {
        // The two parts are looked up separately and joined with a space, so each falls back to
        // its own key on its own.
        return TryLocalizingText("4 RED") + " " + TryLocalizingText("or\u00A0ANY\u00A04-card\u00A0combination of\u00A0Red\u00A0and\u00A0Blue");
    }

    public static string Get4GreenBlackCombinationLocalizedText()
    {
        return TryLocalizingText("4 BLACK") + " " + TryLocalizingText("or ANY\u00A04-card\u00A0combination of\u00A0Black and Green");
    }

    public static string TryLocalizingText(string key)
    {
        try
        {
            // A null result also falls back to the key, so this returns null only when key is
            // null.
            return LocalizationSettings.StringDatabase.GetLocalizedString("Three of a Kind", key) ?? key;
        }
        catch
        {
            // A failed lookup is logged and not rethrown, so a missing key never stops the caller.
            Debug.Log("Couldn't find localization for the key: " + key);
            return key;
        }
    }
    
    /// <summary>
    /// Unlike TryLocalizingText, this gives no fallback: it is true only when the lookup returns a
    /// string without throwing.
    /// </summary>
    public static bool TableHasKey(string key)
    {
        string localized;
        try
        {
            localized = LocalizationSettings.StringDatabase.GetLocalizedString("Three of a Kind", key);
        }
        catch
        {
            localized = null;
        }
        return localized != null;
    }
    
    public static void AddLocalizationComponents(GameObject gameObject)
    {
        // By default GetComponentsInChildren includes the object itself but skips inactive
        // children, so texts that are inactive at this moment get no components.
        var allTextMesh = gameObject.GetComponentsInChildren<TMPro.TextMeshProUGUI>();
        foreach (var textMeshProUGUI in allTextMesh)
        {
            // The text as it stands is used as the table entry key, so it must equal an existing
            // key to be translated.
            string text = textMeshProUGUI.text;
            GameObject textGameObject = textMeshProUGUI.gameObject;
            // Every call adds new components, so calling this twice on the same object gives each
            // text a second pair.
            LocalizeStringEvent localizeStringEvent = textGameObject.AddComponent<LocalizeStringEvent>();
            localizeStringEvent.SetTable("Three of a Kind");
            localizeStringEvent.SetEntry(text);
            LocalizedTextMeshPro localizedTextMeshPro = textGameObject.AddComponent<LocalizedTextMeshPro>();
            localizeStringEvent.OnUpdateString.AddListener(localizedTextMeshPro.LocalizeText);
            // The refresh applies the translation at once, without waiting for the next locale
            // change.
            localizeStringEvent.StringReference.RefreshString();
        }
    }
}
