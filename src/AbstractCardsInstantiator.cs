/*
 * Base component that builds a requested number of card objects and can destroy every child of its
 * own transform.
 */
using UnityEngine;

public abstract class AbstractCardsInstantiator : MonoBehaviour
{
    public abstract void InstantiateCards(int cardsCount);

    protected void DestroyAllChildren()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }
}
