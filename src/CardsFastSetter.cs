/*
 * Sets the card back on every listed card container, and the sprite of each of its player card
 * images, to normalBack. It then does the same again after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardsFastSetter : MonoBehaviour
{

    public List<CardsContainer> OllCardsContainers;
    public Sprite normalBack;
    public void UpdateOllBack()
    {
        foreach (var item in OllCardsContainers)
        {
            item.cardBack = normalBack;
            foreach (var card in item.playerCards)
            {
                card.sprite = normalBack;
            }     
        }
        StartCoroutine(SetBacksAgainAfterDelay());
    }
    IEnumerator SetBacksAgainAfterDelay()
    {
        // The second pass, 0.1 s later, overwrites any back sprite that was set in between.
        yield return new WaitForSeconds(0.1f);
        foreach (var item in OllCardsContainers)
        {
            item.cardBack = normalBack;
            foreach (var card in item.playerCards)
            {
                card.sprite = normalBack;
            }
        }
    }
}
