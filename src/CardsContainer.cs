/*
 * Drives the player's hand visuals. Child slots of playerPositionsContainer are mapped to three
 * index-aligned lists of positions, CardContainers and tagged card images. Card sprites are
 * assigned from PlayingCardsLoader, cards are animated from the deck origin to their slots, and
 * colour and glow are toggled. AssignCards runs 0.1 s after Start, or earlier from
 * AssignSingleCard if the lists are still empty. assignedCards remembers dealt cards so sprites
 * can be reloaded when the card face style changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CardsContainer : MonoBehaviour
{
    Vector3 deckStartPos;
    public static readonly Vector3 startpos = new Vector3(-3.72f, .7200649f);

    public Sprite cardBack;

    public List<CardContainer> cardsVisuals = new List<CardContainer>();


    public List<Image> playerCards;
    public List<Transform> playerCardsPositions;
    public Transform playerPositionsContainer;
    public GameObject fold;

    List<BaseCode.Card> assignedCards = new List<BaseCode.Card>();

    PlayingCardsLoader cardsLoader;

    /// <summary>
    /// True only for a non-empty list with no null entry, since destroyed Unity objects compare
    /// equal to null. The glow methods fall back to searching the container otherwise.
    /// </summary>
    bool PlayerCardsValid => playerCards != null && playerCards.Count > 0 && playerCards.All(c => c != null);




    /// <summary>
    /// The slot AssignSingleCard fills by default. AssignCardsToList sets it to the hand size, and
    /// it grows by one per single card.
    /// </summary>
    public int NextEmptyCardIndex = 0;

    private void Awake()
    {
        // The serialized lists are replaced with empty ones here; AssignCards fills them.
        playerCardsPositions = new List<Transform>();
        playerCards = new List<Image>();
        cardsLoader = FindFirstObjectByType<PlayingCardsLoader>();
        // Style changes reload the sprites of the cards already assigned.
        cardsLoader.onCardsFaceStyleChanged += RefereshCardsSprites;
    }

    public void AssignCards()
    {
       
      
        // All three lists are cleared and refilled together so that index i refers to the same
        // slot in each.
        playerCards.Clear();
        cardsVisuals.Clear();
        playerCardsPositions.Clear();
        List<Transform> positions = new List<Transform>();
        foreach (Transform t in playerPositionsContainer)
        {
            if (t == null) continue;
            positions.Add(t);
        }
        // Slot names define the order and are compared as strings.
        positions = positions.OrderBy(a => a.name).ToList();

        foreach (Transform t in positions)
        {
            playerCardsPositions.Add(t);
            cardsVisuals.Add(t.GetComponent<CardContainer>());
            // Inactive children are included. First throws if a slot has no child Image tagged
            // DemoCard.
            playerCards.Add(t.GetComponentsInChildren<Image>(true).Where(a => a.CompareTag("DemoCard")).First());
        }
    }

    void Start()
    { 

        deckStartPos = GameObject.FindGameObjectWithTag("DeckOrigin").transform.position;
        StartCoroutine(DelayStart());  
    }
    IEnumerator DelayStart()
    {
        // Until this delay ends the lists are empty, and AssignSingleCard builds them itself if
        // called.
        yield return new WaitForSeconds(.1f);
        AssignCards();
    }

    /// <summary>
    /// player.Cards needs at least one entry per slot, matched by index. NextEmptyCardIndex then
    /// points past the hand.
    /// </summary>
    public void AssignCardsToList(BaseCode.omahaPlayer player)
    {
        assignedCards.Clear();
        for (int i = 0; i < playerCards.Count; i++)
        {
            playerCards[i].sprite = cardsLoader.NormalCards.GetCardSprite(player.Cards[i].ToString());
            BaseCode.Card card = player.Cards[i];
            cardsVisuals[i].represent = card; 
            assignedCards.Add(card);
        }

        NextEmptyCardIndex = player.Cards.Length;
    }

    public void RefereshCardsSprites()
    {
        // Slot i gets the sprite of the i-th card in assignedCards.
        for (int i = 0; i < assignedCards.Count; i++)
        {
            playerCards[i].sprite = cardsLoader.NormalCards.GetCardSprite(assignedCards[i].ToString());
        }
    }

    public void ShowFold(bool showFoldText = true)
    {
        // With the default shouldWait, the grey appears after 0.3 s.
        SetColorOfCards(Color.gray);
        if (showFoldText)
        {
            fold.SetActive(true);
        }
    }

    public void SetColorOfCards(Color color, bool shouldWait = true)
    {
        StartCoroutine(WaitAndSetColorOfCards(color, shouldWait));
    }

    IEnumerator WaitAndSetColorOfCards(Color color, bool shouldWait = true)
    {
        if (shouldWait)
            yield return new WaitForSeconds(.3f);

        IEnumerable<Image> cardImages;

        // Before AssignCards has run, the images come from the CardContainer components under the
        // container instead.
        if (playerCards.Count == 0)
        {
            cardImages = playerPositionsContainer.GetComponentsInChildren<CardContainer>().Select(c => c.image);
        }
        else
        {
            cardImages = playerCards;
        }
        foreach (Image card in cardImages)
        {
            if (card != null)
                card.color = color;
        }
    }

    public void AssignSingleCard(BaseCode.Card card, int index = int.MinValue)
    {
        if (playerCards.Count == 0)
        {
            AssignCards();
        }

        // int.MinValue marks "no index given". After a 4-card hand, for example, the card goes to
        // slot 4. The counter advances even when an explicit index is used.
        int _index = index == int.MinValue ? NextEmptyCardIndex : index;

        playerCards[_index].sprite = cardsLoader.NormalCards.GetCardSprite(card.ToString());
        cardsVisuals[_index].represent = card;
        assignedCards.Add(card);
        NextEmptyCardIndex++;
    }

    public void MoveCardsToPositions()
    {
        StartCoroutine(MoveCardsToPositionsCoroutine());
    }

    public void InstantMoveCardsToPosition()
    {
        for (int i = 0; i < playerCardsPositions.Count; i++)
        {
            playerCards[i].enabled = true;
            playerCards[i].transform.SetPositionAndRotation(playerCardsPositions[i].position, playerCardsPositions[i].rotation);
        }
    }

    /// <summary>
    /// Cards start 0.05 s apart and each animation runs as its own coroutine, so this coroutine can
    /// end before the last card lands.
    /// </summary>
    public IEnumerator MoveCardsToPositionsCoroutine()
    {
        for (int i = 0; i < playerCardsPositions.Count; i++)
        {
            playerCards[i].enabled = true;

            StartCoroutine(MoveCardThenSpin(i));

            yield return new WaitForSeconds(.05f);
        }

        yield return null;
    }
    public void MoveSingleCard(int i)
    {
        playerCards[i].enabled = true;
        StartCoroutine(MoveCardThenSpin(i));
    }

    IEnumerator MoveCardThenSpin(int i)
    {
        Image cardImage = playerCards[i].GetComponent<Image>();
        playerCards[i].enabled = true;
        Sprite backup = cardImage.sprite;
        // A card whose sprite is already the card back only slides. Otherwise its face is swapped
        // for the back during the 0.25 s move, restored after 0.5 s, and RotateCard turns it from
        // the back to the slot's z angle over 0.4 s.
        bool instantMove = cardImage.sprite == cardBack;
        if (!instantMove)
        {
            playerCards[i].GetComponent<Image>().sprite = cardBack;
        }
        // The card jumps to the deck origin first, so every move starts there.
        playerCards[i].rectTransform.position = deckStartPos;
        StartCoroutine(Helper.MoveFromTo(playerCards[i].transform, playerCards[i].transform.position, playerCardsPositions[i].position, .25f, true));

        if (!instantMove)
        {
            yield return new WaitForSeconds(.5f);
            cardImage.sprite = backup;
            StartCoroutine(Helper.RotateCard(cardImage, cardBack, .4f, playerCardsPositions[i].eulerAngles.z));
        }

        yield return null;
    }

    public void EnableAllCardGlows()
    {
        // cardsVisuals is used while the image list is valid; otherwise every CardContainer under
        // the container is used.
        if (PlayerCardsValid)
        {
            SetActiveAllGlowsInCards(cardsVisuals, true);
            return;
        }
        SetActiveAllGlowsInCards(playerPositionsContainer.GetComponentsInChildren<CardContainer>(), true);
    }

    public void SetGlows(Sprite glow)
    {
        if (PlayerCardsValid)
        {
            foreach (CardContainer c in cardsVisuals)
            {
                // This replaces the card image's sprite, not the glow image's.
                c.image.sprite = glow;
            }
            return;
        }
        foreach (CardContainer c in playerPositionsContainer.GetComponentsInChildren<CardContainer>())
        {
            c.image.sprite = glow;
        }
    }

    public void DisableAllCardGlows()
    {
        if (PlayerCardsValid)
        {
            SetActiveAllGlowsInCards(cardsVisuals, false);
            return;
        }
        SetActiveAllGlowsInCards(playerPositionsContainer.GetComponentsInChildren<CardContainer>(), false);
    }

    void SetActiveAllGlowsInCards(IEnumerable<CardContainer> cards, bool active)
    {
        foreach (CardContainer card in cards)
        {
            // Cards without a glow image are skipped. Where one exists, its animator's glow flag
            // is set to match.
            if (card.glowImage != null)
            {
                card.glowImage.enabled = active;
                card.animator.SetBool("GlowingAnimation", active);
            }
        }
    }
}
