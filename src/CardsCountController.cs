/*
 * Keeps the hand size as a static count limited to 3–7, defaulting to 4, and broadcasts changes
 * through the static OnChangeCardCount event. Each enabled controller's handler stores the count
 * and rebuilds cards through its own instantiator. Enabling a controller subscribes it and at once
 * raises the event with the current count.
 */
using UnityEngine;


public class CardsCountController : MonoBehaviour
{
    public static int CardsCount { get; private set; } = DefaultCardsAmount;
    private const int MinCardsAmount = 3;
    private const int MaxCardsAmount = 7;
    private const int DefaultCardsAmount = 4;
    public static System.EventHandler<int> OnChangeCardCount;
    
    [SerializeField] AbstractCardsInstantiator CardsInstantiator;

    private void OnEnable()
    {
        OnChangeCardCount += ChangeCardCountHandler;
        // The event reaches all subscribed controllers, so enabling one rebuilds the cards of
        // every enabled controller.
        OnChangeCardCount?.Invoke(this, CardsCount);
    }

    private void OnDisable()
    {
        OnChangeCardCount -= ChangeCardCountHandler;        
    }

    public static int GetCardsCount()
    {
        return CardsCount;
    }
    
    public void IncreaseCardCount()
    {
        // A step outside the limits is ignored; at 7, for example, increasing does nothing and no
        // event is raised.
        if (!IsNewCardCountInLimits(CardsCount + 1))
        {
            return;
        }
        CardsCount++;
        OnChangeCardCount?.Invoke(this, CardsCount);
    }
    
    public void DecreaseCardCount()
    {
        if (!IsNewCardCountInLimits(CardsCount - 1))
        {
            return;
        }
        CardsCount--;
        OnChangeCardCount?.Invoke(this, CardsCount);       
    }
    
    private void ChangeCardCountHandler(object sender, int cardsCount)
    {
        CardsCount = cardsCount;
        CardsInstantiator.InstantiateCards(cardsCount);
    }

    private bool IsNewCardCountInLimits(int newCardsCount)
    {
        return newCardsCount >= MinCardsAmount && newCardsCount <= MaxCardsAmount;
    }

    #region Test Cards

    public void InstantiateTestCards(int numCards)
    {
        CardsInstantiator.InstantiateCards(numCards);
    }

    public void DestroyCards()
    {
        foreach (CardContainer container in GetComponentsInChildren<CardContainer>())
        {
            // DestroyImmediate removes the objects at once rather than at the end of the frame.
            DestroyImmediate(container.gameObject);
        }
    }
    #endregion
}
