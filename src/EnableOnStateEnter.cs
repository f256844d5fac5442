using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnableOnStateEnter : MonoBehaviour, IReferenceRequest
{
    [HideInInspector] public List<PlayerStateType> statesToShowOn = new List<PlayerStateType>();

    protected GameStateFactory gameStateFactory;
    protected GameStateMachine stateMachine;
    
    // States that this script should NOT use OnStateChanged(). remove this hash set and the 'if(statestoexclude.contains) return' if you want to create a script that shows on all states
    protected HashSet<PlayerStateType> statesToExclude = new HashSet<PlayerStateType> {PlayerStateType.SIDE_BETS_RESULTS, PlayerStateType.WAITING_FOR_BETS};

    public void Awake()
    {
        // stateMachine is assigned in ResolveReferences, so that must run before Awake or this
        // line fails.
        stateMachine.OnStateUIChange += OnStateChangedHandler;
    }

    public virtual void OnStateChangedHandler(object sender, BaseGameState state)
    {
        // States are matched by runtime type, not reference, against the instances from the
        // factory.
        if (statesToExclude.Any(a => gameStateFactory.GetStateByType(a).GetType() == state.GetType()))
        {
            return;
        }

        if (statesToShowOn.Where(a => gameStateFactory.GetStateByType(a).GetType() == state.GetType()).Count() > 0)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void ResolveReferences(IReferenceHolder holder)
    {
        gameStateFactory = holder.RequestReference<GameStateFactory>();
        stateMachine     = holder.RequestReference<GameStateMachine>();
    }
}
