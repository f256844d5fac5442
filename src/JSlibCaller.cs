/*
 * Sends game events to JavaScript functions that the page supplies to the WebGL build. Each Call
 * method reads the game code and language from the scene's GameSessionData and passes them,
 * together with any amounts or strings, to the matching external function. The Call methods other
 * than CallOpenNewTab run through TryLaunchingEvent. TryLaunchingEvent catches any exception and
 * logs a warning, so a failed call does not stop the game.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;
using UnityEngine;

public class JSlibCaller : Singleton<JSlibCaller>
{
    /// <summary>
    /// In a Unity WebGL build, "__Internal" binds these externs to JavaScript plugin functions
    /// linked into the build. On other platforms, such as the Editor, calling them throws.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "OnAppFrameReady")]
    private static extern void OnAppFrameReady(string gameCode, string gameLanguage);

    [DllImport("__Internal", EntryPoint = "GameDataLoaded")]
    private static extern void GameDataLoaded(string gameCode, string gameLanguage);
    [DllImport("__Internal", EntryPoint = "GameReady")]
    private static extern void GameReady(string gameCode, string gameLanguage);
    [DllImport("__Internal", EntryPoint = "OpenNewTab")]
    private static extern void OpenNewTab(string url);
    [DllImport("__Internal", EntryPoint = "GoBack")]
    private static extern void GoBack(string urlTarget);
    [DllImport("__Internal", EntryPoint = "FullReload")]
    private static extern void FullReload();
    [DllImport("__Internal", EntryPoint = "HomeBingoMessage")]
    private static extern void HomeBingoMessage();
    [DllImport("__Internal", EntryPoint = "CashierBingoMessage")]
    private static extern void CashierBingoMessage();
    [DllImport("__Internal", EntryPoint = "RedirectInIframe")]
    private static extern void RedirectInIframe(string urlTarget);
    [DllImport("__Internal", EntryPoint = "RedirectOutsideIframe")]
    private static extern void RedirectOutsideIframe(string urlTarget);

    [DllImport("__Internal", EntryPoint = "RoundEnded")]
    private static extern void RoundEnded(string gameCode, string gameLanguage, decimal winAmount);
    [DllImport("__Internal", EntryPoint = "PlayerPressRevealAll")]
    private static extern void PlayerPressRevealAll(string gameCode, string gameLanguage);

    [DllImport("__Internal", EntryPoint = "RoundStartBefore")]
    private static extern void RoundStartBefore(string gameCode, string gameLanguage, decimal totalBet);
    [DllImport("__Internal", EntryPoint = "RoundStarted")]
    private static extern void RoundStarted(string gameCode, string gameLanguage, decimal balanceBefore);

    [DllImport("__Internal", EntryPoint = "BalanceUpdated")]
    private static extern void BalanceUpdated(string gameCode, string gameLanguage, decimal amount);

    [DllImport("__Internal", EntryPoint = "ClickCashier")]
    private static extern void ClickCashier(string gameCode, string gameLanguage, string inputReason, string inputTarget);
    [DllImport("__Internal", EntryPoint = "QuitGame")]
    private static extern void QuitGame(string gameCode, string gameLanguage);
    [DllImport("__Internal", EntryPoint = "TicketReceived")]
    private static extern void TicketReceived(string response);

    private static GameSessionData gameSessionData;
    private static GameSessionData GameSessionData
    {
        get
        {
            // Searches the scene again, inactive objects included, whenever the cache is unset or
            // points to a destroyed object that Unity reports as null.
            if (gameSessionData == null || gameSessionData.Equals(null))
            {
                gameSessionData = FindFirstObjectByType<GameSessionData>(FindObjectsInactive.Include);
            }
            return gameSessionData;
        }
    }
    /// <summary>
    /// GameCode and Lang are read fresh on every call. Because they are read inside the
    /// TryLaunchingEvent lambdas, a missing session object or data block throws inside the try and
    /// is only logged.
    /// </summary>
    private static string GameCode
    {
        get
        {
            return GameSessionData.LoadGameData.GameCode;
        }
    }
    private static string Lang
    {
        get
        {
            return GameSessionData.LaunchGameData.Lang;
        }
    }

    public static void CallOpenNewTab(string tabUrl)
    {
        OpenNewTab(tabUrl);
    }
    /// <summary>
    /// When DontLoadUrlFromParent is true the redirect happens outside the iframe; when it is
    /// false, inside it.
    /// </summary>
    public static void CallRedirect(string urlTarget)
    {
        TryLaunchingEvent(() =>
        {
            if (GameSessionData.LoadGameData.DontLoadUrlFromParent)
            {
                RedirectOutsideIframe(urlTarget);
            }
            else
            {
                RedirectInIframe(urlTarget);
            }
        });
    }

    //These methods call JavaScript library methods:
    public static void CallOnAppFrameReady()
    {
        TryLaunchingEvent(() => OnAppFrameReady(GameCode, Lang));
    }
    public static void CallGameDataLoaded()
    {
        TryLaunchingEvent(() => GameDataLoaded(GameCode, Lang));
    }
    public static void CallGameReady()
    {
        TryLaunchingEvent(() => GameReady(GameCode, Lang));
    }
    public static void CallRoundEnded(decimal winAmount)
    {
        TryLaunchingEvent(() => RoundEnded(GameCode, Lang, winAmount));
    }
    public static void CallPlayerPressRevealAll()
    {
        TryLaunchingEvent(() => PlayerPressRevealAll(GameCode, Lang));
    }
    public static void CallRoundStartBefore(decimal totalBet)
    {
        TryLaunchingEvent(() => RoundStartBefore(GameCode, Lang, totalBet));
    }
    public static void CallRoundStarted(decimal balanceBefore)
    {
        TryLaunchingEvent(() => RoundStarted(GameCode, Lang, balanceBefore));
    }
    public static void CallBalanceUpdated(decimal amount)
    {
        TryLaunchingEvent(() => BalanceUpdated(GameCode, Lang, amount));
    }
    public static void CallClickCashier(string reason, string target)
    {
        TryLaunchingEvent(() => ClickCashier(GameCode, Lang, reason, target));
    }
    public static void CallQuitGame()
    {
        TryLaunchingEvent(() => QuitGame(GameCode, Lang));
    }
    public static void CallTicketReceived(PlaceBetResponse response)
    {
        // The response reaches JavaScript as a JSON string produced by Newtonsoft.Json.
        TryLaunchingEvent(() => TicketReceived(JsonConvert.SerializeObject(response)));
    }
    public static void CallGoBack(string urlTarget)
    {
        TryLaunchingEvent(() => GoBack(urlTarget));
    }
    public static void CallFullReload()
    {
        // Externs that take no parameters are passed directly as the Action, without a lambda.
        TryLaunchingEvent(FullReload);
    }
    public static void CallHome888BingoMessage()
    {
        TryLaunchingEvent(HomeBingoMessage);
    }
    public static void CallCashier888BingoMessage()
    {
        TryLaunchingEvent(CashierBingoMessage);
    }

    /// <summary>
    /// Runs one external call and swallows any exception after logging it as a warning, so the
    /// caller gets no sign of failure.
    /// </summary>
    private static void TryLaunchingEvent(Action eventCall)
    {
        try
        {
            eventCall();
        }
        catch (Exception excp)
        {
            HandleCantLaunchClientMessage(excp);
        }
    }
    private static void HandleCantLaunchClientMessage(Exception excp)
    {
        Debug.LogWarning("Could not displatch client-side message. " + excp);
    }
}
