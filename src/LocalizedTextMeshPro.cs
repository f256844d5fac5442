/*
 * Wraps a TextMeshPro label with a LocalizeStringEvent. Setting EnglishText uses that English
 * string as the entry key and refreshes it. LocalizeText rebuilds the visible text by localizing
 * each line of the English text. Format fills {0}-style placeholders in the latest localized
 * template. Format values are remembered, so each new localization applies them again, and
 * onLocalized fires after every rebuild that had English lines.
 */
using System;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.Settings;

[DisallowMultipleComponent]
[RequireComponent(typeof(TextMeshProUGUI))]
[RequireComponent(typeof(LocalizeStringEvent))]
public class LocalizedTextMeshPro : MonoBehaviour
{
    public Action onLocalized;
    private string _englishText;
    public string EnglishText { 
        get 
        { 
            // Before any set, the label's current text counts as the English text.
            if(_englishText == null)
            {
                _englishText = TextComponent.text;
            }
            return _englishText;
        }
        set 
        { 
            // When the object is inactive, or if the activity check throws, the refresh is
            // deferred and OnEnable runs it.
            _englishText = value;
            try 
            {
                if (gameObject.activeInHierarchy)
                    UpdateText();
                else 
                    shouldUpdate=true;
            }
            catch
            {
                shouldUpdate=true;
            }
        }
    }

    private string _unformattedText;
    private string UnformattedText
    {
        get
        {
            if (_unformattedText == null)
            {
                _unformattedText = TextComponent.text;
            }
            return _unformattedText;
        }
        set
        {
            _unformattedText=value;
        }
    }

    private LocalizeStringEvent _localEvent;
    private LocalizeStringEvent LocalizeEvent
    {
        get
        {
            if(_localEvent is null)
            {
                _localEvent = GetComponent<LocalizeStringEvent>();
            }
            return _localEvent;
        }
    }

    private TextMeshProUGUI _textComponent;
    public TextMeshProUGUI TextComponent
    {
        get
        {
            if(_textComponent is null)
            {
                _textComponent = GetComponent<TextMeshProUGUI>();
            }
            return _textComponent;
        }
    }

    private object[] formatObjects;
    private bool shouldUpdate;
    private void OnEnable()
    {
        if(shouldUpdate)
        {
            UpdateText();
            shouldUpdate = false;
        }
    }

    private void UpdateText()
    {
        LocalizeEvent.SetEntry(_englishText);
        LocalizeEvent.StringReference.RefreshString();
    }

    public void LocalizeText(string text)
    {
        StringBuilder sb = new StringBuilder();
        // The passed text is shown as is only when the English text has no non-empty lines;
        // otherwise each trimmed line is localized on its own and joined with line breaks, leaving
        // a trailing one.
        string[] texts = EnglishText.Split('\n', StringSplitOptions.RemoveEmptyEntries);
        if (texts.Length < 1)
        {
            TextComponent.text = text;
            return;
        }
        foreach (var item in texts)
        {
            var trimmedString = item.Trim();
            if (!string.IsNullOrEmpty(trimmedString))
                sb.AppendLine(LocalizationHelper.TryLocalizingText(trimmedString));
        }
        TextComponent.text = sb.ToString();
        UnformattedText = TextComponent.text;
        // Applies the last Format values to the new template, so a label formatted earlier with
        // "2X" under "WIN {0}" still shows its value after a language change.
        Format(formatObjects);
        onLocalized?.Invoke();
    }

    public void Format(params object[] values)
    {
        if (values == null)
            return;
        TextComponent.text = string.Format(UnformattedText, values);
        formatObjects = values; 
    }
}
