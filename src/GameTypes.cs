/*
 * Shared game enums, a serializable side-bet payout description and a static fold-text action.
 */
using UnityEngine;
using System;

/// <summary>
/// DealerSignalFinder reacts to POST_BUY_IN with the first-card signal, to FLOP, TURN and RIVER
/// with a chance of the playful signal, and to WAITING_FOR_BETS by starting the engaged timer.
/// </summary>
public enum PlayerStateType
{
    BUY_IN,
    POST_BUY_IN,
    FLOP,
    TURN,
    RIVER,
    RESULTS,
    SIDE_BETS_RESULTS,
    WAITING_FOR_BETS

};

public enum BettingRounds
{ PreflopBet, FlopBet, TurnBet, RiverBet, Results, InRound, LoadGameLastGameOutCome };
[Serializable]
public enum SideBetsId
{
    None = -1, // no side bet: below every id, and the Enum.GetValues loops over side bets skip it
    TwoBet,
    ThreeBet,
    ThreeCardCombo,
    NineCardComboBet
}
public enum PlayerActions
{
    Bet,
    Check,
    Fold
}

public enum WinType
{ Normal, Big, Super, Mega }

public enum PayoutRarity
{ Golden, Silver, Bronze }

public enum AudioClipNames
{
    AmbientMusic,
    ThreeCardBonus,
    FourCardBonus,
    FourCardBonusWin,
    ButtonActionGeneric,
    CardBurn,
    CardDealingCommunity,
    CardDealingDealer,
    CardDealingPlayer,
    ChipPlacement,
    GreenTick,
    MainGameWin,
    MegaWin,
    SuperWin,
    UltraWin,
    TotalWinIncrementation,
    CloseButton,
    ClearLastAllRebet,
    Chips,
    LoseSound,
    SwooshSound,
    LoadingMusic1,
    LoadingMusic2,
    LoadingMusic3
}

public enum RGSRequest
{
    LaunchGame,
    LoadGame,
    PlaceBet,
    GetBalance,
    EndGame
}
/// <summary>
/// Payout shown for a side bet: its multiplier, text and background sprite.
/// </summary>
[Serializable]
public struct SideBetPayout
{
    public float Multiplier;
    public string Description;
    public Sprite background;
}

public enum HAND_RESULT { WIN, LOSE, PUSH }; //0,1,2

/// <summary>
/// Values start at 1, so the default value of 0 matches no named member.
/// </summary>
public enum regulationType
{ 
   Com=1,   
   UK=2,
   Italy=3,
    Spain=4,
    Denmark=5,
    Sweden=6
}

public static class StaticActions
{
    /// <summary>
    /// A static delegate field shared by all code; it is null until assigned.
    /// </summary>
    public static UnityEngine.Events.UnityAction ChangeTextFold;
}

public enum MenuAligmentType
{
    left,
    right,
    top,
    bottom,
}
