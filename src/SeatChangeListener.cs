/*
 * Base for components that react when AllSeatsContext moves the current seat or a seat is
 * unbought. ResolveReferences stores the holder, subscribes both virtual handlers and only then
 * calls Initialize, so subclasses can rely on resolved references there. OnDestroy removes the
 * subscriptions once they exist.
 */
using UnityEngine;

public abstract class SeatChangeListener : MonoBehaviour, IReferenceRequest, IReferenceProvider
{
	protected IReferenceHolder referenceHolder { get; private set; }
	private AllSeatsContext allSeats;

	protected virtual void OnDestroy()
	{
		if(allSeats != null)
		{
			allSeats.OnCurrentSeatChange -= OnSeatTakeAction;
			allSeats.onSeatUnbought -= OnSeatUnBought;
		}
	}

	/// <param name="seatIndex">Simple way to call it is to use your own index. example: contextVariable.TriggerSeatChange(0).</param>
	public void TriggerSeatChange(int seatIndex)
	{
		// Calls this listener's handler directly without raising OnCurrentSeatChange, so no other
		// listener hears it; ResolveReferences must have run.
		OnSeatTakeAction(allSeats.seats[seatIndex], seatIndex);
	}

	protected virtual void OnSeatTakeAction(SeatContext seat, int seatIndex){}
	protected virtual void OnSeatUnBought(SeatContext seat, int seatIndex){}
	protected virtual void Initialize(){}

	public void ResolveReferences(IReferenceHolder holder)
	{
		referenceHolder = holder;
		allSeats = holder.RequestReference<AllSeatsContext>();
		allSeats.OnCurrentSeatChange += OnSeatTakeAction;
		allSeats.onSeatUnbought += OnSeatUnBought;
			
		Initialize();
	}

	public void RegisterReference(IReferenceHolder holder)
	{
		holder.RegisterReference(this);
	}

	public void UnregisterReference()
	{
	}
}
