/*
 * Tracks each seat's ante-and-blind and play bets and works out totals and payouts. The seat
 * arrays belong to each instance, but the totals are static and shared by all instances. Buy-in
 * and side bets stay in chip units and are multiplied by StakesScreen.CurStake only in the total
 * and the payouts.
 */
using System.Linq;
using Rensario.GamesEngine.Common.Logic.Helpers;
using UnityEngine;
using TMPro;
using UnityEngine.Localization.Settings;
using static UnityEngine.EventSystems.EventTrigger;


public class BetCalculator : MonoBehaviour
{
    /// <summary>
    /// With buy-in 10, side bets 2, stake 3 and a play total of 4, this gives (10 + 2) * 3 + 4 =
    /// 40.
    /// </summary>
    private static decimal TotalBet => (BuyInTotalBet + SideBetsTotalBet) * StakesScreen.CurStake + BetTotalBet;
    private static decimal TotalBuyInWithoutStake => (BuyInTotalBet + SideBetsTotalBet);

    public decimal BuyInSum => AnteAndBlindBets.Sum();

    public static decimal AnteBet { get; set; } = 5;
    public decimal[] BetPerHand { get; private set; } = new decimal[Game_Engine.EngineStateData.SEATS_IN_GAME];
    public decimal[] AnteAndBlindBets { get; private set; } = new decimal[Game_Engine.EngineStateData.SEATS_IN_GAME];

    public static decimal BuyInTotalBet { get; set; } = 0;
    public static decimal SideBetsTotalBet { get; set; } = 0;
    public static decimal BetTotalBet { get; set; } = 0;

    public void ResetVariables()
    {
        BuyInTotalBet = 0;
        SideBetsTotalBet = 0;
        BetTotalBet = 0;
        // Puts AnteBet back to its initializer value, and the new arrays drop every seat's
        // amounts.
        AnteBet = 5;
        AnteAndBlindBets = new decimal[Game_Engine.EngineStateData.SEATS_IN_GAME];
        BetPerHand = new decimal[Game_Engine.EngineStateData.SEATS_IN_GAME];

    }

    /// <summary>
    /// Replaces the array, so its length follows BuyInPerSeat; BuyInTotalBet keeps its old value
    /// until UpdateBuyInTotal runs again.
    /// </summary>
    public void InitializeUnfinishedGame(Game_Engine.EngineStateData args)
    {
        // The engine's antes are money; the seats keep chip units at the round's stake.
        AnteAndBlindBets = args.BuyInPerSeat.Select(a => a / StakesScreen.CurStake).ToArray();
    }

    public bool HasBetInSeat(int seatIndex)
    {
        return AnteAndBlindBets[seatIndex] > 0;
    }

    public void PlaceAnteBet(int seatIndex, decimal anteBet)
    {
        AnteAndBlindBets[seatIndex] += anteBet;
        UpdateBuyInTotal();
    }
    public void RemoveAnteBet(int seatIndex, decimal anteBet)
    {
        // The amount is subtracted as given, and HasBetInSeat treats any result at or below zero
        // as no bet.
        AnteAndBlindBets[seatIndex] -= anteBet;
        UpdateBuyInTotal();
    }

    public void UpdateBuyInTotal()
    {
        // Seats holding 5 and 10 give (5 + 10) * 2 = 30.
        BuyInTotalBet = AnteAndBlindBets.Sum() * 2;                                    // Ante isn't player pay only, there is blind that is dealerpay (ante weird)
    }

    public void AddSideBet(decimal sideBet)
    {
        // Stored without the stake; TotalBet applies it.
        SideBetsTotalBet += sideBet;
    }
    public void RemoveSideBet(decimal sideBet)
    {
        SideBetsTotalBet -= sideBet;
    }

    public static decimal GetTotalBet()
    {
        return TotalBet;
    }

    public static decimal GetTotalBuyInWithoutStake()
    {
        return TotalBuyInWithoutStake;
    }

    /// <summary>
    /// A win pays the play bet ×2 plus the staked buy-in ×2, and a push returns both. With
    /// play 10, buy-in 5 and stake 3, a win gives 50 and a push gives 40.
    /// </summary>
    public decimal CalculateHandWin(int seatIndex) => BetPerHand[seatIndex] * 2 + (AnteAndBlindBets[seatIndex] * 2 * StakesScreen.CurStake);
    public decimal CalculatePushWin(int seatIndex) => BetPerHand[seatIndex] + (AnteAndBlindBets[seatIndex] * 2 * StakesScreen.CurStake);
    /// <summary>
    /// Searches the scene on every call, inactive objects included, and reads this seat's entry in
    /// the last engine state's blind multipliers.
    /// </summary>
    public static decimal GetMultiplierForBlind (int seatIndex) => GameObject.FindAnyObjectByType<GameSessionData>(FindObjectsInactive.Include).LastEngineState.BlindMultipliers[seatIndex];

}
