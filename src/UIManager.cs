/*
 * Fills the HUD with balance, stake and clock text from the session data and from live balance
 * updates. Awake finds the bet history and the session data. OnEnable subscribes to balance
 * updates, applies the hide-balance and hide-stake settings and shows the last known balance, and
 * OnDisable unsubscribes. Both live updates and the last status pass through ChangeBalance.
 */
using System.Linq;
using System.Numerics;
using BaseCode;
using TMPro;
using UnityEngine;

public class UIManager : MonoBehaviour, IReferenceRequest
{
    [SerializeField] private GameObject stakeField;
    [SerializeField] private TextMeshProUGUI curStake; 
    [SerializeField] private TextMeshProUGUI timeText; 

    [Header("Balance")]
    [SerializeField] private TextMeshProUGUI balanceAmountText; 
    [SerializeField] private TextMeshProUGUI balanceNameText; 

    [Header("Totals Texts")] 
    [SerializeField] private TextMeshProUGUI totalBetText;
    [SerializeField] private TextMeshProUGUI totalWinText;
    
    private BetManager _betManager;
    
    BuyInBetHistory history;

    private GameSessionData gameSessionData;
    private void Awake()
    {
        // Takes the first history that is not a side-bets history; First throws if there is none.
        history = FindObjectsByType<BuyInBetHistory>(FindObjectsSortMode.None).First(a => !(a is SideBetsHistory));
        gameSessionData = FindFirstObjectByType<GameSessionData>(FindObjectsInactive.Include);
    }

    private void OnEnable()
    {
        ConnectionManager.Instance.OnGotBalance += OnGotBalance;
        if (gameSessionData.LoadGameData.DontShowBalance)
        {
            balanceAmountText.text = "";
            balanceNameText.text = "";
        }
        
        if (gameSessionData.LastStatusObject != null)
        {
            if (gameSessionData.LastStatusObject.Balance is not null)
                ChangeBalance(gameSessionData.LastStatusObject.Balance.Value);
        }
        
        // Returning here skips the stake text, so a hidden stake field is never filled.
        if (gameSessionData.LoadGameData.DontShowStake)
        {
            stakeField.SetActive(false);
            return;
        }

        
        NumberLocalizationHelper.SetTextToLocalizedNumberWithCurrencyCode(curStake, gameSessionData.LoadGameData.DefaultStake);
        curStake.text = "=" + curStake.text;
    }

    private void OnDisable()
    {
        ConnectionManager.UnsubscribeFromEvents(()=>ConnectionManager.Instance.OnGotBalance -= OnGotBalance);
    }

    private void Update()
    {
        // Rewritten every frame in 24-hour local time; an unassigned timeText is skipped.
        if(timeText != null)
            timeText.text = System.DateTime.Now.ToString("HH:mm");
    }

    private void OnGotBalance(object sender, decimal? args)
    {
        // The null-forgiving operator only silences the compiler; a null balance makes Value
        // throw.
        ChangeBalance(args!.Value);
    }

    void ChangeBalance(decimal balance)
    {
        if (!gameSessionData.LoadGameData.DontShowBalance)
            balanceAmountText.text = NumberLocalizationHelper.FormatNumberWithCurrencyCodeAndLocale(balance);
        // Every balance, shown or hidden, is also forwarded through JSlibCaller.
        JSlibCaller.CallBalanceUpdated(balance);
    }
    
    public void UpdateTotalWin(decimal amount)
    {
        NumberLocalizationHelper.SetTextToLocalizedNumberWithCurrencyCode(totalWinText, amount);
    }
    
    /// <summary>
    /// The holder is not used; the bet manager is found in the scene, inactive ones included.
    /// </summary>
    public void ResolveReferences(IReferenceHolder holder)
    {
        _betManager = FindFirstObjectByType<BetManager>(FindObjectsInactive.Include);
    }
}
