/// <summary>
/// Indexes of PlayerResultPanel.playerPanelResults: 0 win, 1 lose, 2 push (PushedHandObserver watches 2), 3 dealer not qualified.
/// </summary>
public enum ResultType
{
    Win,
    Lose,
    Push,
    DealerNotQualified
}
