/*
 * While the game is in buy-in, keeps the walkthrough in step with the side-bets banner. The panel
 * hides while the banner animates open or closed and reappears when the animation finishes.
 * Opening jumps into the side-bet steps and closing returns to the step shown before opening. Each
 * handler records the index it leaves so the other can come back to it. Outside buy-in every
 * handler returns without acting.
 */
using Game_Engine;
using UnityEngine;

public class SideBetsOpenController : WalkthroughStageController
{
    [SerializeField] string sideBetsStartStage;
    [SerializeField] string sideBetsOpenStage;

    /// <summary>
    /// Index to return to when the banner closes; it is captured again at each open.
    /// </summary>
    int indexBeforeSidebets;
    /// <summary>
    /// Step shown when the banner last closed; restored when it reopens.
    /// </summary>
    int indexBeforeClosing;


    WalkthroughStep _startStep;
    WalkthroughStep StartStep => _startStep ??= FindStep(sideBetsStartStage);

    WalkthroughSkipStepWithArrow _openStep;
    WalkthroughSkipStepWithArrow OpenStep => _openStep ??= (WalkthroughSkipStepWithArrow)FindStep(sideBetsOpenStage);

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
            if (null == _stateMachine)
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
            if (null == _stateFactory)
            {
                _stateFactory = FindFirstObjectByType<GameStateFactory>(FindObjectsInactive.Include);
            }
            return _stateFactory;
        }
    }

    private void OnEnable()
    {
        UIManager.onBannerOpenStart += OnSideBetsOpenStart;
        UIManager.onBannerOpenEnd += OnSideBetsOpenEnd;

        UIManager.onBannerCloseStart += OnSideBetsCloseStart;
        UIManager.onBannerCloseEnd += OnSideBetsCloseEnd;
    }

    private void OnDisable()
    {
        if (null != UIManager)
        {
            UIManager.onBannerOpenStart -= OnSideBetsOpenStart;
            UIManager.onBannerOpenEnd -= OnSideBetsOpenEnd;

            UIManager.onBannerCloseStart -= OnSideBetsCloseStart;
            UIManager.onBannerCloseEnd -= OnSideBetsCloseEnd;
        }
    }

    private void OnSideBetsOpenStart()
    {
        if (!StateMachine.IsCurrentState(StateFactory.BuyIn())) return;

        Context.Hide();
    }

    private void OnSideBetsCloseStart()
    {
        if (!StateMachine.IsCurrentState(StateFactory.BuyIn())) return;

        Context.Hide();
    }

    private void OnSideBetsOpenEnd()
    {
        if (!StateMachine.IsCurrentState(StateFactory.BuyIn())) return;

        Context.Show();
        // Captured before the jump below, so that closing comes back here.
        indexBeforeSidebets = Context.CurrentIndex;

        // Reopening resumes where the side-bet tour left off instead of restarting it.
        if (!FirstTime)
        {
            // FirstTime is a OneTimeBool: its first read gives true and each later read gives
            // false. Only the first open that reaches this point takes the else branch.
            Context.NextStepSpecific(indexBeforeClosing);
        }
        else
        {
            // If the banner was opened while the open step itself was shown, closing returns to
            // that step's stepAfterSkip instead, so the tour doesn't land back on it.
            if (Context.Steps[indexBeforeSidebets] == OpenStep)
            {
                indexBeforeSidebets = Context.FindIndex(OpenStep.stepAfterSkip);
            }

            Context.NextStepSpecific(StartStep);
        }
    }

    private void OnSideBetsCloseEnd()
    {
        if (!StateMachine.IsCurrentState(StateFactory.BuyIn())) return;

        Context.Show();
        indexBeforeClosing = Context.CurrentIndex;
        // NextStepSpecific(int) ignores out-of-range values, so an invalid index leaves the tour
        // where it is.
        Context.NextStepSpecific(indexBeforeSidebets);
    }
}
