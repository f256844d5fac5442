/*
 * Settings panel that pairs each toggle with a content holder by list position. Switching a toggle
 * shows or hides its holder, sets the page title from the holder's localized upper-cased name, and
 * shows the save button only for "Settings" or "Coin Size". The home, cashier and history toggles
 * are made non-interactable when their URL is empty; otherwise, switching them on triggers
 * JS-bridge calls. Awake builds the pairing dictionary that the Start listeners index into.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanelContent : MonoBehaviour
{
    [SerializeField] private Toggle homeButton;
    [SerializeField] private Toggle cashierButton;
    [SerializeField] private Toggle historyButton;
    
    [Header("Toggle and Content holder names must be matching")]
    [SerializeField] private List<GameObject> contentHolders;
    [SerializeField] private List<Toggle> toggles;
    [SerializeField] private TextMeshProUGUI pageTitle;
    [SerializeField] private GameObject saveChangesButton;
    
    private Dictionary<Toggle, GameObject> toggleContentDic;
    
    private GameSessionData gameSessionData;
    
    private void Awake()
    {
        gameSessionData = FindFirstObjectByType<GameSessionData>(FindObjectsInactive.Include);
        toggleContentDic = new Dictionary<Toggle, GameObject>();
        for (int i = 0; i < toggles.Count; i++)
        {
            // The lists pair by index, so they must line up. A shorter contentHolders throws an
            // out-of-range error, and a repeated toggle makes Dictionary.Add throw.
            toggleContentDic.Add(toggles[i], contentHolders[i]);
        }
    }

    void Start()
    {
        AddListenersToToggles();
        
        // home toggle
        if (string.IsNullOrEmpty(ConnectionManager.Instance.HomeUrl))
        {
            homeButton.interactable = false;
        }
        else
        {
            homeButton.onValueChanged.AddListener((bool stateOfToggle) => HomeToggle(stateOfToggle));
        }

        // cashier toggle
        if (string.IsNullOrEmpty(ConnectionManager.Instance.CashierUrl))
        {
            cashierButton.interactable = false;
        }
        else
        {
            cashierButton.onValueChanged.AddListener((bool stateOfToggle) => CashierToggle(stateOfToggle));
        }

        // history toggle
        if (string.IsNullOrEmpty(gameSessionData.LoadGameData.InGameHistoryUrl))
        {
            historyButton.interactable = false;
        }
        else
        {
            historyButton.onValueChanged.AddListener((bool stateOfToggle) => HistoryToggle(stateOfToggle));
        }
    }

    public void HistoryToggle(bool value)
    {
        // The public handlers check the URL again, since they can be called without the Start
        // check. Only switching on acts; switching off does nothing.
        if (string.IsNullOrEmpty(gameSessionData.LoadGameData.InGameHistoryUrl))
            return;
        
        if (value)
        {
            JSlibCaller.CallRedirect(gameSessionData.LoadGameData.InGameHistoryUrl);
        }
    }
    
    public void HomeToggle(bool value)
    {
        if (string.IsNullOrEmpty(ConnectionManager.Instance.HomeUrl))
            return;
        
        if (value)
        {
            ActOnHomeClick();
        }
    }

    public void CashierToggle(bool value)
    {
        if (string.IsNullOrEmpty(ConnectionManager.Instance.CashierUrl))
            return;
        
        if (value)
        {
            ActOnCashierClick();
        }
    }
    
    /// <summary>
    /// Removes the pairing, then destroys only the Toggle component; its GameObject stays.
    /// </summary>
    private void DestroyAndRemoveToggle(Toggle toggle)
    {
        toggleContentDic.Remove(toggle);
        Destroy(toggle);
    }

    public void ActOnCashierClick()
    {
        Debug.Log("Cashier Clicked");
        string url = ConnectionManager.Instance.CashierUrl;

        // "(api)" and "(misalin)" are sentinel values, not addresses. Only the last branch also
        // redirects or goes back.
        if (url == "(api)")
        {
            JSlibCaller.CallClickCashier("Ribbon", ConnectionManager.Instance.CashierUrl);
        }
        else if (url == "(misalin)")
        {
            JSlibCaller.CallCashier888BingoMessage();
        }
        else
        {
            // For a plain value, the click is reported first, then GoBackOrRedirect decides
            // whether any navigation follows.
            JSlibCaller.CallClickCashier("Ribbon", ConnectionManager.Instance.CashierUrl);
            GoBackOrRedirect(url);
        }
    }
    
    public void ActOnHomeClick()
    {
        string url = ConnectionManager.Instance.HomeUrl;
        
        Debug.Log("Home Clicked");

        // Home follows the same three-way split as the cashier, with the quit call in place of the
        // cashier report.
        if (url == "(api)")
        {
            JSlibCaller.CallQuitGame();
        }
        else if (url == "(misalin)")
        {
            JSlibCaller.CallHome888BingoMessage();
        }
        else
        {
            JSlibCaller.CallQuitGame();
            GoBackOrRedirect(url);
        }
    }

    public void AddListenersToToggles()
    {
        foreach (var toggle in toggles)
        {
            // The foreach variable is captured per iteration, so each listener looks up its own
            // toggle's holder.
            toggle.onValueChanged.AddListener((bool stateOfToggle) =>
            {
                toggleContentDic[toggle].SetActive(stateOfToggle);
                // The holder's name, upper-cased and trimmed, is the key passed to localization.
                pageTitle.text =
                    LocalizationHelper.TryLocalizingText(toggleContentDic[toggle].name.ToUpper().Trim());
                
                // This compares the exact name, without upper-casing or trimming, so the holder
                // names must match these strings.
                saveChangesButton.SetActive(toggleContentDic[toggle].name == "Settings" || toggleContentDic[toggle].name == "Coin Size");
            });
        }
    }
    
    /// <summary>
    /// "(back)" is passed on to the go-back call, and a well-formed absolute URI is redirected to.
    /// A relative path or malformed string matches neither branch and does nothing.
    /// </summary>
    public void GoBackOrRedirect(string homeOrCashierURLValue)
    {
        if (homeOrCashierURLValue == "(back)")
        {
            JSlibCaller.CallGoBack(homeOrCashierURLValue);
        }
        else if (Uri.IsWellFormedUriString(homeOrCashierURLValue, UriKind.Absolute))
        {
            JSlibCaller.CallRedirect(homeOrCashierURLValue);
        }
    }
}
