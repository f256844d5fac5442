/*
 * Side bet whose enter animation enlarges and raises the first two card positions of each seat and
 * shrinks and lowers the rest, while exit restores the recorded layout. Card positions are
 * recorded once, on first enter, in two dictionaries, and OnDisable snaps every recorded card back
 * after stopping tweens. Exit only restores seats that are active, and only starts tweens when the
 * object is active both itself and in the hierarchy, which is stricter than the enter check.
 * Staking, undo and resolution come from MultipleSeatSideBet.
 */
using Assets.Scripts;
using Assets.Scripts.Side_Bets.All_side_bet_logic;
using BaseCode;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using BetAction = BaseCode.BetAction;

namespace Assets.Scripts.Side_Bets.All_side_bet_logic
{
    public class TwoBet : MultipleSeatSideBet
    {
        /// <summary>
        /// Length in seconds of each tween and of the wait that ends enter and exit.
        /// </summary>
        private float animationDuration = .4f;
        /// <summary>
        /// Entries outlive enter and exit cycles, so restoring always targets the layout seen
        /// before the first enter.
        /// </summary>
        private Dictionary<Transform, Vector3> originalPositions = new Dictionary<Transform, Vector3>();
        private Dictionary<Transform, Vector3> originalScales = new Dictionary<Transform, Vector3>();

        private const float USED_CARDS_SCALE = 0.3f;
        private const float USED_CARDS_Y = 18f;

        /// <summary>
        /// Together with the -15 Y offset, this makes unused positions 0.1 smaller and lower.
        /// </summary>
        private const float UNUSED_CARDS_SCALE = -0.1f;
        private const float UNUSED_CARDS_Y = -15f;

        /// <summary>
        /// Positions 0 and 1 count as used.
        /// </summary>
        private const int CARDS_USED = 2;

        protected override BetType betType { get { return BetType.TWO_BET; } }
        protected override string betName { get { return "2 BET"; } }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Stopping coroutines first keeps a running tween from overwriting the snapped-back
            // values.
            StopAllCoroutines();

            foreach (var seatcontext in seatContext.seats)
            {
                foreach (Transform t in seatcontext.CardContainer.playerCardsPositions)
                {
                    if (t == null) continue;
                    var cardTransform = t.transform;

                    if (originalPositions.TryGetValue(cardTransform, out var originalPosition) && originalScales.TryGetValue(cardTransform, out var originalScale))
                    {
                        t.transform.localScale = originalScale;
                        t.transform.localPosition = originalPosition;
                    }
                }
            }
        }
        public override IEnumerator EnterAnimation()
        {
            foreach (var seatcontext in seatContext.seats)
            {
                foreach (Transform t in seatcontext.CardContainer.playerCardsPositions)
                {
                    // Null entries are skipped, so a destroyed position does not stop the other
                    // cards from animating.
                    if (t == null) continue;
                    var card = t.transform;
                    if (!originalPositions.ContainsKey(card))
                    {
                        originalPositions[card] = card.localPosition;
                        originalScales[card] = card.localScale;
                    }


                    // Offsets are added to the recorded original values. Example: scale 1 becomes
                    // 1.3 at positions 0–1 and 0.9 from position 2 on. Entering twice without an
                    // exit reaches the same layout.
                    Vector3 newScale = originalScales[card] + new Vector3(seatcontext.CardContainer.playerCardsPositions.IndexOf(t) < CARDS_USED ? USED_CARDS_SCALE : UNUSED_CARDS_SCALE, seatcontext.CardContainer.playerCardsPositions.IndexOf(t) < CARDS_USED ? USED_CARDS_SCALE : UNUSED_CARDS_SCALE, 0);
                    // Example: a used card at local Y 40 moves to 58, and an unused one moves to
                    // 25.
                    Vector3 newPose = originalPositions[card] + new Vector3(0, seatcontext.CardContainer.playerCardsPositions.IndexOf(t) < CARDS_USED ? USED_CARDS_Y : UNUSED_CARDS_Y, 0);

                    if (this.gameObject.activeSelf || this.gameObject.activeInHierarchy)
                    {
                        StartCoroutine(SmoothTransform(card, newPose, newScale, animationDuration));
                    }
                    
                }
            }
            yield return new WaitForSeconds(animationDuration);
        }

        public override IEnumerator ExitAnimation()
        {
            foreach (var seatcontext in seatContext.seats)
            {
                // Cards of inactive seats keep their entered layout until OnDisable, or until a
                // later exit while their seat is active.
                if (seatcontext.isSeatActive)
                {
                    foreach (Transform t in seatcontext.CardContainer.playerCardsPositions)
                    {
                        if (t == null) continue;
                        var card = t.transform;

                        if (originalPositions.TryGetValue(card, out var originalPosition) && originalScales.TryGetValue(card, out var originalScale))
                        {
                            // Both flags are required, so no tween starts under an inactive parent
                            // even when this object is active itself.
                            if (this.gameObject.activeSelf && this.gameObject.activeInHierarchy)
                            {
                                StartCoroutine(SmoothTransform(card, originalPosition, originalScale, animationDuration));
                            }

                        }
                    }
                }
                
            }
            yield return new WaitForSeconds(animationDuration);
        }

        /// <summary>
        /// The lerp fraction is time/duration; the loop ends once elapsed time reaches the
        /// duration, and the last assignment pins the exact target. With duration 0.4 and 0.1 s
        /// frames it writes fractions 0, 0.25, 0.5 and 0.75, then the target.
        /// </summary>
        private IEnumerator SmoothTransform(Transform transform, Vector3 newPosition, Vector3 newScale, float duration)
        {
            float time = 0;
            Vector3 startingPosition = transform.localPosition;
            Vector3 startingScale = transform.localScale;

            while (time < duration)
            {
                transform.localPosition = Vector3.Lerp(startingPosition, newPosition, time / duration);
                transform.localScale = Vector3.Lerp(startingScale, newScale, time / duration);
                time += Time.deltaTime;
                yield return null;
            }

            transform.localPosition = newPosition;
            transform.localScale = newScale;
        }

        /// <summary>
        /// Adds nothing to the base undo.
        /// </summary>
        public override void OnUndoBet(object sender, BetAction betAction)
        {
            base.OnUndoBet(sender, betAction);
        }
        protected override bool ShouldUndoBet(BetAction betAction)
        {
            return betAction.BetType == betType;
        }

        /// <summary>
        /// The index is stored as given, including -1 from BetAll.
        /// </summary>
        protected override BetAction GetBetAction(decimal amount, int index)
        {
            return new BetAction(this.betType, amount, index);
        }
    }
}
