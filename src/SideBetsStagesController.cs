/*
 * While the game is in buy-in and the side-bets banner is open, follows the side-bets menu. Each
 * time the menu's transition to a bet ends, the walkthrough jumps to that bet's step unless it is
 * already shown. Stage names are turned into steps on the first enable and kept, so later enables
 * only subscribe again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SideBetsStagesController : WalkthroughStageController
{
    [SerializeField] string twoBetStage;
    [SerializeField] string threeBetStage;
    [SerializeField] string threeComboStage;
    [SerializeField] string nineComboStage;

    WalkthroughStep twoBetStep;
    WalkthroughStep threeBetStep;
    WalkthroughStep threeComboStep;
    WalkthroughStep nineComboStep;

    /// <summary>
    /// Guards the one-time lookup. FindStep throws on an unknown name, so a misnamed stage fails on
    /// the first enable.
    /// </summary>
    bool initSteps;


    SideBetsMenu _menu;
    SideBetsMenu Menu
    {
        get
        {
            if (null == _menu)
            {
                _menu = FindFirstObjectByType<SideBetsMenu>(FindObjectsInactive.Include);
            }
            return _menu;
        }
    }

    SideBetsUIManager _uiManager;
    SideBetsUIManager UIManager
    {
        get
        {
            if (null == _uiManager)
            {
                _uiManager = FindFirstObjectByType<SideBetsUIManager>(FindObjectsInactive.Include);
            }
            return _uiManager;
        }
    }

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

    GameStateFactory _stateFactory;
    GameStateFactory StateFactory
    {
        get
        {
            if (_stateFactory == null)
            {
                _stateFactory = FindFirstObjectByType<GameStateFactory>(FindObjectsInactive.Include);
            }
            return _stateFactory;
        }
    }

    private void OnEnable()
    {
        if (!initSteps)
        {
            twoBetStep = FindStep(twoBetStage);
            threeBetStep = FindStep(threeBetStage);
            threeComboStep = FindStep(threeComboStage);
            nineComboStep = FindStep(nineComboStage);

            initSteps = true;
        }
        Menu.onTransitionEnd += OnSideBetChanged;
    }

    private void OnDisable()
    {
        if (null != Menu)
        {
            Menu.onTransitionEnd -= OnSideBetChanged;
        }
    }

    void OnSideBetChanged(SideBetsId id)
    {
        // Menu changes outside buy-in, or while the banner is closed, leave the tour untouched.
        if (!StateMachine.IsCurrentState(StateFactory.BuyIn()) || !UIManager.BannerOpen) return;

        switch (id)
        {
            case SideBetsId.TwoBet:
                GoToStepIfNotCurrent(twoBetStep);
                break;
            case SideBetsId.ThreeBet:
                GoToStepIfNotCurrent(threeBetStep);
                break;
            case SideBetsId.ThreeCardCombo:
                GoToStepIfNotCurrent(threeComboStep);
                break;
            case SideBetsId.NineCardComboBet:
                GoToStepIfNotCurrent(nineComboStep);
                break;
            default:
                // Any id other than the four handled above throws.
                throw new Exception($"Uknown side bet detected: {id}");
        }
    }

    private void GoToStepIfNotCurrent(WalkthroughStep step)
    {
        // Jumping again to the step already shown would overwrite the previous index that
        // CurrentIndex records, so that jump is skipped.
        if (!Context.IsCurrent(step))
        {
            Context.NextStepSpecific(step);
        }
    }
}
