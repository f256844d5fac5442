/*
 * Restores an unfinished round after the game loads. Each load-game response is stored. Unless a
 * round was already restored or both stored outcomes are null, either the replay outcome or the
 * last game outcome is deserialized into a PlaceBetResponse and its engine state. Replay data
 * first goes through ErrorHandler validation, which may swap in a newer response, and then waits
 * for the UI to unpause. Both paths then wait for the game scene before raising the initialize and
 * display events, and the stored outcomes are cleared one second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BaseCode;
using Game_Engine;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LastGameOutcomeManager : Singleton<LastGameOutcomeManager>
{
    public EventHandler<EngineStateData> OnInitializeUnfinishedGame;
    public EventHandler<EngineStateData> OnDisplayUnfinishedGame;
    /// <summary>
    /// CurrentRound counts from one while the enum counts from zero: CurrentRound 1 maps to enum
    /// value 0.
    /// </summary>
    public BettingRounds LoadedRound => (BettingRounds)(lastEngineData.CurrentRound - 1);

    LoadGameResponse loadGameResponse;
    EngineStateData lastEngineData;
    PlaceBetResponse fullLastGameOutcomeResponse;
    /// <summary>
    /// Once set, later load responses are ignored; nothing shown here resets it.
    /// </summary>
    bool wasLoadedOnce;
    bool gameSceneLoaded;

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnGameSceneIsLoaded;
        ConnectionManager.Instance.OnLoadGame += OnLoadGame;
    }

    void OnDisable()
    {
        Singleton<ConnectionManager>.UnsubscribeFromEvents(() =>
        ConnectionManager.Instance.OnLoadGame -= OnLoadGame);
        SceneManager.sceneLoaded -= OnGameSceneIsLoaded;
    }

    public PlaceBetResponse GetFullLastGameOutcomeResponse()
    {
        return fullLastGameOutcomeResponse;
    }

    public void OnLoadGame(object sender, LoadGameResponse args)
    {
        loadGameResponse = args;
        CheckForLastGameOutComeAndReplay();
    }

    void OnGameSceneIsLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex != (int)SceneCode.GameScene)
        {
            return;
        }
        gameSceneLoaded = true;
    }

    public void CheckForLastGameOutComeAndReplay()
    {

        if (wasLoadedOnce)
        {
            return;
        }


        if (GameRoundComplete())
        {
            return;
        }
        
        // A replay takes precedence over the last game outcome. When validation returns a
        // response, it is serialized again and parsed so that it replaces the stored data.
        if (loadGameResponse.ReplayOutcome != null)
        {
            ParseLastGameOutcomeOrReplay(loadGameResponse.ReplayOutcome);
            PlaceBetResponse correctResponse = ReplayDataValidationProcess();
            if (correctResponse != null)
            {
                ParseLastGameOutcomeOrReplay(JsonConvert.SerializeObject(correctResponse));
            }

            StartCoroutine(WaitUntilUnfreezed());
            return;
        }
        if (loadGameResponse.LastGameOutcome != null)
        {
            ParseLastGameOutcomeOrReplay(loadGameResponse.LastGameOutcome);
            NotifyInitializeUnfinished();
        }
    }

    /// <summary>
    /// Validation may have paused the UI with a panel, so the announcement waits until it resumes.
    /// </summary>
    IEnumerator WaitUntilUnfreezed()
    {
        while (UIStateController.IsPaused)
        {
            yield return null;
        }

        NotifyInitializeUnfinished();
    }

    void NotifyInitializeUnfinished()
    {
       StartCoroutine( NotifyInitializeUnfinishedPostSceneLoad());
    } 
    IEnumerator NotifyInitializeUnfinishedPostSceneLoad()
    {
        while (!gameSceneLoaded)
        {
            yield return null;
        }

        // Initialize runs before display, both with the same engine state, at the stake the round
        // was played at. The flag is then reset so a later scene load must happen before another
        // announcement.
        StakesScreen.CurStake = fullLastGameOutcomeResponse.Input.Stake;
        OnInitializeUnfinishedGame?.Invoke(this, lastEngineData);
        OnDisplayUnfinishedGame?.Invoke(this, lastEngineData);
        wasLoadedOnce = true;
        gameSceneLoaded = false;
        StartCoroutine(DelayComplete());
    }

    /// <summary>
    /// Clears the outcomes on the stored response object, so GameRoundComplete reports true from
    /// then on.
    /// </summary>
    IEnumerator DelayComplete()
    {
        yield return new WaitForSeconds(1);
        loadGameResponse.ReplayOutcome = null;
        loadGameResponse.LastGameOutcome = null;
    }

    /// <summary>
    /// Returns non-null only when the stored status was Retry and polling later came back without
    /// error.
    /// </summary>
    public PlaceBetResponse ReplayDataValidationProcess()
    {

        // A replay with no engine state raises the reload panel. A retry status then replaces that
        // panel with the wait panel.
        if (lastEngineData == null)
        {
            ErrorHandler.Instance.ShowNotification("Error", "You have been disconnected from Nine Square Poker." +
                                                            "\nThe game will now be reloaded", true, false, "Ok",
                CallReloadAndQuit);
        }
        return ErrorHandler.Instance.StartNotificationProcessIfNeeded(fullLastGameOutcomeResponse.Status);
    }

    /// <summary>
    /// Requests the reload first, then closes the panel this action was attached to.
    /// </summary>
    public void CallReloadAndQuit()
    {
        JSlibCaller.CallFullReload();
        ErrorHandler.Instance.HideNotification();
    }

    /// <summary>
    /// Both steps share one try block. A failure in either one is logged and rethrown, and if the
    /// second step fails the response field is already replaced.
    /// </summary>
    public void ParseLastGameOutcomeOrReplay(string serializedValue)
    {
        try
        {
            fullLastGameOutcomeResponse = JsonConvert.DeserializeObject<PlaceBetResponse>(serializedValue);
            lastEngineData = JsonConvert.DeserializeObject<EngineStateData>(fullLastGameOutcomeResponse.Input.LastEngineState);
        }
        catch (Exception e)
        {
            Debug.LogError("Could not deserialize LastGameOutcome or replay to PlaceBetResponse " + e.Message);
            throw new Exception("Could not deserialize LastGameOutcome or replay to PlaceBetResponse " + e.Message);
        }
    }

    public bool GameRoundComplete()
    {
        return loadGameResponse.ReplayOutcome == null && loadGameResponse.LastGameOutcome == null;
    }
}
