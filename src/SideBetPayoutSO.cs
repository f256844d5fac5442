/*
 * Titled payout rows that the menu lists as one side bet's table.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Side Bet Payout", menuName = "SideBet/Create side bet Payout")]
public class SideBetPayoutSO : ScriptableObject
{
    public string title;
    public SideBetPayout[] payouts;
}
