/*
 * Side bet that keeps one stake per index in SideBets; when ShouldPairToSeats is set, each index
 * stands for a seat of the shared AllSeatsContext. Bet places a stake: it checks the new total
 * through the error handler, puts the other seats into waiting, gives this seat the action and
 * updates that index's bet container. BetAll repeats this for every active index and records one
 * BetAllAction for undo. OnUndoBet reverses single or bet-all actions and hands the action back to
 * the newest remaining bet. Resolution runs PreResolve, Resolve and PostResolve per seat: these
 * mark the seat as won or lost, lift and glow the given cards, animate chips, then lower the cards
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using UnityEngine.UI;

using Assets.Scripts;

using BaseCode;

using BetAction = BaseCode.BetAction;

namespace Assets.Scripts.Side_Bets.All_side_bet_logic
{
    public abstract class MultipleSeatSideBet : BaseSideBet, IShouldRefreshSideBets, IReferenceRequest
    {
        /// <summary>
        /// Filled on the first paired PreResolve through ResolveReferences; each listener is then
        /// told which seat is being resolved.
        /// </summary>
        private SeatChangeListener[] seatChangeListeners;
        private SeatsArrow seatsArrow;

        private SideBetsMenu sideBetsMenu;
        protected AllSeatsContext seatContext;

        /// <summary>
        /// Awake sizes SideBets to this count. Bet and BetAll index SideBets by container index, so
        /// it needs at least as many slots as there are bet containers.
        /// </summary>
        public int SideBetsCount;
        /// <summary>
        /// When true, each stake index is a seat index. Containers show only for active seats, and
        /// betting or undoing changes that seat's wait or action state.
        /// </summary>
        public bool ShouldPairToSeats = false;

        protected abstract BetType betType { get; }
        protected abstract string betName { get; }

        /// <summary>
        /// Distance in world units that cards and glows rise during PreResolve and fall again in
        /// PostResolve; each move takes CARD_LIFT_DURATION seconds.
        /// </summary>
        private const float CARD_LIFT_DISTANCE = 0.2f;
        private const float CARD_LIFT_DURATION = 0.1f;

        protected override void Awake()
        {
            SideBets = new decimal[SideBetsCount];
            base.Awake();
            // Includes inactive objects so the seat context is found even when its object is
            // disabled at this point; OnEnable subscribes to it without a further lookup.
            seatContext = FindFirstObjectByType<AllSeatsContext>(FindObjectsInactive.Include);
            sideBetsMenu = FindFirstObjectByType<SideBetsMenu>();
            // Paired containers start hidden; RefreshSideBets and BetAll show them again for
            // active seats.
            if (ShouldPairToSeats)
            {
                for (int i = 0; i < betContainers.Length; i++)
                {
                    betContainers[i].gameObject.SetActive(false);
                }
            }

            seatsArrow = FindFirstObjectByType<SeatsArrow>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // When a seat is unbought, RefreshSideBets runs and drops that seat's stake once the
            // round is complete. Paired with the unsubscribe in OnDisable.
            seatContext.onSeatUnbought += OnSeatUnbought;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            seatContext.onSeatUnbought -= OnSeatUnbought;
        }

        /// <summary>
        /// Virtual so a derived bet can react differently to an unbought seat; the default reuses
        /// RefreshSideBets, which only acts when paired and after a complete round.
        /// </summary>
        protected virtual void OnSeatUnbought(SeatContext seat, int seatIndex)
        {
            RefreshSideBets();
        }

        public override void Bet(decimal amount, int index)
        {
            // Once the bet manager has counted any build, new stakes are refused without a
            // notification.
            if (betManager.timesBuilt != 0)
            {
                return;
            }

            // The limit check is given the current stake as its multiplier, so the amounts are
            // scaled before comparison.
            if (!ValidateBetAmount(amount, StakesScreen.CurStake))
            {
                return;
            }

            // Only one seat holds the action. Every active seat is set to waiting first, then the
            // seat that received this stake takes the action. The loop runs over container
            // indexes, so seats beyond that count are left as they are.
            if (ShouldPairToSeats)
            {
                for (int i = 0; i < betContainers.Length; i++)
                {
                    if (seatContext.seats[i].isSeatActive)
                    {
                        seatContext.SeatWait(i);
                    }
                }
                seatContext.SeatTakeAction(index);
            }
            // Stakes accumulate: two bets of 5 on index 1 give SideBets[1] = 10, and the container
            // shows that running total, not the last amount.
            SideBets[index] += amount;
            betContainers[index].BetPlaced(SideBets[index]);
        }

        public override bool ValidateBetAmount(decimal newBetTotal, decimal multiplier = 1m)
        {
            // Counts every existing stake of this bet plus the new amount. Example: stakes 10 and
            // 5, new 5 and multiplier 2 give (10 + 5 + 5) * 2 = 40 to validate.
            decimal betTotal = (SideBets.Sum() + newBetTotal) * multiplier;
            return Singleton<ErrorHandler>.Instance.ValidateSideBetOrShowNotification(betTotal, this.betType,
                betName);
        }

        public override void AddBetToHistory(decimal amount, int index)
        {
            sideBetHistory.PlaceBet(GetBetAction(amount, index));
        }

        protected abstract bool ShouldUndoBet(BetAction betAction);

        protected abstract BetAction GetBetAction(decimal amount, int index);

        /// <summary>
        /// Stakes betManager.CurrentBet on every active index in order. Each Bet call validates
        /// against stakes added earlier in this loop, so later indexes can be refused while earlier
        /// ones keep theirs. When paired, the last accepted seat ends with the action.
        /// </summary>
        public override void BetAll()
        {
            List<int> indexes = new List<int>();
            for (int i = 0; i < betContainers.Length; i++)
            {
                // Container visibility is only synced when the side bet menu currently shows this
                // bet type.
                if (sideBetHistory.GetBetTypeFromSideBetsIds(sideBetsMenu.CurrentSideBetsId) == this.betType)
                {
                    betContainers[i].gameObject.SetActive(IsBetActive(i));
                }

                if (IsBetActive(i))
                {
                    var betAmount = betManager.CurrentBet;
                    // The chip animation starts from the stake as it was before this bet is added.
                    betContainers[i].MoveAndCreateBetChips(betAmount, SideBets[i], bettingUIUpdater.playerChipsPos);
                    decimal placed = SideBets[i];
                    Bet(betAmount, i);
                    // Bet refuses an amount over the limit or after the buy-in; a refused one is neither totalled nor undone.
                    if (SideBets[i] == placed) continue;
                    indexes.Add(i);
                    betManager.AddSideBetToTotal(betAmount);
                }
            }

            // Index -1 because the action covers several seats. Only its type and amount are
            // reused. With no bet placed nothing is recorded, so undo has no empty step to take.
            if (indexes.Count == 0) return;
            var baseBetAction = GetBetAction(betManager.CurrentBet, -1);
            var betAllAction = new BetAllAction(baseBetAction.BetType, baseBetAction.BetAmount, indexes);
            sideBetHistory.PlaceBet(betAllAction);
        }

        /// <summary>
        /// Hides the container of every index whose seat is no longer active, drops its stake and
        /// clears this type's history at that index; containers of active seats are shown. Does
        /// nothing when unpaired or while a round is still in progress.
        /// </summary>
        public virtual void RefreshSideBets()
        {
            if (!ShouldPairToSeats) return;
            if (!Singleton<LastGameOutcomeManager>.Instance.GameRoundComplete()) return;
            for (int i = 0; i < betContainers.Length; i++)
            {
                betContainers[i].gameObject.SetActive(seatContext.IsSeatActive(i));
                if (!seatContext.IsSeatActive(i))
                {
                    RemoveBetFromTotal(i);
                    sideBetHistory.ClearBetsByIndexAndType(betType, i);
                }
            }
        }

        public virtual bool IsBetActive(int index)
        {
            // Unpaired bets treat every index as active.
            if (!ShouldPairToSeats) return true;
            return seatContext.IsSeatActive(index);
        }

        public void DisableAllSeats()
        {
            // Loops over all seats in the context, and that count can differ from the number of
            // bet containers.
            for (int i = 0; i < seatContext.seats.Count; i++)
            {
                seatContext.seats[i].DisableSeat();
            }
        }

        public void EnableSeat(int index)
        {
            seatContext.seats[index].EnableSeat();
        }

        public override IEnumerator PreResolve(int seatToResolve, decimal totalWin, bool isWin = true, List<CardAndGlow> cardsAndGlows = null)
        {
            if (ShouldPairToSeats)
            {
                // References are resolved lazily on first paired use, without waiting for a holder
                // to call ResolveReferences.
                if (seatChangeListeners == null)
                {
                    ResolveReferences(FindFirstObjectByType<RootReferenceHolder>());
                }

                foreach (SeatChangeListener seatChangeListener in seatChangeListeners)
                {
                    seatChangeListener.TriggerSeatChange(seatToResolve);
                }
            }

            // The seat is found by a fresh scene search instead of through seatContext, so an
            // active AllSeatsContext must be in the scene.
            if (isWin)
            {
                FindFirstObjectByType<AllSeatsContext>().seats[seatToResolve].Win();
            }
            else
            {
                FindFirstObjectByType<AllSeatsContext>().seats[seatToResolve].Lose();
            }

            // Without cards, no glow or lift happens and the coroutine ends right after the seat's
            // win or loss call.
            if (cardsAndGlows != null)
            {
                EnableGlows(cardsAndGlows);
                // MoveCardsUp returns after one frame, so this wait does not cover the full 0.1 s
                // lift.
                yield return StartCoroutine(MoveCardsUp(CardAndGlow.GetGlowsFromList(cardsAndGlows), CardAndGlow.GetCardsFromList(cardsAndGlows)));
            }
        }

        public override IEnumerator Resolve(int indexToResolve, decimal totalWin, bool isWin = true, List<CardAndGlow> cardsAndGlows = null)
        {
            if (isWin)
            {
                // A win waits for the chip animation to finish. A loss starts the loss animation
                // and then waits a fixed second instead.
                yield return StartCoroutine(GetBetContainer(indexToResolve).WinChips(totalWin, bettingUIUpdater.dealerChipsPos, bettingUIUpdater.playerChipsPos));
            }
            else
            {
                GetBetContainer(indexToResolve).LoseChips(bettingUIUpdater.dealerChipsPos);
                yield return new WaitForSeconds(1f);
            }
        }

        public override IEnumerator PostResolve(int seatToResolve, decimal totalWin, bool isWin = true, List<CardAndGlow> cardsAndGlows = null)
        {
            // Lowers the same cards by the lift distance from where they are now, so the layout is
            // restored only if PreResolve lifted them first.
            ResetCardsAndGlowsPositions(CardAndGlow.GetGlowsFromList(cardsAndGlows), CardAndGlow.GetCardsFromList(cardsAndGlows));
            DisableGlows(cardsAndGlows);
            FindFirstObjectByType<AllSeatsContext>().seats[seatToResolve].DefaultSprites();
            yield break;
        }

        public override string GetTextByIndex(int index)
        {
            // Labels are 1-based: index 0 gives "Seat 1".
            return $"Seat {index + 1}";
        }

        protected void EnableGlows(List<CardAndGlow> cardsAndGlows)
        {
            foreach (CardAndGlow cardAndGlow in cardsAndGlows)
            {
                cardAndGlow.Glow.enabled = true;
            }
        }

        protected void DisableGlows(List<CardAndGlow> cardsAndGlows)
        {
            foreach (CardAndGlow cardAndGlow in cardsAndGlows)
            {
                cardAndGlow.Glow.enabled = false;
            }
        }

        /// <summary>
        /// Glows and cards are matched by list position, so the card list must be at least as long
        /// as the glow list. The tweens are started but not awaited.
        /// </summary>
        private void ResetCardsAndGlowsPositions(List<Image> glowingImages, List<RectTransform> cardsToMoveUp)
        {
            var distance = Vector3.up * -CARD_LIFT_DISTANCE;
            for (int i = 0; i < glowingImages.Count; i++)
            {
                StartCoroutine(glowingImages[i].transform.MoveFromTo(
                    glowingImages[i].transform.position, glowingImages[i].transform.position + distance,
                    CARD_LIFT_DURATION, false));
                StartCoroutine(cardsToMoveUp[i].transform.MoveFromTo(
                    cardsToMoveUp[i].transform.position, cardsToMoveUp[i].transform.position + distance,
                    CARD_LIFT_DURATION, false));
            }
        }

        /// <summary>
        /// Starts a lift tween for each glow and card pair, then yields a single frame without
        /// waiting for the tweens to end.
        /// </summary>
        private IEnumerator MoveCardsUp(List<Image> glowingImages, List<RectTransform> cardsToMoveUp)
        {
            var distance = Vector3.up * CARD_LIFT_DISTANCE;
            for (int i = 0; i < glowingImages.Count; i++)
            {
                StartCoroutine(glowingImages[i].transform.MoveFromTo(
                    glowingImages[i].transform.position, glowingImages[i].transform.position + distance,
                    CARD_LIFT_DURATION, false));
                StartCoroutine(cardsToMoveUp[i].transform.MoveFromTo(
                    cardsToMoveUp[i].transform.position, cardsToMoveUp[i].transform.position + distance,
                    CARD_LIFT_DURATION, false));
                
            }

            yield return null;
        }

        /// <summary>
        /// The holder argument is not used. The listeners come from a scene-wide search that
        /// includes inactive objects, in no set order.
        /// </summary>
        public void ResolveReferences(IReferenceHolder holder)
        {

            seatChangeListeners = FindObjectsByType<SeatChangeListener>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        }

        /// <summary>
        /// Only actions of this bet's type are undone. For a bet-all action, each recorded index
        /// that is still active loses the recorded amount. A single action is undone at its own
        /// index without an activity check.
        /// </summary>
        public override void OnUndoBet(object sender, BetAction betAction)
        {
            if (ShouldUndoBet(betAction))
            {
                if (betAction is BetAllAction betAllAction)
                {
                    foreach (var index in betAllAction.BetIndexes)
                    {
                        if (IsBetActive(index))
                        {
                            if (ShouldPairToSeats)
                            {
                                seatContext.SeatWait(index);
                            }
                            RemoveBetAndRefresh(index, betAction.BetAmount);
                        }
                    }
                }
                else
                {
                    if (ShouldPairToSeats)
                    {
                        seatContext.SeatWait(betAction.BetIndex);
                    }
                    RemoveBetAndRefresh(betAction.BetIndex, betAction.BetAmount);
                }

                // After removal, the action returns to the seat of the newest remaining bet of
                // this type: its own index for a single bet, or the last still-active index of a
                // bet-all. With no remaining bet, no seat takes the action and the undone seats
                // stay waiting.
                if (ShouldPairToSeats)
                {
                    var mostRecentBet = sideBetHistory.GetMostRecentBet(betAction.BetType);
                    if (mostRecentBet is not BetAllAction && mostRecentBet != null)
                    {
                        seatContext.SeatTakeAction(mostRecentBet.BetIndex);
                    }
                    else if (mostRecentBet is BetAllAction recentBetAllAction)
                    {
                        seatContext.SeatTakeAction(
                            recentBetAllAction.BetIndexes.Last(a => { return IsBetActive(a); }));
                    }
                }
            }
        }

        /// <summary>
        /// Virtual hook so derived bets can change how a stake is removed. The refresh afterwards
        /// can also clear stakes of seats that are no longer active.
        /// </summary>
        protected virtual void RemoveBetAndRefresh(int index, decimal betAmount)
        {
            RemoveBetFromTotal(index, betAmount);
            RefreshSideBets();
        }
    }
}
