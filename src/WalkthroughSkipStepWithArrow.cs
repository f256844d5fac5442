/// <summary>
/// An arrow step after which NextStep jumps to the step named stepAfterSkip.
/// </summary>
public class WalkthroughSkipStepWithArrow : WalkthroughStepWithArrow
{
    public string stepAfterSkip = "";

    public override string ToString()
    {
        return base.ToString() + $" stepAfterSkip: {stepAfterSkip};";
    }
}
