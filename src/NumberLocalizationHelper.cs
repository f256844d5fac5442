using System;
using System.Globalization;
using System.Threading;
using TMPro;

public static class NumberLocalizationHelper
{
 
    private static NumberFormatInfo LocalFormat { get; set; }

    /// <summary>
    /// Culture comes from the session language and the currency symbol from LanguageManager. Throws
    /// if the symbol is not loaded yet, leaving LocalFormat unset so that the next call tries again.
    /// </summary>
    private static void InitializeCultureInfo()
    {
        Thread.CurrentThread.CurrentCulture = new CultureInfo(Singleton<ConnectionManager>.Instance.GetGameSessionDataForNonMonobehavipir.LaunchGameData.Lang.ToLower());
        LocalFormat = (NumberFormatInfo)NumberFormatInfo.CurrentInfo.Clone();
        if (string.IsNullOrEmpty(LanguageManager.CurrencySymbol))
        {
            ArgumentNullException nullException = new ArgumentNullException("LanguageManager.CurrencySymbol", "Currency code is not loaded");
            UnityEngine.Debug.LogException(nullException);
            LocalFormat = null;
            throw nullException;
        }

        LocalFormat.CurrencySymbol = LanguageManager.CurrencySymbol;
    }

    //Format based on local currency symbol, currency format depends on language
    public static void SetTextToLocalizedNumberWithCurrencyCode(TextMeshProUGUI text, decimal value)
    {
        text.text = FormatNumberWithCurrencyCodeAndLocale(value);
    }

    public static string FormatNumberWithCurrencyCodeAndLocale(decimal value)
    {
        if (LocalFormat == null)
        {
            InitializeCultureInfo();
        }

        // Whole amounts drop decimals, e.g. 5 shows as "5" with no ".00" in a culture using "."
        // decimals.
        string currencyFormat = (value % 1 == 0) ? "C0" : "C"; //used C0 if is value is int , C if is float
        string formattedAmount = value.ToString(currencyFormat, LocalFormat);
        //temp wa if number has 0 at the end it will not show in string: only the decimals' zeros go,
        //and the separator with them when no decimal is left, e.g. "$2.50" shows "$2.5" and "$2.00" "$2"
        if (formattedAmount.Contains(LocalFormat.CurrencyDecimalSeparator) && formattedAmount.EndsWith('0'))
        {
            formattedAmount = formattedAmount.TrimEnd('0').TrimEnd(LocalFormat.CurrencyDecimalSeparator.ToCharArray());
        }

        return formattedAmount;
    }
}
