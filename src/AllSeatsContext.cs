/*
 * Tracks every SeatContext under this object and routes index-based seat commands from game flow
 * to the matching seat. Initialize must run first: it fills the seat list and subscribes
 * OnBuyInSeat to onBuyInSeat. ResolveReferences must run before seatsOrderByGameFlowContainers is
 * read. Most commands go straight to the seat, but SeatTakeAction also raises OnCurrentSeatChange,
 * which SeatChangeListener subclasses subscribe to. Each indexer call throws
 * ArgumentOutOfRangeException for an index outside the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Game_Flow_Scripts.State_machine;
using BaseCode;
using UnityEngine;

public class AllSeatsContext : MonoBehaviour, IInitialize, IReferenceProvider, IReferenceRequest
{
	List<SeatContext> _seats;
	public IReadOnlyList<SeatContext> seats => _seats;
	AllBetStatesContext _allBetStatesContext;
	public Action<SeatContext, int> onSeatUnbought;
	public Action<SeatContext, int> OnCurrentSeatChange;
	public event Action<int> onBuyInSeat;
	
	/// <summary>
	/// Builds a new list on every read, in the order of the bet-state card containers rather than
	/// hierarchy order; a container without a SeatContext yields a null entry.
	/// </summary>
	public IReadOnlyList<SeatContext> seatsOrderByGameFlowContainers => _allBetStatesContext.PlayerCardsContainers.Select(c => c.GetComponent<SeatContext>()).ToList();

	public void Initialize()
	{
		// Includes inactive seats, since unbought seats are deactivated; sorting by sibling index
		// makes list order follow hierarchy order for seats that share a parent.
		_seats = GetComponentsInChildren<SeatContext>(true).OrderBy(c => c.transform.GetSiblingIndex()).ToList();
		onBuyInSeat += OnBuyInSeat;
	}

	public void HideAllButtons()
	{
		foreach (var seat in seats)
			seat.HideButtons();
	}

	public void ShowAllButtons()
	{
		foreach (var seat in seats)
			if(seat.isSeatActive)
				seat.ShowButtons();
	}

	public void RegisterReference(IReferenceHolder holder)
	{
		holder.RegisterReference(this);
	}

	public void BuyInSeat(int index)
	{
		// Raising the event runs OnBuyInSeat and any other subscriber.
		onBuyInSeat(index);
	}

	private void OnBuyInSeat(int index)
	{
		seats[index].BuyIn();
	}

	public void SeatInactive(int index)
	{
		seats[index].Inactive();
	}

	public bool IsSeatActive(int index)
	{
		// Reports the seat's canBet flag, not its isSeatActive flag.
		return seats[index].canBet;
	}

	public void SeatWait(int index)
	{
		seats[index].Wait();
	}

	public void ThrowPlayerCards(int index)
	{
	}

	public void SeatTakeAction(int index)
	{
		seats[index].TakeAction();
		
		// The seat updates its own state before listeners such as SeatsArrow receive it.
		OnCurrentSeatChange?.Invoke(seats[index], index);
	}

	public void ResetSeatsBackgrounds()
	{
		foreach (var seat in seats)
			seat.DefaultSprites();
	}

	public void SeatFold(int index)
	{
		
		seats[index].Fold();
	}

	public void PlaceBet(int index)
	{
		_seats[index].PlaceBet();
		
	}

	public void ShowSeatsBetUI(int index)
	{
		seats[index].SetBetUI();
	}

	public void HideAllAddToBuyIn()
	{
		foreach (var seat in seats)
		{
			// Hides the public _buyIn object, not addToBuyIn.
			seat._buyIn.SetActive(false);
		}
	}

	public void UnregisterReference()
	{
	}

	public void ResolveReferences(IReferenceHolder holder)
	{
		_allBetStatesContext = holder.RequestReference<AllBetStatesContext>();
	}
}
