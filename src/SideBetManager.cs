/*
 * Holds the side-bet assets and carries their chip amounts between rounds. On disable it copies
 * every side bet's chip array into the shared last-round data, and PlaceBetsFromHistory replays
 * those amounts, optionally doubled. When an unfinished game is restored, the saved money amounts
 * are turned back into chip units at the current stake and added to the table's total bet. The
 * state factory, state machine and menu come from the reference holder in ResolveReferences, which
 * has to run before OnEnable and Start use them.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Data_Containers.Game_Engine_Data;
using Game_Engine;
using UnityEngine;

public class SideBetManager : MonoBehaviour, IReferenceProvider, IReferenceRequest
{
    [SerializeField]
    private SideBetSO[] sideBets;
    /// <summary>
    /// Built once in Start: each game state maps to the side bets that resolve in it.
    /// </summary>
    private Dictionary<BaseGameState, List<SideBetSO>> stateToResolveSideBet;

    GameStateFactory stateFactory;
    GameStateMachine stateMachine;
    IReferenceHolder referenceHolder;

    SideBetsMenu sideBetsMenu;

    #region Get Last Round Bet Data 

    /// <summary>
    /// stateMachine must already be set by ResolveReferences when the component is enabled, or the
    /// subscription throws.
    /// </summary>
    void OnEnable()
    {
        stateMachine.OnStateChange += OnStateChangedHandler;
        LastGameOutcomeManager.Instance.OnInitializeUnfinishedGame += OnInitializeUnfishedGame;
        LastGameOutcomeManager.Instance.OnDisplayUnfinishedGame += OnDisplayUnfinishedGame;
    }

    void OnDisable()
    {
        stateMachine.OnStateChange -= OnStateChangedHandler;
        LastGameOutcomeManager.UnsubscribeFromEvents(() => LastGameOutcomeManager.Instance.OnInitializeUnfinishedGame -= OnInitializeUnfishedGame);
        LastGameOutcomeManager.UnsubscribeFromEvents(() => LastGameOutcomeManager.Instance.OnDisplayUnfinishedGame -= OnDisplayUnfinishedGame);
        // Disabling the manager is what stores this round's side bets for a later rebet.
        SaveBetsToHistory();
    }

    void OnInitializeUnfishedGame(object sender, EngineStateData e)
    {
        foreach(SideBetData sidebet in e.SideBets)
        {
            // A saved id with no SideBetSO gives null, and the check below skips it.
            SideBetSO tempSideBet = sideBets.FirstOrDefault(a => a.id == sidebet.BetId);
            if (tempSideBet != null && sidebet.Bets != null)
            {
                for (int i = 0; i < sidebet.Bets.Length; i++)
                {
                    // The saved array is copied slot by slot, from money back to chip units at the
                    // round's stake; a saved array longer than the logic's SideBets array throws.
                    tempSideBet.SideBetLogic.SideBets[i] = sidebet.Bets[i] / StakesScreen.CurStake;
                }
                // Counted in the table's total bet again, as when they were placed.
                FindFirstObjectByType<BetManager>().AddSideBetToTotal(sidebet.Bets.Sum() / StakesScreen.CurStake);
            }
        }
    }

    void OnDisplayUnfinishedGame(object sender, EngineStateData e)
    {
        
    }

    void SaveBetsToHistory()
    {
        // Created on the first save, so SideBetBets can always be assigned.
        if (BetManager.LastRoundBetData == null)
        {
            BetManager.LastRoundBetData = new();
        }

        BetManager.LastRoundBetData.SideBetBets = GenerateBetsDictionary();
    }

    /// <summary>
    /// Maps each id to a copy of its chip array, in chip units rather than money. If two assets
    /// share an id, the later one in the serialized array overwrites the earlier.
    /// </summary>
    Dictionary<SideBetsId, decimal[]> GenerateBetsDictionary()
    {
        Dictionary<SideBetsId, decimal[]> bets = new();

        foreach (var sideBet in sideBets)
        {
            if (bets.ContainsKey(sideBet.id))
            {
                bets[sideBet.id] = sideBet.GetBets();
            }
            else
            {
                bets.Add(sideBet.id, sideBet.GetBets());
            }
        }
        return bets;
    }

    /// <summary>
    /// Does nothing without saved history. Otherwise every side bet whose saved array has a
    /// non-zero slot is placed slot by slot, and each amount is doubled when is2X is set. Example:
    /// saved [0, 5, 2] with is2X places 10 on slot 1 and 4 on slot 2, and skips slot 0.
    /// </summary>
    public void PlaceBetsFromHistory(bool is2X)
    {
        if (BetManager.LastRoundBetData?.SideBetBets is null) 
        { 
            return; 
        }

        foreach (SideBetSO sideBet in sideBets)
        {
            if (TryGetBetsForSideBet(sideBet.id, out decimal[] bets))
            {
                // An all-zero array, or an empty one, since All is true on empty, places nothing.
                if (!bets.All(a => a == 0))
                {
                    PlaceExistingSideBets(sideBet, bets, is2X);
                }
            }
        }
    }

    bool TryGetBetsForSideBet(SideBetsId sideBetId, out decimal[] bets)
    {
        // An id missing from the history returns false, with bets set to null.
        bets = BetManager.LastRoundBetData.SideBetBets.TryGetValue(sideBetId, out decimal[] existingBets) ? existingBets : null;
        return bets != null;
    }

    void PlaceExistingSideBets(SideBetSO sideBet, decimal[] bets, bool is2X)
    {
        for (int i = 0; i < bets.Length; i++)
        {
            if (bets[i] != 0)
            {
                try
                {
                    sideBet.SideBetLogic.ButtonBet(index: i, totalBet: is2X ? bets[i] * 2 : bets[i]);
                }
                catch (System.Exception ex)
                {
                    Debug.LogError("Error placing bet: " + ex.Message);
                }
            }
        }
    }

    #endregion

    void Start()
    {
        AddSideBetsToStates();
    }

    public SideBetSO GetSideBetSO(SideBetsId id)
    {
        return sideBets.FirstOrDefault(a => a.id == id);
    }

    /// <summary>
    /// Stops at the first side bet that rejects the new stake. Each check passes 0 as the bet
    /// amount.
    /// </summary>
    public bool ValidateAllSideBetsAfterStakeChange(decimal newStake)
    {
        foreach (var sideBet in sideBets)
        {
            if (!sideBet.ValidateAllSideBetsAfterStakeChange(0, newStake))
            {
                return false; // Return false if any side bet validation fails
            }
        }

        return true; // All side bets passed validation
    }

    /// <summary>
    /// Each side bet is added once, to the list for the state that the factory returns for its
    /// stateToResolveOn. Side bets sharing a state share one list. Needs stateFactory from
    /// ResolveReferences.
    /// </summary>
    void AddSideBetsToStates()
    {
        stateToResolveSideBet = new Dictionary<BaseGameState, List<SideBetSO>>();

        foreach (var sideBet in sideBets)
        {
            BaseGameState state = stateFactory.GetStateByType(sideBet.stateToResolveOn);

            if (stateToResolveSideBet.ContainsKey(state))
            {
                stateToResolveSideBet[state].Add(sideBet);
            }
            else
            {
                // The first side bet for a state starts its list.
                stateToResolveSideBet.Add(state, new () { sideBet });
            }
        }
    }

    public void BetAll()
    {
        // Bets everything on whichever side bet the menu currently shows.
        SideBetSO sideBet = GetSideBetSO(sideBetsMenu.CurrentSideBetsId);
        sideBet.BetAll();
    }

    /// <summary>
    /// Walks every integer from 0 up to the largest SideBetsId value, casts it to an id and calls
    /// BetAll on that asset. Every integer in that range therefore needs a matching asset.
    /// </summary>
    public void BetAllSideBets()
    {
        int[] allSideBets = (int[])System.Enum.GetValues(typeof(SideBetsId));
        int maxSideBetsId = allSideBets.Max();

        for (int i = 0; i <= maxSideBetsId; i++)
        {
            SideBetSO sideBet = GetSideBetSO((SideBetsId)i);
            sideBet.BetAll();
        }
    }

    public bool IsCurrentBet(SideBetsId id)
    {
        return sideBetsMenu.CurrentSideBetsId == id;
    }

    void OnStateChangedHandler(object sender, BaseGameState state)
    {
    }

    /// <summary>
    /// One entry per asset, in money (chip units times the current stake). This is the form
    /// OnInitializeUnfishedGame reads back and divides again.
    /// </summary>
    public List<SideBetData> GetAllSideBetData()
    {
        List<SideBetData> betData = new List<SideBetData>();

        foreach (var sideBet in sideBets)
        {
            betData.Add(sideBet.GetBetData());
        }

        return betData;
    }

    public void RegisterReference(IReferenceHolder holder)
    {
        holder.RegisterReference<SideBetManager>(this);
        // The holder is kept so UnregisterReference can remove this same instance later.
        referenceHolder = holder;
    }

    public void UnregisterReference()
    {
        referenceHolder.UnregisterReference<SideBetManager>(this);
    }
    
    public void HideAllSideBets()
    {
        foreach (var sideBet in sideBets) sideBet.HideUI();
    }

    public void ResolveReferences(IReferenceHolder holder)
    {
        stateFactory = holder.RequestReference<GameStateFactory>();
        stateMachine = holder.RequestReference<GameStateMachine>();
        sideBetsMenu = holder.RequestReference<SideBetsMenu>();
    }

    /// <summary>
    /// Editor menu entry that builds each side bet's UI under the tagged holder; the entry below
    /// removes it with DestroyImmediate.
    /// </summary>
    [ContextMenu("Instantiate Side Bets UI")]
    public void InstantiateAndShowSideBetsUI()
    {
        foreach (var sideBet in sideBets)
        {
            sideBet.InstantiateUI();
        }
    }

    [ContextMenu("Destroy Side Bets UI")]
    public void DestroySideBetsUI()
    {
        foreach (var sideBet in sideBets)
        {
            sideBet.DestroyUIInEditor();
        }
    }
}
