/*
 * Shows one modal notification panel at a time for server errors and bet-limit violations, and
 * acts on the status objects the server returns. Status data is read from a GameSessionData that
 * is looked up in the scene when first needed. ShowNotification fills the panel, hides the
 * settings object, pauses the UI and attaches one click action; HideNotification undoes each of
 * these steps. Load-game results come in through OnLoadGame, which checks the HTTP code, the load
 * status and the balance before raising onVerifiedRequest. A Retry status is handled by
 * NotificationProcess, which polls the notify request every five seconds until the status changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BaseCode;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Unity.Collections.LowLevel.Unsafe;

public class ErrorHandler : Singleton<ErrorHandler>
{
    /// <summary>
    /// Cache for the lookup below; it stays null until a GameSessionData exists, so every access
    /// searches again until one is found.
    /// </summary>
    GameSessionData gameSessionData;
    /// <summary>
    /// Inactive objects are included in the search, so a disabled GameSessionData is still found
    /// and cached.
    /// </summary>
    GameSessionData GameSessionData => gameSessionData = (gameSessionData == null)
                                                ? FindFirstObjectByType<GameSessionData>(FindObjectsInactive.Include)
                                                : gameSessionData;


    [Header("Notification Panel")]
    [SerializeField]
    TextMeshProUGUI notificationText;
    [SerializeField]
    TextMeshProUGUI notificationTitle;
    [SerializeField]
    TextMeshProUGUI notificationButtonText;
    [SerializeField]
    GameObject notifcationButtonObject;
    [SerializeField]
    GameObject notifcationHolder;
    [SerializeField]
    Button button;
    [SerializeField]
    Canvas errorCanvas;
    /// <summary>
    /// True only while a panel opened with freezeUI is up; HideNotification clears it.
    /// </summary>
    public bool NoteIsFrozen { get; private set; }
    bool noteIsShown;

    /// <summary>
    /// Raised by OnLoadGame with RGSRequest.LoadGame once load-game error handling has finished,
    /// whether or not an error panel was shown.
    /// </summary>
    public EventHandler<RGSRequest> onVerifiedRequest;

    GameObject _settings;
    /// <summary>
    /// Records whether the settings object was active when a panel hid it, so HideNotification
    /// turns it back on only in that case.
    /// </summary>
    bool settingsOn;
    Camera sceneCamera;
    /// <summary>
    /// Looked up by the "Settings" tag and cached once found; it stays null while no object carries
    /// the tag.
    /// </summary>
    GameObject Settings => _settings = (null == _settings)
                                            ? GameObject.FindGameObjectWithTag("Settings")
                                            : _settings;

    /// <summary>
    /// The scene hook rebinds the canvas camera after each scene load; the balance hook lets a
    /// later balance update re-show the last stored error.
    /// </summary>
    void Awake()
    {
        SceneManager.sceneLoaded += OnGameSceneIsLoaded;
        ConnectionManager.Instance.OnGotBalance += OnGotBalance;
    }

    void Start()
    {
        HideNotification();
    }
    void OnDestroy()
    {
        Singleton<ConnectionManager>.UnsubscribeFromEvents(
            ()=> ConnectionManager.Instance.OnGotBalance -= OnGotBalance);
    }

    void OnGameSceneIsLoaded(Scene scene, LoadSceneMode mode)
    {
        StartCoroutine(SetCameraForCanvas());
    }

    /// <summary>
    /// Waits a tenth of a second after the load, then gives the error canvas the first Camera
    /// found, so the panel renders through the current scene's camera.
    /// </summary>
    IEnumerator SetCameraForCanvas()
    {
        yield return new WaitForSeconds(0.1f);
        sceneCamera = FindFirstObjectByType<Camera>();
        errorCanvas.worldCamera = sceneCamera;
    }

    public void OnLoadGame(object sender, LoadGameResponse args)
    {
        PerformLoadGameErrorHandling(args);
        onVerifiedRequest(this, RGSRequest.LoadGame);
    }

    /// <summary>
    /// Returns null when there is no error, and also for insufficient balance after showing a
    /// deposit prompt whose button redirects to the cashier. Every other error goes on to
    /// StartNotificationProcessIfNeeded, which returns a response only after a Retry ends without
    /// error.
    /// </summary>
    public PlaceBetResponse VerifyStatusObject()
    {
        if (GameSessionData.LastStatusObject.ErrType == ErrorType.None)
        {
            return null;
        }
        else if (GameSessionData.LastStatusObject.ErrCode == ErrorCode.InsufficientBalance)
        {
            ShowNotification(LocalizationHelper.GetErrorLocalizedText(),
                LocalizationHelper.GetInsufficientBalanceLocalizedText(), true, false,
                LocalizationHelper.GetDepositLocalizedText(),
                () => { JSlibCaller.CallRedirect(ConnectionManager.Instance.CashierUrl); });
            return null;
        }

        return StartNotificationProcessIfNeeded(GameSessionData.LastStatusObject);
    }

    /// <summary>
    /// For Error it shows a dismissable panel and returns null. For Retry it blocks inside
    /// NotificationProcess and returns that method's result. For any other type it returns null and
    /// shows nothing.
    /// </summary>
    public PlaceBetResponse StartNotificationProcessIfNeeded(StatusDataObject statusObject)
    {
        switch (statusObject.ErrType)
        {
            case ErrorType.Error:
                ShowNotification(LocalizationHelper.GetErrorLocalizedText(),
                    LocalizationHelper.TryLocalizingText(GameSessionData.LastStatusObject.ErrMessage), true, false, "Ok");
                break;
            case ErrorType.Retry:
                return NotificationProcess();
        }

        return null;
    }

    /// <summary>
    /// The balance value in args is not read; the panel depends only on the last stored status. A
    /// null status or ErrorType.None does nothing. Insufficient balance shows the deposit prompt.
    /// Any other error shows the server message as received, without trying to localize it.
    /// </summary>
    public void OnGotBalance(object sender, decimal? args)
    {
        if (GameSessionData.LastStatusObject == null)
        {
            return;
        }

        if (GameSessionData.LastStatusObject.ErrType == ErrorType.None)
        {
            return;
        }

        if (GameSessionData.LastStatusObject.ErrCode == ErrorCode.InsufficientBalance)
        {
            ShowNotification(LocalizationHelper.GetErrorLocalizedText(),
                LocalizationHelper.GetInsufficientBalanceLocalizedText(), true, false,
                LocalizationHelper.GetDepositLocalizedText(),
                () =>
                {
                    // Reports the cashier click first, then navigates to the same cashier address.
                    JSlibCaller.CallClickCashier(
                        "InsifficientFunds", ConnectionManager.Instance.CashierUrl);
                    JSlibCaller.CallRedirect(ConnectionManager.Instance.CashierUrl);
                });
        }
        else
        {
            ShowNotification(LocalizationHelper.GetErrorLocalizedText(),
                GameSessionData.LastStatusObject.ErrMessage, true, false, "Ok");
        }

    }

    /// <summary>
    /// Both bounds are inclusive, and the maximum is checked first. Example: MaxBet 100 and
    /// totalBet 150 show the reduce-bet panel, where the localized maximum text, formatted with the
    /// localized bet name, has its semicolons removed and " 100" appended; the method then returns
    /// false.
    /// </summary>
    public bool ValidateSideBetOrShowNotification(decimal totalBet, BetType betType, string betString)
    {
        BetLimit _betLimit = ConnectionManager.Instance.GetBetLimits(betType);
        if (totalBet > _betLimit.MaxBet)
        {
            ShowNotification(
                LocalizationHelper.GetReduceBetLocalizedText(),
                string.Format(LocalizationHelper.GetMaximumBetLocalizedText(),
                    LocalizationHelper.TryLocalizingText(betString)).Replace(";", "") + " " + _betLimit.MaxBet, true,
                false, "Ok");
            return false;
        }

        if (totalBet < _betLimit.MinBet)
        {
            ShowNotification(
                LocalizationHelper.GetIncreaseBetLocalizedText(),
                string.Format(LocalizationHelper.GetMinimumBetLocalizedText(),
                    LocalizationHelper.TryLocalizingText(betString)).Replace(";", "") + " " + _betLimit.MinBet, true,
                false, "Ok");
            return false;
        }

        return true;
    }
    /// <summary>
    /// Runs the same inclusive checks against the given limit but returns nothing; a total inside
    /// the range shows no panel.
    /// </summary>
    public void ShowAnteBuyInNotification(decimal totalBet, BetLimit betLimit)
    {
        if (totalBet > betLimit.MaxBet)
        {
            ShowNotification(
                LocalizationHelper.GetReduceBetLocalizedText(),
                LocalizationHelper.GetMaximumAnteLocalizedText() + " " + betLimit.MaxBet, true,
                false, "Ok");
            return;
        }

        if (totalBet < betLimit.MinBet)
        {
            ShowNotification(
                LocalizationHelper.GetIncreaseBetLocalizedText(),
                LocalizationHelper.GetMinimumAnteLocalizedText() + " " + betLimit.MinBet, true,
                false, "Ok");
        }
    }

    /// <summary>
    /// Checks against the table-wide totals from the load-game data, inclusive at both ends.
    /// Example: limits 10 to 500 give false and an increase-bet panel ending in " 10" for 5, and
    /// true for 500.
    /// </summary>
    public bool ValidateBuyInSum(decimal totalBet)
    {
        decimal betMaxTotal = GameSessionData.LoadGameData.PokerBetLevelLimits.BetMaxTotal;
        decimal betMinTotal = GameSessionData.LoadGameData.PokerBetLevelLimits.BetMinTotal;
        if (totalBet > betMaxTotal)
        {
            ShowNotification(
                LocalizationHelper.GetReduceBetLocalizedText(),
                LocalizationHelper.GetMaximumTotalLocalizedText() + " " + betMaxTotal, true,
                false, "Ok");
            return false;
        }

        if (totalBet < betMinTotal)
        {
            ShowNotification(
                LocalizationHelper.GetIncreaseBetLocalizedText(),
                LocalizationHelper.GetMinimumTotalLocalizedText() + " " + betMinTotal, true,
                false, "Ok");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Keeps the same upper check, but the lower bound is fixed at zero, so a total of 0 is
    /// accepted.
    /// </summary>
    public bool ValidateBuyInSumWithoutMinimum(decimal totalBet)
    {
        decimal betMaxTotal = GameSessionData.LoadGameData.PokerBetLevelLimits.BetMaxTotal;
        if (totalBet > betMaxTotal)
        {
            ShowNotification(
                LocalizationHelper.GetReduceBetLocalizedText(),
                LocalizationHelper.GetMaximumTotalLocalizedText() + " " + betMaxTotal, true,
                false, "Ok");
            return false;
        }

        if (totalBet < 0)
        {
            ShowNotification(
                LocalizationHelper.GetIncreaseBetLocalizedText(),
                LocalizationHelper.GetMinimumTotalLocalizedText() + " " + 0, true,
                false, "Ok");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only one panel can be open. An open panel is hidden first, which also resumes the UI and
    /// removes its listeners before the new ones are added.
    /// </summary>
    public void ShowNotification(string title, string messageToShow, bool freezeUI = true, bool dontShowButton = false,
        string buttonText = "Ok", Action buttonAction = null)
    {
        if (noteIsShown)
        {
            Debug.Log("Closed last notification");
            HideNotification();
        }

        notificationText.text = messageToShow;
        notificationTitle.text = title;

        // Only the exact default label "Ok" is localized; any other label is shown as passed.
        if (buttonText == "Ok")
        {
           buttonText = LocalizationHelper.GetOkLocalizedText();
        }

        notificationButtonText.text = buttonText;

        if (dontShowButton)
        {
            notifcationButtonObject.SetActive(false);
        }
        else
        {
            notifcationButtonObject.SetActive(true);
        }

        notifcationHolder.SetActive(true);

        // The settings object's state is saved before it is hidden, so it can be restored when the
        // panel closes.
        if (null != Settings)
        {
            settingsOn = Settings.activeSelf;
            Settings.SetActive(false);
        }

        if (freezeUI)
        {
            NoteIsFrozen = true;
            UIStateController.Instance.PauseUI();
        }

        // With no action given, a click simply closes the panel. A supplied action replaces that
        // default, so the panel stays open unless the action hides it itself, as CallReloadAndQuit
        // does.
        buttonAction ??= HideNotification;
        UnityEngine.Events.UnityAction buttonActionAsUnityAction = new
                                            UnityEngine.Events.UnityAction(buttonAction);

        button.interactable = true;
        button.onClick.AddListener(buttonActionAsUnityAction);
        noteIsShown = true;
    }

    /// <summary>
    /// Resumes the UI whether or not the panel froze it. Removing all listeners means the next
    /// ShowNotification starts with only its own action.
    /// </summary>
    public void HideNotification()
    {
        Debug.Log("Hides notification");
        UIStateController.Instance.ResumeUI();

        if (settingsOn)
        {
            Settings?.SetActive(true);
        }

        notifcationHolder.SetActive(false);
        noteIsShown = false;
        NoteIsFrozen = false;
        button.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// The checks run in order and each failing one overwrites the message: HTTP code, then load
    /// status, then balance. Example: an HTTP 500 whose balance check also throws ends with the
    /// temporary-problem text. The panel has no button, so the player cannot dismiss it.
    /// </summary>
    void PerformLoadGameErrorHandling(LoadGameResponse args)
    {
        string critcalErrorMessage = "";
        if (ConnectionManager.Instance.LoadGameResponseHttpCode != 200)
        {
            critcalErrorMessage = LocalizationHelper.GetGameNotAvaiableLocalizedText() +
                                  "\n" + LocalizationHelper.GetPleaseReloadTheGameLocalizedText();
        }

        if (GameSessionData.LoadGameData.Status.ErrType == ErrorType.Error)
        {
            critcalErrorMessage =
                LocalizationHelper.TryLocalizingText(GameSessionData.LoadGameData.Status.ErrMessage);
        }

        try
        {
            CheckBalancePostLoad_LoadGame(args.Status);
        }
        catch
        {
            critcalErrorMessage = LocalizationHelper.GetTemporaryProblemLocalizedText() +
                                  "\n" + LocalizationHelper.GetPleaseReloadTheGameLocalizedText();
        }


        if (!string.IsNullOrEmpty(critcalErrorMessage))
        {
            ShowNotification(LocalizationHelper.GetErrorLocalizedText(), critcalErrorMessage, true, true);
            Debug.Log("Game load error");
        }
        
        // Runs even after an error panel, and can replace that panel when the last stored status
        // carries an error.
        OnGotBalance(this, args.Status.Balance);

    }

    /// <summary>
    /// Uses the same text as an HTTP failure during load handling, and shows no button.
    /// </summary>
    public void ShowTemporaryProblemError()
    {
        string critcalErrorMessage = LocalizationHelper.GetGameNotAvaiableLocalizedText() +
                                     "\n" + LocalizationHelper.GetPleaseReloadTheGameLocalizedText();
        ShowNotification(LocalizationHelper.GetErrorLocalizedText(), critcalErrorMessage, true, true);

    }

    /// <summary>
    /// Shows a wait panel without a button, sleeps five seconds on the calling thread, then blocks
    /// on the notify request. If that first request throws, the error is logged and null is
    /// returned.
    /// </summary>
    PlaceBetResponse NotificationProcess()
    {
        ShowNotification(LocalizationHelper.GetErrorLocalizedText(),
            LocalizationHelper.GetTemporaryProblemLocalizedText() + " - \n" +
            LocalizationHelper.GetPleaseWaitLocalizedText(), true, true, "Ok");
        Thread.Sleep(5000);
        PlaceBetResponse resp = null;
        try
        {
           resp = ConnectionManager.Instance.NotificationRequest().GetAwaiter().GetResult();
        }
        catch (Exception ex)
        {

            Debug.LogError("NotificationRequest failed: " + ex.Message);
            return null;
        }
        // Loops while the response is null or still Retry. Each pass shows the server's retry
        // message, waits five seconds and asks again.
        while (resp == null || resp.Status.ErrType==ErrorType.Retry)
        {
            if (resp == null)
            {
                Debug.LogError("Received empty response from notify request. Sleeping 5 seconds");
            }
            else
            {
                if (resp.Status.ErrType != ErrorType.Retry) break;
                ShowNotification(LocalizationHelper.GetErrorLocalizedText(),
                    LocalizationHelper.TryLocalizingText(resp.Status.ErrMessage), true,
                    true, "Ok");
            }

            Thread.Sleep(5000);
            resp = ConnectionManager.Instance.NotificationRequest().GetAwaiter().GetResult();
        }

        // ErrorType.None closes the panel and hands the response back. Error leaves a dismissable
        // panel and returns null.
        if (resp.Status.ErrType == ErrorType.None)
        {
            HideNotification();
            return resp;
        }

        if (resp.Status.ErrType == ErrorType.Error)
        {
            ShowNotification(LocalizationHelper.GetErrorLocalizedText(),
                LocalizationHelper.TryLocalizingText(resp.Status.ErrMessage), true,
                false, "Ok");
        }

        return null;
    }

    /// <summary>
    /// Runs only for a missing or negative balance, or a Retry status. One balance request is made
    /// right away, and its stored result decides whether further attempts are scheduled.
    /// </summary>
    void CheckBalancePostLoad_LoadGame(StatusDataObject status)
    {
        if (status.Balance == null || status.Balance < 0 || status.ErrType == ErrorType.Retry)
        {
            ShowNotification(LocalizationHelper.GetErrorLocalizedText(),
                LocalizationHelper.GetTemporaryProblemLocalizedText() + " - \n" +
                LocalizationHelper.GetPleaseWaitLocalizedText(), true, true, "Ok");
            ConnectionManager.Instance.GetBalanceRequestTask();
            if (GameSessionData.GetBalanceData.Status.Balance == null ||
                GameSessionData.GetBalanceData.Status.Balance < 0 ||
                GameSessionData.GetBalanceData.Status.ErrType == ErrorType.Retry)
            {
                try
                {
                    // Schedules up to three more balance requests: the first after five seconds
                    // and each retry five seconds after a failure.
                    RunFunctionWithTries(ConnectionManager.Instance.GetBalanceRequestTask, 3, 5, 5);
                }
                catch
                {
                    Debug.LogError("Temporary Problem - \nPlease load the game again");
                    throw new Exception("Temporary Problem - \nPlease load the game again");
                }

            }

            // The wait panel is closed only if the stored balance status is already error-free at
            // this point.
            if (GameSessionData.GetBalanceData.Status.ErrType == ErrorType.None)
            {
                HideNotification();
            }
        }

    }

    /// <summary>
    /// Waits delaySecondsBeforeFirst, then runs the action on the thread pool and stops at the
    /// first success. After a failure it waits delaySeconds and tries again. After the last failure
    /// it logs the exception and rethrows it, with no final delay.
    /// </summary>
    async void RunFunctionWithTries(Action functionToRun, int amountOfTries = 3, int delaySeconds = 0, int delaySecondsBeforeFirst = 0)
    {
        await Task.Delay(delaySecondsBeforeFirst * 1000);
        for (int i = 0; i < amountOfTries; i++)
        {
            try
            {
                await Task.Run(() => functionToRun());
                break;
            }
            catch (Exception e)
            {
                if(i + 1 == amountOfTries)
                {
                    Debug.LogException(e);
                    throw e;
                }
            }

            await Task.Delay(delaySeconds * 1000);
        }
    }

}
