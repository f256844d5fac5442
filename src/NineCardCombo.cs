/*
 * A multi-seat side bet of the nine-card-combo type. On a win it animates chips from the dealer to
 * the player; on a loss it sends them to the dealer and waits one second. Before resolving it
 * turns off its background glow and turns on the card glows, and afterwards it turns the glows
 * off. A refresh with no buy-in removes the stake at index 0 and clears its history.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Side_Bets.All_side_bet_logic;
using BaseCode;
using UnityEngine;
using UnityEngine.UI;



    public  class NineCardCombo : MultipleSeatSideBet, IShouldRefreshSideBets
    {
        [SerializeField] private Image backgroundGlow;

        /// <summary>
        /// The same type is used to build history entries and to choose which undo actions apply
        /// here.
        /// </summary>
        protected override BetType betType => BetType.NINE_CARD_COMBO;
        
        protected override string betName => "9 CARD COMBO";
        
        public override IEnumerator Resolve(int indexToResolve, decimal totalWin, bool isWin = true,
            List<CardAndGlow> cardsAndGlows = null)
        {
            if (isWin)
            {
                yield return StartCoroutine(GetBetContainer(indexToResolve).WinChips(totalWin,
                    bettingUIUpdater.dealerChipsPos, bettingUIUpdater.playerChipsPos));
            }
            else
            {
                GetBetContainer(indexToResolve).LoseChips(bettingUIUpdater.dealerChipsPos);
                // LoseChips is not yielded on, so the fixed one-second wait gives its animation
                // time before the coroutine ends.
                yield return new WaitForSeconds(1);
            }
        }

        public override IEnumerator PreResolve(int seatToResolve, decimal totalWin, bool isWin = true,
            List<CardAndGlow> cardsAndGlows = null)
        {
            backgroundGlow.enabled = false;
            
            EnableGlows(cardsAndGlows);
                
            yield break;
        }

        public override IEnumerator PostResolve(int seatToResolve, decimal totalWin, bool isWin = true,
            List<CardAndGlow> cardsAndGlows = null)
        {
            DisableGlows(cardsAndGlows);
            
            yield break;
        }

        public override void RefreshSideBets()
        {
            if (betCalculator.BuyInSum == 0)
            {
                // Passing null removes the whole stake at index 0, and clearing the history
                // entries for that index stops a later undo from returning the removed amount.
                RemoveBetFromTotal(0, null);
                sideBetHistory.ClearBetsByIndexAndType(betType, 0);
            }
        }

        public override string GetTextByIndex(int index)
        {
            // This bet shows no text for any index.
            return "";
        }

        /// <summary>
        /// Undo actions of any other bet type are ignored.
        /// </summary>
        protected override bool ShouldUndoBet(BetAction betAction)
        {
            return betAction.BetType == betType;
        }
        
        protected override BetAction GetBetAction(decimal amount, int index)
        {
            return new BetAction(betType, amount, index, false);
        }
    }
