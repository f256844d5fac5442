/*
 * Builds payout tables under content each time this object is enabled and destroys them when it is
 * disabled. InitializePayouts writes three sections in a fixed order: side bets, qualified blind
 * and not-qualified blind. Each section is a title prefab followed by one table per
 * SideBetPayoutSO. Every table holds one PayoutContainer row per SideBetPayout. Side-bet tables
 * come from SideBetManager, one per SideBetsId value except None, in enum declaration order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Localization;

public class PayoutInstantiator : MonoBehaviour
{
    [SerializeField] GameObject sideBetPayoutTable;
    [SerializeField] GameObject payoutHolderPrefab;
    [SerializeField] GameObject payoutTitlePrefab;

    [SerializeField] Transform content;
    SideBetManager sideBetManager;

    [SerializeField] List<SideBetPayoutSO> qualifyBlinds;
    [SerializeField] List<SideBetPayoutSO> notQualifyBlinds;
    
    private void OnEnable()
    {
        // Looked up before InitializePayouts because the side-bet section reads from it; inactive
        // objects are included.
        sideBetManager = FindFirstObjectByType<SideBetManager>(FindObjectsInactive.Include);
        
        InitializePayouts();
    }

    private void OnDisable()
    {
        // Clearing on disable keeps the next enable from stacking a second copy of every table.
        DestroyPayouts();
    }

    public void InitializePayouts()
    {
        InstantiatePayoutsWithTitle("SIDE BETS\nPAYOUT TABLES",
        System.Enum.GetValues(typeof(SideBetsId)).Cast<SideBetsId>().Where(id => id != SideBetsId.None).Select(id => sideBetManager.GetSideBetSO(id).payoutTable));
        InstantiatePayoutsWithTitle("MAIN GAME\nQUALIFIED BLIND\nPAYOUT TABLES", qualifyBlinds);
        InstantiatePayoutsWithTitle("MAIN GAME\nNOT QUALIFIED BLIND\nPAYOUT TABLES", notQualifyBlinds);
                    
    }

    void InstantiatePayoutsWithTitle(string title, IEnumerable<SideBetPayoutSO> payouts)
    {
        var go = Instantiate(payoutTitlePrefab, content);
        var txt = go.GetComponent<LocalizedTextMeshPro>();
        txt.EnglishText = title;

        foreach (var payout in payouts)
        {
            InstantiatePayout(payout);
        }
    }

    public void InstantiatePayout(SideBetPayoutSO payoutSO)
    {
        // The table prefab must carry settingsPayOut; its holder becomes the parent of the rows.
        settingsPayOut payOut = Instantiate(sideBetPayoutTable, content).GetComponent<settingsPayOut>();
        payOut.Title.EnglishText = payoutSO.title;

        foreach (var payout in payoutSO.payouts)
        {
            InstantiatePayout(payout, payOut.holder.transform);
        }
    }

    public void DestroyPayouts()
    {
        // Destroy is deferred to the end of the frame, so the children stay in place while being
        // enumerated here.
        foreach (Transform child in content)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Private row-level overload, called once for each payout line of a table.
    /// </summary>
    void InstantiatePayout(SideBetPayout payout, Transform parent)
    {
        PayoutContainer payoutContainer = Instantiate(payoutHolderPrefab, parent).GetComponent<PayoutContainer>();
        payoutContainer.SetContainer(payout);
    }
}
