/*
 * Fills this object with half-scale card prefabs named card1Pos, card2Pos and so on, replacing
 * earlier children; on Awake the count comes from CardsCountController.
 */
using UnityEngine;

public class DealerCardsInstantiator : AbstractCardsInstantiator
{
	[SerializeField]
	private GameObject cardPrefab;

	private const float CARDS_SCALE = 0.5f;
	private const string CARD_OBJECT_NAME = "card{0}Pos";
	private int cardsCount = 4;

	private void Awake()
	{
		InstantiateCards(CardsCountController.CardsCount);
	}

	public override void InstantiateCards(int newCardsCount)
	{
		cardsCount = newCardsCount;
		DestroyAllChildren();
		InstantiateCardsPositions();
	}

	private void InstantiateCardsPositions()
	{
		for (var i = 0; i < cardsCount; i++)
		{
			var newCard = InstantiateCard();
			newCard.transform.name = string.Format(CARD_OBJECT_NAME, i + 1);
		}
	}

	private GameObject InstantiateCard()
	{
		var newCard = Instantiate(cardPrefab);
		var rt = newCard.GetComponent<RectTransform>();
		newCard.transform.SetParent(transform);
		// Scale is set after parenting, so the local scale is 0.5 whatever the parent's scale is.
		rt.localScale = Vector3.one * CARDS_SCALE;

		return newCard;
	}
}
