/*
 * Adds each round's total bet and total win to static running totals whenever the StateController
 * raises OnEndRound. The controller comes from the reference holder in ResolveReferences and must
 * be set before OnEnable subscribes to its event.
 */
using System;

using UnityEngine;



public class GameHistory : MonoBehaviour, IReferenceRequest, IReferenceProvider
{
	/// <summary>
	/// These totals are static, so every GameHistory instance adds to the same pair of values and
	/// they outlive any one object.
	/// </summary>
	public static decimal AllRoundsTotalWin { get; private set; }
	public static decimal AllRoundsTotalBet { get; private set; }

	public void ResolveReferences(IReferenceHolder holder)
	{
		_stateController = holder.RequestReference<StateController>();

	}

	private void OnEnable()
	{
		_stateController.OnEndRound += OnEndRound;
	}

	private void OnDisable()
	{
		_stateController.OnEndRound -= OnEndRound;
	}

	private void OnEndRound(object sender, EventArgs args)
	{
		// The round's values are read from BetCalculator and BetManager at the moment the event
		// fires, so those must already hold the finished round.
		AllRoundsTotalBet += BetCalculator.GetTotalBet();
		AllRoundsTotalWin += BetManager.totalWin;
	}

	StateController _stateController;

	IReferenceHolder _holder;
	public void RegisterReference(IReferenceHolder holder)
	{
		_holder = holder;
		_holder.RegisterReference(this);
	}

	public void UnregisterReference()
	{
		_holder.UnregisterReference(this);
	}
}
