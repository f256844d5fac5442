using UnityEngine;

public abstract class BaseGameState : MonoBehaviour
{
    public float customTimeScale;

    public float CustomTimeScale
    {
        get
        {
            // A zero scale would freeze the game, so it reads as 1 instead.
            if (customTimeScale == 0)
            {
                Debug.LogWarning("CustomTimeScale was set to 0. Returning 1");
                return 1f;
            }

            return customTimeScale;
        }
        set { customTimeScale = value; }
    }

    public void UpdateTImeScale()
    {
        // Time.timeScale is global, so this slows or speeds everything, not just this state.
        Time.timeScale = CustomTimeScale;
    }

    //Changes to a specific state. ex changing from antebet state to choosecards state.
    public abstract void ExitState();

    public virtual void EnterState()
    {

    }
}
