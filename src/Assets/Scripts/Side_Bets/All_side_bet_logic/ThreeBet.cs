/*
 * Side bet whose enter animation enlarges and raises the first three card positions of each seat
 * and shrinks and lowers the rest, and whose exit animation reverses this. The first
 * EnterAnimation records each card position's local position and scale once in two dictionaries;
 * later enters, ExitAnimation and OnDisable all work from those recorded values. OnDisable stops
 * running tweens and snaps every recorded card back at once, so a disabled bet leaves no
 * half-moved cards. Staking, undo and resolution come from MultipleSeatSideBet; this class
 * supplies the bet type, the name used in limit checks, and the bet actions.
 */
using BaseCode;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;
using Assets.Scripts.Side_Bets.All_side_bet_logic;

using BetAction = BaseCode.BetAction;

namespace Assets.Scripts.Side_Bets.All_side_bet_logic
{
    public class ThreeBet : MultipleSeatSideBet
    {
        private float animationDuration = .5f;
        /// <summary>
        /// Keyed by card position transform. Entries are added on first enter and never removed, so
        /// they keep the layout from before the first enter.
        /// </summary>
        private Dictionary<Transform, Vector3> originalPositions = new Dictionary<Transform, Vector3>();
        private Dictionary<Transform, Vector3> originalScales = new Dictionary<Transform, Vector3>();

        private const float USED_CARDS_SCALE = 0.3f;
        private const float USED_CARDS_Y = 18f;

        /// <summary>
        /// Negative, so unused positions shrink by 0.1 on X and Y.
        /// </summary>
        private const float UNUSED_CARDS_SCALE = -0.1f;
        private const float UNUSED_CARDS_Y = -15f;

        /// <summary>
        /// Positions whose index in a seat's card list is below this count get the used offsets.
        /// </summary>
        private const int CARDS_USED = 3;

        protected override BetType betType { get { return BetType.THREE_BET; } }
        protected override string betName { get { return "3 BET"; } }
        
        protected override void OnDisable()
        {
            base.OnDisable();
            // Stopping coroutines first keeps a running tween from overwriting the restored values
            // on a later frame.
            StopAllCoroutines();

            foreach (var seatcontext in seatContext.seats)
            {
                foreach (Transform t in seatcontext.CardContainer.playerCardsPositions)
                {
                    // Destroyed card positions compare equal to null in Unity and are skipped.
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
                    var card = t.transform;
                    // Only the first sighting is recorded, so a card already shifted by an earlier
                    // enter keeps its true original values.
                    if (!originalPositions.ContainsKey(card))
                    {
                        originalPositions[card] = card.localPosition;
                        originalScales[card] = card.localScale;
                    }


                    // Offsets are added to the recorded original values. Example: scale 1 becomes
                    // 1.3 at positions 0–2 and 0.9 from position 3 on; Y moves +18 or -15. A second
                    // enter without an exit reaches the same layout.
                    Vector3 newScale = originalScales[card] + new Vector3(seatcontext.CardContainer.playerCardsPositions.IndexOf(t) < CARDS_USED ? USED_CARDS_SCALE : UNUSED_CARDS_SCALE, seatcontext.CardContainer.playerCardsPositions.IndexOf(t) < CARDS_USED ? USED_CARDS_SCALE : UNUSED_CARDS_SCALE, 0);
                    Vector3 newPose = originalPositions[card] + new Vector3(0, seatcontext.CardContainer.playerCardsPositions.IndexOf(t) < CARDS_USED ? USED_CARDS_Y : UNUSED_CARDS_Y, 0);

                    if (this.gameObject.activeSelf || this.gameObject.activeInHierarchy)
                    {
                        // Each card gets its own tween, so all cards move at the same time and the
                        // single wait below covers them all.
                        StartCoroutine(SmoothTransform(card, newPose, newScale, animationDuration));
                    }
                    
                }
            }
            // Waits one animation duration, the same length as each tween started above.
            yield return new WaitForSeconds(animationDuration);
        }

        public override IEnumerator ExitAnimation()
        {
            // Restores the cards of every seat, active or not. Only cards with recorded originals
            // move.
            foreach (var seatcontext in seatContext.seats)
            {
                foreach (Transform t in seatcontext.CardContainer.playerCardsPositions)
                {
                    var card = t.transform;

                    if (originalPositions.TryGetValue(card, out var originalPosition) && originalScales.TryGetValue(card, out var originalScale))
                    {
                        if (this.gameObject.activeSelf || this.gameObject.activeInHierarchy)
                        {
                            StartCoroutine(SmoothTransform(card, originalPosition, originalScale, animationDuration));
                        }

                    }
                }
            }
            yield return new WaitForSeconds(animationDuration);
        }

        /// <summary>
        /// Interpolates linearly from the values at start, advancing by Time.deltaTime each frame;
        /// the final assignment lands exactly on the target. Example: duration 0.5 with 0.1 s
        /// frames writes fractions 0, 0.2, 0.4, 0.6 and 0.8, then the exact target.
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
        /// Undo reacts only to actions tagged with this bet's type.
        /// </summary>
        protected override bool ShouldUndoBet(BetAction betAction)
        {
            return betAction.BetType == betType;
        }

        protected override BetAction GetBetAction(decimal amount, int index)
        {
            // The index is stored as given, including -1 from BetAll.
            return new BetAction(this.betType, amount, index);
        }
    }
}
