/*
 * Switches the Buy In stage between two sets of buttons, the pre-ante set and the post-ante set,
 * and reports each switch through onPreAnte or onPostAnte. It listens to undo events from the main
 * bet history, which is the BuyInBetHistory that isn't a SideBetsHistory. It goes back to the
 * pre-ante set when an ante is undone with BetAll or when no bets remain. It also registers itself
 * with a reference holder so other components can request it.
 */
using UnityEngine;
using System.Linq;
using BaseCode;
using Game_Engine;
using System;
using System.Collections;

/// <summary>
///  A class used for the UI of the Buy In stage.
/// </summary>
public class BuyInStageUI : MonoBehaviour, IReferenceRequest, IReferenceProvider
{
    public Action onPreAnte;
    public Action onPostAnte;
    private BetManager betManager;
    [SerializeField] private GameObject[] preSwitchBtns;
    [SerializeField] private GameObject[] postSwitchBtns;
    private IReferenceHolder _referenseHolder;
    private BuyInBetHistory history;

    private void Awake()
    {
        // First throws if the scene holds no BuyInBetHistory other than a SideBetsHistory. Such a
        // history must exist by Awake, since OnEnable subscribes to it right after.
        history = FindObjectsByType<BuyInBetHistory>(FindObjectsSortMode.None)
                        .First(a => !(a is SideBetsHistory));

    }

    private void OnEnable()
    {
        Singleton<LastGameOutcomeManager>.Instance.OnDisplayUnfinishedGame += OnLoadUnfinishedGame;
        history.onUndoBet += OnUndoBet;
    }

    private void OnDisable()
    {

        Singleton<LastGameOutcomeManager>.UnsubscribeFromEvents(() =>
        {
            Singleton<LastGameOutcomeManager>.Instance.OnDisplayUnfinishedGame -= OnLoadUnfinishedGame;
        });

        history.onUndoBet -= OnUndoBet;
    }


    #region Event Handlers
    /// <summary>
    ///Subscribed to LastGameOutcomeManager's OnDisplayUnfinishedGame method which would be called if 
    /// there is an unfinished bet on the ui.
    /// </summary>
    public void OnLoadUnfinishedGame(object sender, EngineStateData args)
    {
    }



    /// <summary>
    /// Turns one set of buttons on and the other off, then invokes the matching callback; either
    /// array may be left unassigned. Example: SwitchBtns(false) hides every preSwitchBtns entry,
    /// shows every postSwitchBtns entry and invokes onPostAnte.
    /// </summary>
    public void SwitchBtns(bool preAnte)
    {
        if (preAnte)
        {
            if (preSwitchBtns != null)
                foreach (var btn in preSwitchBtns)
                {
                    btn.SetActive(true);
                }

            if (postSwitchBtns != null)
                foreach (var btn in postSwitchBtns)
                {
                    btn.SetActive(false);
                }

            this.onPreAnte?.Invoke();
        }
        else
        {
            if (preSwitchBtns != null)
                foreach (var btn in preSwitchBtns)
                {
                    btn.SetActive(false);
                }
            if (postSwitchBtns != null)
                foreach (var btn in postSwitchBtns)
                {
                    btn.SetActive(true);
                }
            this.onPostAnte?.Invoke();


        }
    }

    private void OnUndoBet(object sender, BetAction e)
    {

        // Defers the check to a coroutine, so it runs on a later frame instead of inside the
        // history's undo event.
        StartCoroutine(DelayedOnUndoBet(e));

    }

    private IEnumerator DelayedOnUndoBet(BetAction e)
    {
        // Waits one frame before reading the history, so IsBetsStackEmpty is checked after the
        // undo event has returned.
        yield return null;

        // An ante undone with BetAll returns to pre-ante at once; any other undo returns there
        // only once the history holds no bets.
        if (e.BetType == BetType.ANTE && e.BetAll)
        {
            SwitchBtns(true);
        }
        else if (history.IsBetsStackEmpty())
        {
            SwitchBtns(true);
        }
    }

    #endregion

    #region IReferenceRequest functions
    public void ResolveReferences(IReferenceHolder holder)
    {
        betManager = FindFirstObjectByType<BetManager>(FindObjectsInactive.Include);
        _referenseHolder = holder;
    }
    #endregion

    #region IReferenceProvider functions
    public void RegisterReference(IReferenceHolder holder)
    {
        holder.RegisterReference(this);
    }

    public void UnregisterReference()
    {
        _referenseHolder.UnregisterReference(this);
    }
    #endregion

}
