/*
 * Drives the dealer animator. Start subscribes to the adapter's reaction events and to animation
 * events; a reaction fires the reaction trigger, and a finished idle may switch to the focused
 * pose.
 */
using UnityEngine;

public class DealerAnimationBehavior : MonoBehaviour
{
    public Dealer.DealerAdapter adapter;
    public Animator anim;
    public Dealer.ArtBehavior.Helpers.AnimationEventSender eventSender;

    private void Start()
    {
        Init();
    }

    void AnimationFinished(int id)
    {
        if (id == 0)
        {
            IdleFinished();
        }
        
    }
    
    public void Init()
    {        
        adapter.OnEmoutionGeted.AddListener(SetReactionAnimation);
        eventSender.OnEventOcured.AddListener(AnimationFinished);
    }
    
    public void IdleFinished()
    {
        // Random.Range with ints excludes 10, so this is a 1 in 10 chance.
        if (Random.Range(0, 10) == 1)
        {
            SetFocused();
        }
    }

    public void SetFocused()
    {
        anim.SetTrigger("Focused");
    }

    public void SetReactionAnimation(int id)
    {
        // Reaction ids start at 1, so id 1 selects blend value 0.
        anim.SetFloat("Reaction", (id - 1));
        anim.SetTrigger("ReactionTriger");
    }
}
