/// <summary>
/// Contract for refreshing side bets and asking whether the bet at an index is active.
/// </summary>
public interface IShouldRefreshSideBets
{
    public void RefreshSideBets();
    public bool IsBetActive(int index);
}
