/// <summary>
/// A step after which NextStep jumps to the step named stepAfterSkip.
/// </summary>
public class WalkthroughSkipStep : WalkthroughStep
{
    public string stepAfterSkip = "";

    public override string ToString()
    {
        return base.ToString() + $" stepAfterSkip: {stepAfterSkip};";
    }
}
