/*
 * Side bet that keeps the staking and undo of MultipleSeatSideBet but changes resolution and
 * clearing. Resolution glows the bet container and the given cards without lifting them or setting
 * seat win or loss state. WrapIndex maps an index through a fixed eight-entry table. Stakes are
 * all cleared whenever RefreshSideBets finds no buy-in sum, whatever the seat pairing. Containers
 * redraw their stakes on enable and after BetAll.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Assets.Scripts;

using BaseCode;

using BetAction = BaseCode.BetAction;

namespace Assets.Scripts.Side_Bets.All_side_bet_logic
{
    public class ThreeCardCombo : MultipleSeatSideBet, IShouldRefreshSideBets
    {
        /// <summary>
        /// Set once the arrows are hidden and not reset in this class, so later InitBeforeResolving
        /// calls skip the search.
        /// </summary>
        private bool areArrowsHidden;

        /// <summary>
        /// A permutation of 0–7, so each index maps to a distinct index; for example 0 gives 4 and
        /// 7 gives 0.
        /// </summary>
        private readonly Dictionary<int, int> correctSolveOrder = new Dictionary<int, int>()
    {
        { 0, 4 },
        { 1, 3 },
        { 2, 2 },
        { 3, 5 },
        { 4, 6 },
        { 5, 7 },
        { 6 ,1 },
        { 7, 0 }
    };
        
        protected override BetType betType { get { return BetType.THREE_CARD_COMBO; } }
        protected override string betName { get { return "3 CARD COMBO"; } }

        public override IEnumerator Resolve(int indexToResolve, decimal totalWin, bool isWin = true, List<CardAndGlow> cardsAndGlows = null)
        {
            if (isWin)
            {
                yield return StartCoroutine(GetBetContainer(indexToResolve).WinChips(totalWin, bettingUIUpdater.dealerChipsPos, bettingUIUpdater.playerChipsPos));
            }
            else
            {
                GetBetContainer(indexToResolve).LoseChips(bettingUIUpdater.dealerChipsPos);
                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// No seat win or loss state is set and no cards are lifted; cardsAndGlows is used
        /// directly.
        /// </summary>
        public override IEnumerator PreResolve(int seatToResolve, decimal totalWin, bool isWin = true, List<CardAndGlow> cardsAndGlows = null)
        {
            GetBetContainer(seatToResolve).Glow(isWin);
            EnableGlows(cardsAndGlows);
            yield break;
        }

        public override void InitBeforeResolving()
        {
            FindFirstObjectByType<CommunityCardsGlow>().HideAllGlows();
            if (!areArrowsHidden)
            {
                // Searches only active containers, because this find call leaves out inactive
                // objects by default.
                foreach (ThreeCardComboBetContainer container in FindObjectsByType<ThreeCardComboBetContainer>(FindObjectsSortMode.None))
                {
                    container.HideArrows();
                }
                areArrowsHidden = true;
            }
        }

        public override IEnumerator PostResolve(int seatToResolve, decimal totalWin, bool isWin = true, List<CardAndGlow> cardsAndGlows = null)
        {
            GetBetContainer(seatToResolve).TurnOffGlow();
            DisableGlows(cardsAndGlows);
            yield break;
        }

        public override void BetAll()
        {
            base.BetAll();

            // Redraws every container with its total, including indexes that BetAll skipped or
            // that were refused.
            for (int i = 0; i < betContainers.Length; i++)
            {
                betContainers[i].BetPlaced(SideBets[i]);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Stakes persist while the bet is disabled, so the containers show the current stakes
            // when it reappears.
            for (int i = 0; i < betContainers.Length; i++)
            {
                betContainers[i].BetPlaced(SideBets[i]);
            }
        }

        public override int WrapIndex(int index)
        {
            // Only keys 0–7 exist; any other index throws KeyNotFoundException.
            return correctSolveOrder[index];
        }

        /// <summary>
        /// Ignores seat pairing and round state. When BuyInSum is zero, every stake is removed and
        /// this type's history is cleared for each index; otherwise nothing changes. Unbought seats
        /// also lead here through OnSeatUnbought.
        /// </summary>
        public override void RefreshSideBets()
        {
            if (!(betCalculator.BuyInSum != 0))
            {
                for(int i = 0;i < SideBets.Length; i++)
                {
                    RemoveBetFromTotal(i);
                    sideBetHistory.ClearBetsByIndexAndType(betType, i);
                }
            }
        }

        public override string GetTextByIndex(int index)
        {
            // Containers carry no seat label text.
            return "";
        }

        protected override bool ShouldUndoBet(BetAction betAction)
        {
            return betAction.BetType == betType;
        }

        protected override BetAction GetBetAction(decimal amount, int index)
        {
            return new BetAction(this.betType, amount, index);
        }
    }
}
