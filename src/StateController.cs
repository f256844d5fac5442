/*
 * Moves the game state machine between states in response to server round updates.
 * OnReceivedRGSResponse maps each betting round to a state from the factory and switches to it. On
 * start a finished last round goes to buy-in. An unfinished game is replayed by stepping through
 * every round up to the saved one. WaitForBets and ResolveSideBets can first run the side-bet
 * playback before play continues. The state machine and factory come from ResolveReferences, so
 * that must run before Start or any event arrives.
 */
using Game_Engine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

public class StateController : MonoBehaviour, IReferenceProvider, IReferenceRequest
{
    GameStateFactory gameStateFactory;

    GameStateMachine stateMachine;

    public EventHandler<EventArgs> OnEndRound { get; set; }

    private void OnEnable()
    {
        Singleton<ConnectionManager>.Instance.OnReceivedRGSResponse += OnReceivedRGSResponse;

        Singleton<LastGameOutcomeManager>.Instance.OnInitializeUnfinishedGame += OnInitializeUnfishedGame;

        Singleton<LastGameOutcomeManager>.Instance.OnDisplayUnfinishedGame += OnDisplayUnfinishedGame;
    }

    private void OnDisable()
    {
        Singleton<ConnectionManager>.UnsubscribeFromEvents(() =>
        {
            Singleton<ConnectionManager>.Instance.OnReceivedRGSResponse -= OnReceivedRGSResponse;
        });

        Singleton<LastGameOutcomeManager>.UnsubscribeFromEvents(() =>
        {
            Singleton<LastGameOutcomeManager>.Instance.OnDisplayUnfinishedGame -= OnDisplayUnfinishedGame;
        });
    }

    private void Start()
    {
        // For an unfinished round no state is set here; the machine is driven later by the
        // unfinished-game display event.
        if (Singleton<LastGameOutcomeManager>.Instance.GameRoundComplete())
        {
            stateMachine.SwitchState(gameStateFactory.BuyIn(), true);
        }
    }

    private void OnInitializeUnfishedGame(object sender, EngineStateData args)
    {

    }

    private void OnDisplayUnfinishedGame(object sender, EngineStateData args)
    {
        StartCoroutine(DisplayUnfinishedGame(args));
    }

    /// <summary>
    /// Replays the saved round by switching through each earlier state in order. Every state before
    /// the saved round is told not to wait for bets. For round 3, PostBuyIn and Flop are flagged,
    /// then PreflopBet, FlopBet and TurnBet are switched in sequence, and only Turn waits. There is
    /// no yield before the end, so all switches happen in the call that starts the coroutine.
    /// </summary>
    private IEnumerator DisplayUnfinishedGame(EngineStateData args)
    {
        int round = args.CurrentRound;

        if (round >= 1)
        {
            if (round != 1)
                (gameStateFactory.PostBuyIn() as BaseBetState).SetDontWaitForBets();
            OnReceivedRGSResponse(this, BettingRounds.PreflopBet);
        }

        if (round >= 2)
        {
            if (round != 2)
                (gameStateFactory.Flop() as BaseBetState).SetDontWaitForBets();
            OnReceivedRGSResponse(this, BettingRounds.FlopBet);
        }

        if (round >= 3)
        {
            if (round != 3)
                (gameStateFactory.Turn() as BaseBetState).SetDontWaitForBets();
            OnReceivedRGSResponse(this, BettingRounds.TurnBet);
        }

        if (round >= 4)
        {
            if (round != 4)
                (gameStateFactory.River() as BaseBetState).SetDontWaitForBets();
            OnReceivedRGSResponse(this, BettingRounds.RiverBet);
        }

        // Only a saved round of 5 reaches Results; by then all four betting states have been
        // flagged.
        if (round == 5)
            OnReceivedRGSResponse(this, BettingRounds.Results);

        yield break;
    }

    private void OnReceivedRGSResponse(object sender, BettingRounds args)
    {
        // These two values leave the current state unchanged.
        if (args == BettingRounds.LoadGameLastGameOutCome) return;

        BaseGameState state = null;
        switch (args)
        {
            case BettingRounds.InRound:
                return;
            case BettingRounds.PreflopBet:
                state = gameStateFactory.PostBuyIn();
                break;
            case BettingRounds.FlopBet:
                state = gameStateFactory.Flop();
                break;
            case BettingRounds.TurnBet:
                state = gameStateFactory.Turn();
                break;
            case BettingRounds.RiverBet:
                state = gameStateFactory.River();
                break;
            case BettingRounds.Results:
                state = gameStateFactory.Results();
                break;
        }

        stateMachine.SwitchState(state, true);
    }

    /// <summary>
    /// If side-bet results are already in, the playback runs first and the switch to waiting for
    /// bets follows it; otherwise the switch is immediate.
    /// </summary>
    public void WaitForBets()
    {
        if (Singleton<ConnectionManager>.Instance.IsSideBetResultsReturned())
        {
            StartCoroutine(ResolveSideBetsAndWaitForBets());
            return;
        }

        stateMachine.SwitchState(gameStateFactory.WaitingForBets(), true);
    }

    /// <summary>
    /// Plays side-bet results only when they are in, and makes no state switch. DisplayHands is
    /// called directly, so the side-bet state's EnterState does not run.
    /// </summary>
    public IEnumerator ResolveSideBets()
    {
        if (Singleton<ConnectionManager>.Instance.IsSideBetResultsReturned())
            yield return StartCoroutine((gameStateFactory.SideBetsResults() as SideBetsResultsState).DisplayHands());

        yield break;
    }

    private IEnumerator ResolveSideBetsAndWaitForBets()
    {
        yield return StartCoroutine((gameStateFactory.SideBetsResults() as SideBetsResultsState).DisplayHands());

        stateMachine.SwitchState(gameStateFactory.WaitingForBets(), true);
    }

    public void RegisterReference(IReferenceHolder holder)
    {
        // Lets other components request this controller from the holder.
        holder.RegisterReference(this);
    }

    public void UnregisterReference()
    {
    }

    public void ResolveReferences(IReferenceHolder holder)
    {
        stateMachine = holder.RequestReference<GameStateMachine>();
        gameStateFactory = holder.RequestReference<GameStateFactory>();
    }
}
