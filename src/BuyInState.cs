/*
 * A betting state whose ante, enter and exit methods are all empty.
 */
using UnityEngine;

internal class BuyInState : BaseBetState
{
    public void AnteBet()
    {
    }

    public override void EnterState()
    {
    }

    public override void ExitState()
    {
    }
}
