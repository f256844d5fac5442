/*
 * Holds the current game state and moves between states. SwitchState exits the old state, enters
 * the new one, and then raises the UI event before the general state-change event. ReloadStateUI
 * raises only the UI event again.
 */
using System;
using UnityEngine;

public class GameStateMachine : MonoBehaviour, IReferenceProvider
{
    public EventHandler<BaseGameState> OnStateChange;
    public EventHandler<BaseGameState> OnStateUIChange;

    private BaseGameState currentState;
    private IReferenceHolder holder;

    public void SwitchState(BaseGameState newState, bool invokeEvent = true)
    {
        if (currentState != null)
        {
            currentState.ExitState();
        }

        currentState = newState;
        // A null newState throws here, after the previous state has already exited.
        currentState.EnterState();
        if (invokeEvent)
        {
            OnStateUIChange?.Invoke(this, currentState);
            OnStateChange?.Invoke(this, currentState);
        }
    }

    public void ReloadStateUI()
    {
        OnStateUIChange?.Invoke(this, currentState);
    }

    public bool IsCurrentState(BaseGameState state)
    {
        // This compares exact runtime types, so a subclass never matches its base. It throws if no
        // state has been set yet.
        return GetCurrentStateType().Equals(state.GetType());
    }

    public Type GetCurrentStateType()
    {
        return currentState.GetType();
    }

    public void RegisterReference(IReferenceHolder holder)
    {
        this.holder = holder;
        this.holder.RegisterReference(this);
    }

    public void UnregisterReference()
    {
        // This needs RegisterReference to run first, or holder is still null.
        holder.UnregisterReference(this);
    }
}
