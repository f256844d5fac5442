/*
 * Rebuilds the player's hand: it destroys existing children, asks a lazily created
 * CardsPositionsCalculator for a fan layout and instantiates one card prefab per slot at that
 * position and rotation. Each card goes on the Cards layer. When a card has a Canvas, it gets
 * sorting orders that draw later cards and their glows above earlier ones.
 */
using UnityEngine;

public class PlayerCardsInstantiator : AbstractCardsInstantiator
{
	[SerializeField]
	private GameObject cardPrefab;

	private CardsPositionsCalculator instantiateSettings;

	private const string CARD_OBJECT_NAME = "card{0}Pos";
	private const string CARD_LAYER = "Cards";
	private int cardsCount = 3;

	/// <summary>
	/// Created on first use, so the calculator exists whenever InstantiateCards runs, with no Awake
	/// needed.
	/// </summary>
	private CardsPositionsCalculator InstantiateSettings
	{
		get
		{
			if (instantiateSettings == null)
				instantiateSettings = new CardsPositionsCalculator();
			return instantiateSettings;
		}
	}

	public override void InstantiateCards(int newCardsCount)
	{
		cardsCount = newCardsCount;
		DestroyAllChildren();
		var cardsPositions = InstantiateSettings.GetCardsSettings(cardsCount);
		InstantiateCardsPositions(cardsPositions);
	}

	private void InstantiateCardsPositions(CardsSettings[] cardSettings)
	{
		// cardsCount matches the settings length, because both come from the same newCardsCount.
		for (var i = 0; i < cardsCount; i++)
		{
			var cardContainter = InstantiateCardWithSettings(cardSettings[i], i);
			cardContainter.transform.name = string.Format(CARD_OBJECT_NAME, i + 1);
		}
	}

	private GameObject InstantiateCardWithSettings(CardsSettings cardSettings, int index)
	{
		var newCard = Instantiate(cardPrefab);

		var rt = newCard.GetComponent<RectTransform>();

		newCard.transform.SetParent(transform);
		newCard.layer = LayerMask.NameToLayer(CARD_LAYER);
		rt.localPosition = new Vector3(cardSettings.XPosition, cardSettings.YPosition, 0);
		rt.localRotation = Quaternion.Euler(Vector3.forward * cardSettings.ZRotation);
		rt.localScale = Vector3.one;

		// The prefab root needs a CardContainer component, and the Canvas is read from that same
		// object.
		var canvas = newCard.GetComponent<CardContainer>().GetComponent<Canvas>();
		if (canvas != null)
		{
			canvas.overrideSorting = true;
			// Card i sorts at 16+i and its glow at 15+i, so three cards get orders 16, 17 and 18,
			// with glows at 15, 16 and 17.
			canvas.sortingOrder = 16 + index;

			// The prefab must have a direct child named Glow with a Canvas, or this line throws.
			canvas.transform.Find("Glow").GetComponent<Canvas>().overrideSorting = true;
			canvas.transform.Find("Glow").GetComponent<Canvas>().sortingOrder = 15 + index;
		}

		return newCard;
	}
}
