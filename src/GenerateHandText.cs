/*
 * Builds display text for poker hand results and payouts. Hand types 1 to 10 map to names,
 * localized or English, and a win line fills a sprite-tag template for the hand type with sprite
 * indexes taken from five cards. Payout lines combine localized labels with amounts derived from
 * the ante, the bet and BetCalculator's blind multiplier.
 */
using BaseCode;
using System;
using System.Collections.Generic;
using UnityEngine.Localization.Settings;

public static class GenerateHandText
{
    /// <summary>
    /// These strings are resolved on each use, so they follow the selected locale.
    /// </summary>
    private static Dictionary<int, string> localizedHandTypeDic => new()
    {
        {1, LocalizationHelper.GetHighCardLocalizedText()},
        {2, LocalizationHelper.GetPairLocalizedText()},
        {3, LocalizationHelper.GetTwoPairLocalizedText()},
        {4, LocalizationHelper.GetThreesLocalizedText()},
        {5, LocalizationHelper.GetStraightLocalizedText()},
        {6, LocalizationHelper.GetFlushLocalizedText()},
        {7, LocalizationHelper.GetFullHouseLocalizedText()},
        {8, LocalizationHelper.GetQuadsLocalizedText()},
        {9, LocalizationHelper.GetStraightFlushLocalizedText()},
        {10, LocalizationHelper.GetRoyalFlushLocalizedText()},
    };

    /// <summary>
    /// Fixed English names under the same keys as the localized names, used when GetHandRankText is
    /// asked for unlocalized text.
    /// </summary>
    private static readonly Dictionary<int, string> englishHandTypeDic = new()
    {
        {1, "High Card"},
        {2, "Pair"},
        {3, "Two Pair"},
        {4, "Three of a kind"},
        {5, "Straight"},
        {6, "Flush"},
        {7, "Full House"},
        {8, "Four Of A Kind"},
        {9, "Straight Flush"},
        {10, "Royal Flush"},
    };

    /// <summary>
    /// Rebuilt on every read, like the localized names, so each template starts with the name in
    /// the current locale. The placeholders {0} to {4} take the five card sprite indexes; some
    /// templates skip some of them, which string.Format allows.
    /// </summary>
    private static Dictionary<int, string> handToFrasing => new()
    {
        {1, localizedHandTypeDic[1] + ": <sprite={0}> With: <sprite={1}> <sprite={2}> <sprite={3}> <sprite={4}>" },
        {2, localizedHandTypeDic[2] + ": <sprite={0}><sprite=13> With: <sprite={2}> <sprite={3}> <sprite={4}>" },
        {3, localizedHandTypeDic[3] + ": <sprite={0}><sprite=13> and <sprite={2}><sprite=13> Kicker: <sprite={4}>" },
        {4, localizedHandTypeDic[4] + ": <sprite={0}><sprite=13><sprite=13> With: <sprite={3}> <sprite={4}>" },
        {5, localizedHandTypeDic[5] + " of: <sprite={0}> <sprite={1}> <sprite={2}> <sprite={3}> <sprite={4}>" },
        {6, localizedHandTypeDic[6] + " of: <sprite={0}> <sprite={1}> <sprite={2}> <sprite={3}> <sprite={4}>" },
        {7, localizedHandTypeDic[7] + " of: <sprite={0}><sprite=13><sprite=13> Over <sprite={3}><sprite=13>" },
        {8, localizedHandTypeDic[8] + ": <sprite={0}><sprite=13><sprite=13><sprite=13> Kicker: <sprite={4}>" },
        {9, localizedHandTypeDic[9] + " of: <sprite={0}> <sprite={1}> <sprite={2}> <sprite={3}> <sprite={4}>" },
        {10, localizedHandTypeDic[10] + " of: <sprite={0}> <sprite={1}> <sprite={2}> <sprite={3}> <sprite={4}>" },
    };

    public static string GetHandRankText(int handTypeNum, bool localized)
    {
        try
        {
            // A missing key throws KeyNotFoundException, which is rethrown as a plain Exception
            // that carries the hand number.
            return localized ? localizedHandTypeDic[handTypeNum] : englishHandTypeDic[handTypeNum];
        }
        catch (Exception e)
        {
            throw new Exception("Could not find hand number " + handTypeNum + "in localizedHandTypeDic dictionary" + e);
        }
    }

    public static string GetWinText(Card[] hand, int handTypeNum)
    {
        // Only the first five cards are read, so hand must hold at least five. New Card objects
        // are built so that remapping Number does not touch the caller's cards.
        Card[] temp = new Card[5];

        for (int i = 0; i < temp.Length; i++)
        {
            temp[i] = new Card(hand[i].Number, hand[i].Shape);
            // Number 14 is remapped to 1 before the minus one below, so it yields sprite index 0,
            // while Number 2 yields sprite index 1.
            if (temp[i].Number == 14)
                temp[i].Number = 1;
        }

        // The key is handTypeNum + 1, so handTypeNum is zero-based here: 0 selects key 1 and 9
        // selects key 10.
        string answer = string.Format(handToFrasing[handTypeNum + 1], temp[0].Number - 1, temp[1].Number - 1,
            temp[2].Number - 1, temp[3].Number - 1, temp[4].Number - 1);

        // For any locale other than English, the English connector words in the template are
        // swapped for entries from the string database.
        if (LocalizationSettings.SelectedLocale != LocalizationSettings.AvailableLocales.GetLocale("en"))
        {
            answer = answer.Replace("With", LocalizationSettings.StringDatabase.GetLocalizedString("WITH"));
            answer = answer.Replace("and", LocalizationSettings.StringDatabase.GetLocalizedString("AND"));
            answer = answer.Replace("Over", LocalizationSettings.StringDatabase.GetLocalizedString("OVER"));
            answer = answer.Replace("Kicker", LocalizationSettings.StringDatabase.GetLocalizedString("KICKER"));
        }

        return answer;
    }

    public static string GetBetText(decimal ante, decimal bet, int handIndex)
    {
        // The ante and the bet each pay twice their amount, and the blind pays the multiplier
        // times the ante. With ante 10, bet 20 and multiplier 3, the lines read 20, 30 and 40.
        return string.Format(
               LocalizationSettings.StringDatabase.GetLocalizedString("Ante Pays") + ": {0}\n" +
               LocalizationSettings.StringDatabase.GetLocalizedString("Blind Pays") + ": {1}\n" +
               LocalizationSettings.StringDatabase.GetLocalizedString("Bet Pays") + ": {2}",
               ante * 2, BetCalculator.GetMultiplierForBlind(handIndex) * ante, bet * 2);
    }

    public static string GetBlindText(int index, int ante)
    {
        
        // With multiplier 3 and ante 5, the text shows "3x" and then a win of 15.
        decimal multiplier = BetCalculator.GetMultiplierForBlind(index);
        return string.Format(LocalizationSettings.StringDatabase.GetLocalizedString("Blind Pays") +  
                ": {0}x\n"
                + LocalizationHelper.GetWinLocalizedText() +
               ": {1}", multiplier, multiplier * ante);
    }
}
