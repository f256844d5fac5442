/*
 * Player result panel that shows one result slot at a time: win, lose, push or dealer not
 * qualified, chosen by index into playerPanelResults. A win parses the pay string into ante, blind
 * and bet amounts in the session currency and shows the blind multiplier and total; lose and push
 * list 1-based seat numbers. Labels get an English template first and then Format, so values
 * survive language changes. SetNextAnimation sets the animator's Anim integer, and the other
 * animation methods fire the play and exit triggers.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

public class PlayerResultPanel : BaseResultPanel
{
    /// <summary>
    /// Number of seats; pushing exactly this many seats shows "All Seats" instead of a list.
    /// </summary>
    private const int SEATS_COUNT = 4;
    /// <summary>
    /// Result slots indexed by ResultType, with DisplayWin using slot 0; the array needs an entry
    /// for each ResultType index used below.
    /// </summary>
    [Header("Player Panel Results")]
    public GameObject[] playerPanelResults = new GameObject[3];

    #region Texts
    public LocalizedTextMeshPro anteText;
    public LocalizedTextMeshPro blindText;
    public LocalizedTextMeshPro betText;

    public LocalizedTextMeshPro winText;
    public TextMeshProUGUI totalWinText;

    public LocalizedTextMeshPro loseSeatsText;

    public LocalizedTextMeshPro pushPanelText;
    #endregion
    /// <summary>
    /// Each line starting with "Ante Pays", "Blind Pays" or "Bet Pays" has the amount after its ':'
    /// parsed as a decimal in the current culture and formatted with the session currency. Other
    /// lines are ignored, and a missing label leaves "". For example "Ante Pays: 10" and "Bet Pays:
    /// 20" on two lines give 10, "" and 20, each formatted. A label line with no ':' or no number
    /// throws.
    /// </summary>
    private (string anteString, string blindString, string betString) ExtractPayStrings(string payString)
    {
        var splitStrings = payString.Split('\n', StringSplitOptions.None);
        string antePay = "";
        string blindPay = "";
        string betPay = "";
        foreach (var payText in splitStrings)
        {
            if (payText.StartsWith("Ante Pays"))
            {
                antePay = NumberLocalizationHelper.FormatNumberWithCurrencyCodeAndLocale(decimal.Parse(payText.Split(":", StringSplitOptions.None)[1].Trim()));
            }
            else if (payText.StartsWith("Blind Pays"))
            {
                blindPay = NumberLocalizationHelper.FormatNumberWithCurrencyCodeAndLocale(decimal.Parse(payText.Split(":", StringSplitOptions.None)[1].Trim()));
            }
            else if (payText.StartsWith("Bet Pays"))
            {
                betPay = NumberLocalizationHelper.FormatNumberWithCurrencyCodeAndLocale(decimal.Parse(payText.Split(":", StringSplitOptions.None)[1].Trim()));
            }
        }
        return (antePay, blindPay, betPay);
    }

    #region WinLoseTie Animations
    public void SetNextAnimation(int animationType)
    {
        if (animator.GetInteger("Anim") != animationType)
            animator.SetInteger("Anim", animationType);
    }

    public void PlayAnimation()
    {
        Debug.Log($"Before anim: {animator.GetInteger("Anim")}");
        animator.SetTrigger("play");
    }

    public void ExitAnimation()
    {
        Debug.Log($"After anim: {animator.GetInteger("Anim")}");
        animator.SetTrigger("exit");
    }
    #endregion

    private void AssignPayTexts(string payString)
    {
        (string anteString, string blindString, string betString) = ExtractPayStrings(payString);
        
        // Templates are set before Format, and Format keeps its values, so when LocalizeText later
        // delivers the localized template they are filled in again.
        anteText.EnglishText = "Ante: {0}";
        blindText.EnglishText = "Blind: {0}";
        betText.EnglishText = "Bet: {0}";

        anteText.Format(anteString);
        blindText.Format(blindString);
        betText.Format(betString);
    }

    private decimal GetWinMultiplier(int seatNum)
    {
        return BetCalculator.GetMultiplierForBlind(seatNum);
    }

    public void DisplayWin(int seatNum, decimal totalWin, string cardsString, string payString, BaseCode.Card[] playerCards)
    {
        this.gameObject.SetActive(true);

        // Starts at 1 to hide every slot but the win slot, which is shown next.
        for (int i = 1; i < playerPanelResults.Length; i++)
        {
            playerPanelResults[i].SetActive(false);
        }
        playerPanelResults[0].SetActive(true);

        AssignPayTexts(payString);

        SetText(handTypeText, SplitCardsString(cardsString));

        SetText(winText, "WIN {0}");
        // For example a multiplier of 2.50 becomes "2.5X", and the label reads "WIN 2.5X".
        winText.Format(DecimalToString(GetWinMultiplier(seatNum)) + "X");
        
        handCardsDisplayer.DisplayHand(playerCards, true);
        // The total uses a plain TextMeshPro label, so it is set directly and not localized.
        totalWinText.text = NumberLocalizationHelper.FormatNumberWithCurrencyCodeAndLocale(totalWin);
    }

    private static string DecimalToString(decimal number)
    {
        // Invariant culture keeps '.' as the separator whatever the device locale, and the
        // trimming below depends on that.
        string s = number.ToString(CultureInfo.InvariantCulture);

        // Remove the ending zeros
        if (s.Contains('.'))
        {
            // Trimming only when a '.' exists keeps whole-number zeros, so "100" stays "100",
            // while "3.00" becomes "3." and then "3".
            s = s.TrimEnd('0');
            // If the last character is the decimal point, remove it
            if (s.EndsWith('.'))
            {
                s = s.TrimEnd('.');
            }
        }
        return s;
    }

    public void DisplayLose(string cardsString, params int[] losingSeats)
    {
        if (losingSeats.Length == 0)
        {
            return;
        }

        // The count picks the singular or plural template; seats are held 0-based and shown
        // 1-based, so seats 0 and 2 read "Seats: 1,3".
        if (losingSeats.Length == 1)
        {
            loseSeatsText.EnglishText = "Seat: {0}";
            loseSeatsText.Format(string.Join(",", losingSeats.Select(a => a + 1)));
        }
        else
        {
            loseSeatsText.EnglishText = "Seats: {0}";
            loseSeatsText.Format(string.Join(",", losingSeats.Select(a => a + 1)));
        }
        this.gameObject.SetActive(true);
        for (int i = 0; i < playerPanelResults.Length; i++)
        {
            playerPanelResults[i].SetActive(false);
        }
        playerPanelResults[(int)ResultType.Lose].SetActive(true);
    }

    public void DisplayDealerNotQualified()
    {
        this.gameObject.SetActive(true);
        for (int i = 0; i < playerPanelResults.Length; i++)
        {
            playerPanelResults[i].SetActive(false);
        }
        playerPanelResults[(int)ResultType.DealerNotQualified].SetActive(true);
    }

    public void DisplayPush(string cardsString, int seatNum)
    {
        DisplayPush(cardsString, new[] { seatNum });
    }
    public void DisplayPush(string cardsString, params int[] pushingSeats)
    {
        if (pushingSeats.Length == 0)
        {
            return;
        }
        if (pushingSeats.Length == 1)
        {
            pushPanelText.EnglishText = "Seat: {0}";
            pushPanelText.Format(string.Join(",", pushingSeats.Select(a => a + 1)));
        }
        else if (pushingSeats.Length == SEATS_COUNT)
        {
            // With all four seats the label needs no list, so Format is not called.
            pushPanelText.EnglishText = "All Seats";
        }
        else
        {
            pushPanelText.EnglishText = "Seats: {0}";
            pushPanelText.Format(string.Join(",", pushingSeats.Select(a => a + 1)));
        }

        this.gameObject.SetActive(true);
        for (int i = 0; i < playerPanelResults.Length; i++)
        {
            playerPanelResults[i].SetActive(false);
        }
        playerPanelResults[(int)ResultType.Push].SetActive(true);
    }

}
