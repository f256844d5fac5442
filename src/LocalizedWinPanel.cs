/*
 * Shows the English win panel while the selected locale's code is "en", ignoring case, and the
 * foreign panel for any other code, such as "en-US" or "de". It follows locale changes only while
 * enabled.
 */
using System;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class LocalizedWinPanel : MonoBehaviour
{
    [SerializeField]
    GameObject englishPanel;

    [SerializeField]
    GameObject foreinPanel;

    private void OnEnable()
    {
        englishPanel.SetActive(true);
        foreinPanel.SetActive(false);
        LocalizationSettings.SelectedLocaleChanged += OnLocalizationChanged;
        // Applied at once on enable, because the event fires only on later changes.
        OnLocalizationChanged(LocalizationSettings.SelectedLocale);
    }

    private void OnDisable()
    {
        LocalizationSettings.SelectedLocaleChanged -= OnLocalizationChanged;
    }

    private void OnLocalizationChanged(Locale locale)
    {
        if (locale.Identifier.Code.ToLower()=="en")
        {
            englishPanel.SetActive(true);
            foreinPanel.SetActive(false);
        }
        else
        {
            englishPanel.SetActive(false);
            foreinPanel.SetActive(true);
        }
    }
}
