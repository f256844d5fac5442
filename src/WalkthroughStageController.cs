/*
 * Base for stage controllers. ResolveReferences takes the Walkthrough from the reference holder as
 * Context, then lets subclasses fetch more through GetReferences.
 */
using UnityEngine;

public abstract class WalkthroughStageController : MonoBehaviour, IReferenceRequest
{
    protected Walkthrough Context { get; private set; }

    protected OneTimeBool FirstTime { get; private set; } = new OneTimeBool(true);

    public void ResolveReferences(IReferenceHolder holder)
    {
        Context = holder.RequestReference<Walkthrough>();
        GetReferences(holder);
    }

    protected WalkthroughStep FindStep(string name)
    {
        return Context.FindStep(name);
    }

    protected virtual void NextStageOrAfter(WalkthroughStep myStage)
    {
        // If myStage is shown, the tour advances normally, following skips; otherwise it jumps
        // just past it, so myStage at index 4 leads to 5.
        if (Context.IsCurrent(myStage))
        {
            Context.NextStep();
        }
        else
        {
            Context.NextStepSpecific(Context.GetIndex(myStage) + 1);
        }
    }

    protected virtual void GetReferences(IReferenceHolder holder) { }
}
