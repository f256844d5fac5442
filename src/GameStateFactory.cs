/*
 * Keeps one state component per PlayerStateType, each found in the scene with
 * FindFirstObjectByType. Awake fills all eight entries with TryAdd. Each accessor searches again
 * only when its key is absent and stores the result with Add, so calls made before Awake still get
 * an entry. A search that finds nothing stores null, and that key then counts as present, so the
 * type is never searched for again. Only GetStateByType and the WAITING_FOR_BETS slot of
 * GetMainGameStates read the dictionary without this fallback.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameStateFactory : MonoBehaviour, IReferenceProvider
{
    /// <summary>
    /// Entries are added but never removed or replaced, so the first lookup result for a type stays
    /// for the component's lifetime.
    /// </summary>
    private readonly Dictionary<PlayerStateType, BaseGameState> statesDictionary = new();

    public void Awake()
    {
        // TryAdd keeps any entry an accessor already added before Awake ran, instead of throwing
        // on the duplicate key.
        statesDictionary.TryAdd(PlayerStateType.BUY_IN, FindFirstObjectByType<BuyInState>());
        statesDictionary.TryAdd(PlayerStateType.POST_BUY_IN, FindFirstObjectByType<PostBuyInState>());
        statesDictionary.TryAdd(PlayerStateType.FLOP, FindFirstObjectByType<FlopState>());
        statesDictionary.TryAdd(PlayerStateType.TURN, FindFirstObjectByType<TurnState>());
        statesDictionary.TryAdd(PlayerStateType.RIVER, FindFirstObjectByType<RiverState>());
        statesDictionary.TryAdd(PlayerStateType.RESULTS, FindFirstObjectByType<ResultsState>());
        statesDictionary.TryAdd(PlayerStateType.SIDE_BETS_RESULTS, FindFirstObjectByType<SideBetsResultsState>());
        statesDictionary.TryAdd(PlayerStateType.WAITING_FOR_BETS, FindFirstObjectByType<WaitingForBets>());
    }

    /// <summary>
    /// The refill checks below cover five of the six returned states, which avoids a missing-key
    /// error if Awake has not run.
    /// </summary>
    public List<BaseGameState> GetMainGameStates()
    {
        if (!statesDictionary.ContainsKey(PlayerStateType.BUY_IN))
        {
            statesDictionary.Add(PlayerStateType.BUY_IN, FindFirstObjectByType<BuyInState>());
        }

        if (!statesDictionary.ContainsKey(PlayerStateType.POST_BUY_IN))
        {
            statesDictionary.Add(PlayerStateType.POST_BUY_IN, FindFirstObjectByType<PostBuyInState>());
        }

        if (!statesDictionary.ContainsKey(PlayerStateType.FLOP))
        {
            statesDictionary.Add(PlayerStateType.FLOP, FindFirstObjectByType<FlopState>());
        }

        if (!statesDictionary.ContainsKey(PlayerStateType.TURN))
        {
            statesDictionary.Add(PlayerStateType.TURN, FindFirstObjectByType<TurnState>());
        }

        if (!statesDictionary.ContainsKey(PlayerStateType.RIVER))
        {
            statesDictionary.Add(PlayerStateType.RIVER, FindFirstObjectByType<RiverState>());
        }

        // WAITING_FOR_BETS is read without the refill check above, so it must already be present
        // from Awake or this indexer throws KeyNotFoundException. The list order is buy-in, post
        // buy-in, flop, turn, river, waiting for bets.
        return new List<BaseGameState>
        {
            statesDictionary[PlayerStateType.BUY_IN],
            statesDictionary[PlayerStateType.POST_BUY_IN],
            statesDictionary[PlayerStateType.FLOP],
            statesDictionary[PlayerStateType.TURN],
            statesDictionary[PlayerStateType.RIVER],
            statesDictionary[PlayerStateType.WAITING_FOR_BETS],
        };
    }

    /// <summary>
    /// This returns a single-element list, holding only the side bets results state.
    /// </summary>
    public List<BaseGameState> GetSideBetsStates()
    {
        if (!statesDictionary.ContainsKey(PlayerStateType.SIDE_BETS_RESULTS))
        {
            statesDictionary.Add(PlayerStateType.SIDE_BETS_RESULTS, FindFirstObjectByType<SideBetsResultsState>());
        }

        return new List<BaseGameState>
        {
            statesDictionary[PlayerStateType.SIDE_BETS_RESULTS],
        };
    }

    /// <summary>
    /// Each single-state accessor below follows the same check, search on miss, then read pattern
    /// for its own key.
    /// </summary>
    public BaseGameState PostBuyIn()
    {
        if (!statesDictionary.ContainsKey(PlayerStateType.POST_BUY_IN))
        {
            statesDictionary.Add(PlayerStateType.POST_BUY_IN, FindFirstObjectByType<PostBuyInState>());
        }

        return statesDictionary[PlayerStateType.POST_BUY_IN];
    }

    public BaseGameState BuyIn()
    {
        if (!statesDictionary.ContainsKey(PlayerStateType.BUY_IN))
        {
            statesDictionary.Add(PlayerStateType.BUY_IN, FindFirstObjectByType<BuyInState>());
        }

        return statesDictionary[PlayerStateType.BUY_IN];
    }

    public BaseGameState Flop()
    {
        if (!statesDictionary.ContainsKey(PlayerStateType.FLOP))
        {
            statesDictionary.Add(PlayerStateType.FLOP, FindFirstObjectByType<FlopState>());
        }

        return statesDictionary[PlayerStateType.FLOP];
    }

    public BaseGameState Turn()
    {
        if (!statesDictionary.ContainsKey(PlayerStateType.TURN))
        {
            statesDictionary.Add(PlayerStateType.TURN, FindFirstObjectByType<TurnState>());
        }

        return statesDictionary[PlayerStateType.TURN];
    }

    public BaseGameState River()
    {
        if (!statesDictionary.ContainsKey(PlayerStateType.RIVER))
        {
            statesDictionary.Add(PlayerStateType.RIVER, FindFirstObjectByType<RiverState>());
        }

        return statesDictionary[PlayerStateType.RIVER];
    }

    public BaseGameState Results()
    {
        if (!statesDictionary.ContainsKey(PlayerStateType.RESULTS))
        {
            statesDictionary.Add(PlayerStateType.RESULTS, FindFirstObjectByType<ResultsState>());
        }

        return statesDictionary[PlayerStateType.RESULTS];
    }

    public BaseGameState SideBetsResults()
    {
        if (!statesDictionary.ContainsKey(PlayerStateType.SIDE_BETS_RESULTS))
        {
            statesDictionary.Add(PlayerStateType.SIDE_BETS_RESULTS, FindFirstObjectByType<SideBetsResultsState>());
        }

        return statesDictionary[PlayerStateType.SIDE_BETS_RESULTS];
    }

    /// <summary>
    /// Calling this before GetMainGameStates ensures the WAITING_FOR_BETS key exists for that
    /// method's unchecked read.
    /// </summary>
    public BaseGameState WaitingForBets()
    {
        if (!statesDictionary.ContainsKey(PlayerStateType.WAITING_FOR_BETS))
        {
            statesDictionary.Add(PlayerStateType.WAITING_FOR_BETS, FindFirstObjectByType<WaitingForBets>());
        }

        return statesDictionary[PlayerStateType.WAITING_FOR_BETS];
    }

    /// <summary>
    /// There is no fallback search here, so a type not yet added by Awake or an accessor throws
    /// KeyNotFoundException.
    /// </summary>
    public BaseGameState GetStateByType(PlayerStateType type)
    {
        return statesDictionary[type];
    }

    /// <summary>
    /// The factory registers itself but keeps no reference to the holder, so UnregisterReference
    /// has nothing to undo.
    /// </summary>
    public void RegisterReference(IReferenceHolder holder)
    {
        holder.RegisterReference(this);
    }

    public void UnregisterReference()
    {
    }
}
