/*
 * Runs the base state-change handling after a delay, hosting the wait on the shared
 * CoroutineHelper so it is not tied to this object's lifetime.
 */
using System.Collections;
using UnityEngine;

public class EnableOnStateEnterDelayed : EnableOnStateEnter
{
    [SerializeField]
    float delay = 0.5f;

    #region Unity functions
    public override void OnStateChangedHandler(object sender, BaseGameState state)
    {
        Singleton<CoroutineHelper>.Instance.StartCoroutine(DelayOnStateChange(sender, state));
    }
    #endregion
    #region Internal Logic
    IEnumerator DelayOnStateChange(object sender, BaseGameState state)
    {
        // wait the specified delay, then change states
        yield return new WaitForSeconds(delay);
        // Skips a component destroyed during the wait.
        if (this == null)
            yield break;

        base.OnStateChangedHandler(sender, state);
    }
    #endregion
}
