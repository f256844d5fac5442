/*
 * Reacts to two ConnectionManager events. On launch it waits for Unity Localization to finish
 * initializing and selects the locale named by the launch data. On load it looks up the symbol for
 * the session's currency code in a JSON asset. Both currency values are static, so any code can
 * read them after the load event.
 */
using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

public class LanguageManager : MonoBehaviour
{
    [SerializeField]
    private TextAsset currencyCodeSymbolJson;
    public static string CurrencyCode { get; private set; }
    public static string CurrencySymbol { get; private set; }

    private void OnEnable()
    {
        Singleton<ConnectionManager>.Instance.OnLaunchGame += OnLaunchGame;
        Singleton<ConnectionManager>.Instance.OnLoadGame += OnLoadGame;
    }

    private void OnLoadGame(object sender, BaseCode.LoadGameResponse e)
    {
        // For example "eur" becomes "EUR" and is used as the JSON key; a missing key makes the
        // lookup null, so ToString throws and the catch uses the code itself as the symbol.
        CurrencyCode = e.CurrencyCode.ToUpper();
        try
        {
            CurrencySymbol = JObject.Parse(currencyCodeSymbolJson.text)[CurrencyCode].ToString();
            Debug.Log("Currency symbol: " + currencyCodeSymbolJson?.ToString());
        }
        catch
        {
            Debug.Log($"Unable to find symbol for currency code {CurrencyCode}. used currency code as symbol");
            CurrencySymbol = CurrencyCode;
        }
    }

    private void OnLaunchGame(object sender, LaunchGameData args)
    {
        StartCoroutine(LoadLanguage(args));
    }

    private IEnumerator LoadLanguage(LaunchGameData args)
    {
        Debug.Log("Trying to load language");
        // Polled once per frame, since a locale cannot be selected before initialization is done.
        while (!LocalizationSettings.InitializationOperation.IsDone)
        {
            yield return null;
        }
        try
        {
            Debug.Log("Loading language");
            // GetLocale returns null for a code with no locale; that is the error handled below.
            LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.GetLocale(args.Lang) ?? throw new ArgumentException("No such locale.");
        }
        catch (Exception e)
        {
            Debug.LogError("No language code with the name: " + args.Lang + " exists!" + e.Message);
            // Rethrown after logging, which ends the coroutine with the selected locale left
            // unchanged.
            throw new NotSupportedException("No language code with the name: " + args.Lang + " exists!", e);
        }
    }

    private void OnDisable()
    {
        // Goes through UnsubscribeFromEvents because reading Instance when no ConnectionManager
        // exists would create a new one during teardown.
        Singleton<ConnectionManager>.UnsubscribeFromEvents(() =>
        {
            Singleton<ConnectionManager>.Instance.OnLaunchGame -= OnLaunchGame;
            Singleton<ConnectionManager>.Instance.OnLoadGame -= OnLoadGame;
        });
    }
}
