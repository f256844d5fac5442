/*
 * Lays out a hand of cards as a fan. Cards are spaced evenly along X around zero, sit lower in Y
 * the farther they are from the middle, and tilt from positive to negative Z rotation. The start
 * offsets are computed from the count first, and each card is then placed relative to them.
 */
using System;
using UnityEngine;

public class CardsPositionsCalculator
{
	private const float xDifference = 40;
	private const float yDifference = 4.5f;
	private const float rotationDifference = 4;

	private float startXPosition;
	private float startYPosition;
	private float startRotation;

	private float cardsCount;

	public CardsPositionsCalculator()
	{
		startXPosition = 0;
		startYPosition = 0;
		startRotation = 0;
	}

	public CardsSettings[] GetCardsSettings(int cardsCount)
	{
		this.cardsCount = cardsCount;
		SetCardStartingPositions();

		var cardsPositions = new CardsSettings[cardsCount];

		for (var i = 0; i < cardsPositions.Length; i++)
		{
			// For three cards the starts are x -40 and rotation -4, giving (x -40, y -4.5, rot 4),
			// (0, 0, 0) and (40, -4.5, -4); a count of zero returns an empty array.
			cardsPositions[i] = new CardsSettings(
				startXPosition + xDifference * i,
				startYPosition - yDifference * Mathf.Abs(i - (cardsCount - 1) / 2f),
				-(startRotation + rotationDifference * i)
			);
		}

		return cardsPositions;
	}

	private void SetCardStartingPositions()
	{
		// Both branch formulas reduce to difference*(count-1)/2, so odd and even counts centre the
		// same way; for four cards the start is x -60 and rotation -6.
		if (cardsCount % 2 == 0) SetStartingPositionsForEvenCardsCount();
		else SetStartingPositionsForOddCardsCount();
	}

	private void SetStartingPositionsForOddCardsCount()
	{
		SetStartingPositionsByFormula((float difference, float cardsCount) =>
		{
			return (difference * (cardsCount - 1)) / 2f;
		});
	}

	private void SetStartingPositionsForEvenCardsCount()
	{
		SetStartingPositionsByFormula((float difference, float cardsCount) =>
		{
			return difference / 2 + difference * cardsCount / 2 - difference;
		});
	}

	private void SetStartingPositionsByFormula(Func<float, float, float> startingPositionFormula)
	{
		this.startRotation = -startingPositionFormula.Invoke(rotationDifference, cardsCount);
		this.startXPosition = -startingPositionFormula.Invoke(xDifference, cardsCount);
		this.startYPosition = 0;
	}
}
