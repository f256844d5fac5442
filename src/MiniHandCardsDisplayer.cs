/*
 * Builds a row of mini card images under this object's transform, one prefab instance per card.
 * Each instance is sized to cardSize and given the matching sprite from the PlayingCardsLoader's
 * mini set. When the kicker isn't wanted, a hand with four cards of one number shows only those
 * four. Created objects are tracked so DestroyCards can remove them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseCode;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays a hand of cards using the mini card sprites.
/// </summary>
public class MiniHandCardsDisplayer : MonoBehaviour, IReferenceRequest
{
    [Header("Card prefab")]
    [SerializeField] private GameObject cardPrefab;
    [SerializeField] private Vector2 cardSize;
    private PlayingCardsLoader playingCardsLoader;
    private readonly List<GameObject> currentCards = new();

    public void DestroyCards()
    {
        foreach (var card in currentCards)
        {
            Destroy(card);
        }
    }

    public void DisplayHand(Card[] cards, bool displayKicker)
    {
        IEnumerable<Card> cardsToDisplay = cards;
        // Example: for 9,9,9,9,K with displayKicker false only the four nines are instantiated; a
        // hand without four of a kind is shown whole.
        if (!displayKicker)
            cardsToDisplay = FilterFourOfAKind(cards);

        foreach (var card in cardsToDisplay)
        {
            currentCards.Add(InstantiateCard(card));
        }
    }

    /// <summary>
    /// Returns only the four of a kind cards if the hand has them, otherwise the whole hand.
    /// </summary>
    private IEnumerable<Card> FilterFourOfAKind(IEnumerable<Card> cards)
    {
        // Groups by Number and takes the first group with exactly four cards; five cards of one
        // number don't count.
        var fourOfAKind = cards.GroupBy(card => card.Number)
                               .FirstOrDefault(group => group.Count() == 4);
        if (fourOfAKind is not null)
            return fourOfAKind;

        return cards;
    }

    private GameObject InstantiateCard(Card card)
    {
        // Uses the loader from ResolveReferences, or finds one in the scene if references weren't
        // resolved yet.
        playingCardsLoader = playingCardsLoader != null ? playingCardsLoader : FindFirstObjectByType<PlayingCardsLoader>();
        // The key is the card's ToString text; a key missing from the dictionaries logs an error
        // and yields a null sprite.
        var sprite = playingCardsLoader.MiniCards.GetCardSprite(card.ToString());
        return InstantiateCardWithSprite(sprite);
    }

    private GameObject InstantiateCardWithSprite(Sprite sprite)
    {
        var cardObject = Instantiate(cardPrefab, transform);
        // The prefab must carry an Image on its root, otherwise an exception is thrown after the
        // instance has been created.
        if (!cardObject.TryGetComponent(out Image image))
            throw new Exception("Card prefab doesn't have an image component.");

        image.sprite = sprite;
        image.rectTransform.sizeDelta = cardSize;
        return cardObject;
    }

    [ContextMenu("Instantiate Test Cards")]
    private void InstantiateTestCards()
    {
        Card[] cards = { new Card(14, 'C'), new Card(2, 'S'), new Card(3, 'H'), new Card(4, 'D'), new Card(5, 'D') };
        DisplayHand(cards, true);
    }

    #region IReferenceRequest functions
    public void ResolveReferences(IReferenceHolder holder)
    {
        playingCardsLoader = holder.RequestReference<PlayingCardsLoader>();
    }
    #endregion
}
