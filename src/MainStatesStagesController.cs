/*
 * Drives the walkthrough through a poker round. On each game state change it jumps to the matching
 * stage step, then advances one more step on the first bet or check of that street. Flop, turn and
 * river hide the next button until their cards are dealt; pre-flop keeps it visible. At results it
 * shows the showdown step and holds ResultsState's continueToComparing at false until the next
 * button is pressed or 30 seconds pass. The three bool fields are shared between the event
 * handlers and the coroutines.
 */
using Game_Engine;
using System.Collections;
using UnityEngine;

public class MainStatesStagesController : WalkthroughStageController
{
    [Header("Stages")]
    [SerializeField] string preFlopStage;
    [SerializeField] string flopStage;
    [SerializeField] string turnStage;
    [SerializeField] string riverStage;
    [SerializeField] string showdownStage;

    /// <summary>
    /// Set by every stage move; the first bet or check afterwards advances and clears it, so each
    /// street yields one advance.
    /// </summary>
    bool shouldMoveToBetStage;
    bool shouldStopWaiting;
    /// <summary>
    /// True once the tour has left this street's stage step, by a bet or by the next button. Each
    /// stage move resets it to false.
    /// </summary>
    bool inBetStage;

    GameStateMachine _stateMachine;
    GameStateMachine StateMachine
    {
        get
        {
            if (_stateMachine == null)
            {
                _stateMachine = FindFirstObjectByType<GameStateMachine>(FindObjectsInactive.Include);
            }
            return _stateMachine;
        }
    }

    GameStateFactory _factory;
    GameStateFactory Factory
    {
        get
        {
            if (_factory == null)
            {
                _factory = FindFirstObjectByType<GameStateFactory>(FindObjectsInactive.Include);
            }
            return _factory;
        }
    }

    BetManager _betManager;
    BetManager BetManager
    {
        get
        {
            if (_betManager == null)
            {
                _betManager = FindFirstObjectByType<BetManager>(FindObjectsInactive.Include);
            }
            return _betManager;
        }
    }

    bool dealerCardsDealt;

    void Start()
    {
        StateMachine.OnStateChange += OnStateChange;
        BetManager.OnPlaceBetOrCheck += OnPlaceBet;
        Context.onNextStepButtonClick += OnNextButtonClick;
        ((ResultsState)Factory.Results()).onDealerCardsDealt += OnDealerCardsDealt;
        ((FlopState)Factory.Flop()).onDealtCards += OnCommunityCardsDealt;
        ((TurnState)Factory.Turn()).onDealtCards += OnCommunityCardsDealt;
        ((RiverState)Factory.River()).onDealtCards += OnCommunityCardsDealt;
    }

    void OnDestroy()
    {
        if (StateMachine != null)
        {
            StateMachine.OnStateChange -= OnStateChange;
        }
        if (BetManager != null)
        {
            BetManager.OnPlaceBetOrCheck -= OnPlaceBet;
        }
        if (Context != null)
        {
            Context.onNextStepButtonClick -= OnNextButtonClick;
        }
        if (Factory != null && Factory.Results() != null)
        {
            ((ResultsState)Factory.Results()).onDealerCardsDealt -= OnDealerCardsDealt;
            ((FlopState)Factory.Flop()).onDealtCards -= OnCommunityCardsDealt;
            ((TurnState)Factory.Turn()).onDealtCards -= OnCommunityCardsDealt;
            ((RiverState)Factory.River()).onDealtCards -= OnCommunityCardsDealt;
        }
    }

    void OnCommunityCardsDealt() => Context.ButtonsSetActive(true);

    void OnDealerCardsDealt()
    {
        dealerCardsDealt = true;
    }

    /// <summary>
    /// Walkthrough calls this before its own NextStep, so a next press marks the bet step as
    /// reached and a later bet won't advance a second time.
    /// </summary>
    void OnNextButtonClick()
    {
        shouldStopWaiting = true;
        if (!inBetStage)
        {
            inBetStage = true;
        }
    }

    IEnumerator ShowdownStage()
    {
        if (Context.walkthroughEnabled)
        {
            (Factory.Results() as ResultsState).continueToComparing = false;

            // continueToComparing stays false while this step is on screen and is set back to true
            // after the wait.
            Context.NextStepSpecific(FindStep(showdownStage));

            yield return Context.WaitForPanelFinish();

            // Ends on a next press or after 30 seconds, whichever comes first.
            yield return WaitUntilNextButtonPress(30);

            Context.HidePanel();
            (Factory.Results() as ResultsState).continueToComparing = true;

        }
    }

    IEnumerator WaitUntilNextButtonPress(float maxWaitTime)
    {
        if (!Context.walkthroughEnabled)
        {
            yield break;
        }

        // Cleared so that an earlier next press can't end this wait at once.
        shouldStopWaiting = false;

        float timer = 0;

        while (!shouldStopWaiting && timer < maxWaitTime)
        {
            // Unscaled time keeps the timeout running even when Time.timeScale is zero.
            timer += Time.unscaledDeltaTime;

            yield return null;
        }

        shouldStopWaiting = true;
    }

    private void OnPlaceBet(object sender, ClientExtraData extraData)
    {
        if (shouldMoveToBetStage && !inBetStage)
        {
            Context.NextStep();

            shouldMoveToBetStage = false;
            inBetStage = true;
        }
    }

    void OnStateChange(object sender, BaseGameState newState)
    {
        // The coroutine ignores newState and asks the state machine which state is current,
        // testing the states in order.
        StartCoroutine(OnStateChange());
    }

    IEnumerator OnStateChange()
    {
        if (StateMachine.IsCurrentState(Factory.PostBuyIn()))
        {
            yield return MoveToStateStage(preFlopStage, false);
        }
        else if (StateMachine.IsCurrentState(Factory.Flop()))
        {
            yield return MoveToStateStage(flopStage, true);
        }
        else if (StateMachine.IsCurrentState(Factory.Turn()))
        {
            yield return MoveToStateStage(turnStage, true);
        }
        else if (StateMachine.IsCurrentState(Factory.River()))
        {
            yield return MoveToStateStage(riverStage, true);
        }
        else if (StateMachine.IsCurrentState(Factory.Results()))
        {
            // Started as its own coroutine rather than yielded, so this coroutine ends at once.
            StartCoroutine(ShowdownStage());
        }
    }

    IEnumerator MoveToStateStage(string stage, bool hideButtons = true)
    {
        shouldMoveToBetStage = true;
        inBetStage = false;

        MoveToStepIfNotCurrent(stage);
        // Flop, turn and river pass true, which hides the next button until OnCommunityCardsDealt
        // turns it back on. Pre-flop passes false.
        Context.ButtonsSetActive(!hideButtons);

        yield return Context.WaitForPanelFinish();
    }

    void MoveToStepIfNotCurrent(string stage)
    {
        WalkthroughStep step = FindStep(stage);
        if (!Context.IsCurrent(step))
        {
            Context.NextStepSpecific(step);
        }
    }
}
