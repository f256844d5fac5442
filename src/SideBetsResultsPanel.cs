/*
 * Fills in and shows a results panel for one side bet. DisplayWin switches to the win view, shows
 * one of four tier images and writes the bet name, multiplier, currency total and event text. The
 * DisplayLose overloads switch to the lose view with the bet name and, in the second overload, a
 * seat list. Bet names come from the SideBetManager set in ResolveReferences, which must run
 * before any Display call. EnterAnimation and ExitAnimation drive the Animator, and Hide
 * deactivates the object.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SideBetsResultsPanel : MonoBehaviour, IReferenceRequest
{
    [Header("Texts")]
    [SerializeField] private LocalizedTextMeshPro loseTitleText;
    [SerializeField] private LocalizedTextMeshPro winTitleText;
    [SerializeField] private LocalizedTextMeshPro winText;
    [SerializeField] private LocalizedTextMeshPro eventNameText;
    [SerializeField] private TextMeshProUGUI totalWinText;
    [SerializeField] private GameObject winSeatText;
    [SerializeField] private GameObject loseSeatText;
    [Header("Win Images")]
    [SerializeField] private GameObject normalWin;
    [SerializeField] private GameObject bigWin;
    [SerializeField] private GameObject superWin;
    [SerializeField] private GameObject megaWin;

    [Space(15)]
    [SerializeField] private Animator animator;

    private SideBetManager sideBetsManager;

    [Header("Particle Systems")]
    public ParticleSystem playerHandParticleSystem;

    [Header("Panels")]
    [SerializeField] private GameObject winPanel;
    [SerializeField] private GameObject losePanel;

    /// <summary>
    /// seatText only decides whether winSeatText is visible; its content is not written here.
    /// </summary>
    public void DisplayWin(WinType winType, SideBetsId sideBetId, string winText,
        string seatText, decimal totalWin, decimal multiplier)
    {

        // Only the exact empty string hides the seat line; a null seatText shows it.
        if (seatText == "")
        {
            winSeatText.SetActive(false);
        }
        else
        {
            winSeatText.SetActive(true);
        }

        losePanel.SetActive(false);
        winPanel.SetActive(true);
        gameObject.SetActive(true);

        DisplayWinImage(winType);

        winTitleText.EnglishText = sideBetsManager.GetSideBetSO(sideBetId).betName;
        this.winText.EnglishText = "WIN {0}";
        // Trailing zeros are dropped, so 5.00 gives "5X" and 2.05 stays "2.05X". The decimal
        // string follows the current culture.
        this.winText.Format(multiplier.ToString("G29") + "X");
        totalWinText.text = NumberLocalizationHelper.FormatNumberWithCurrencyCodeAndLocale(totalWin);
        // The winText parameter, not the field of the same name, becomes the event name line.
        eventNameText.EnglishText = winText;

        if (playerHandParticleSystem != null)
        {
            playerHandParticleSystem.Play();
        }
    }

    /// <summary>
    /// The lose seat text keeps whatever content it already had.
    /// </summary>
    public void DisplayLose(SideBetsId sideBetId, string seatText)
    {
        if (seatText == "")
        {
            loseSeatText.SetActive(false);
        }
        else
        {
            loseSeatText.SetActive(true);
        }
        losePanel.SetActive(true);
        winPanel.SetActive(false);
        gameObject.SetActive(true);

        loseTitleText.EnglishText = sideBetsManager.GetSideBetSO(sideBetId).betName;
    }

    /// <summary>
    /// Seats are zero-based and shown one-based, joined with a bare comma: seats 0 and 2 give
    /// "Seats: 1,3". An empty list returns before anything changes, so the panel stays as it was.
    /// </summary>
    public void DisplayLose(SideBetsId sideBetId, params int[] losingSeats)
    {
        LocalizedTextMeshPro localizedTextMeshProinSeats = loseSeatText.GetComponent<LocalizedTextMeshPro>();

        // The three- and nine-card combo bets use the "Bet:" label for any count; other bets
        // choose "Seat:" or "Seats:" by count.
        if (sideBetId == SideBetsId.ThreeCardCombo || sideBetId == SideBetsId.NineCardComboBet)
        {
            if( losingSeats.Length == 0)
            {
                return;
            }

            if (losingSeats.Length == 1)
            {
                localizedTextMeshProinSeats.EnglishText = "Bet: {0}";
            }
            else
            {
                localizedTextMeshProinSeats.EnglishText = "Bet: {0}";
            }

        }
        else
        {
            if (losingSeats.Length == 0)
           {
                return;
            }
            
            if (losingSeats.Length == 1)
            {
                localizedTextMeshProinSeats.EnglishText = "Seat: {0}";
            }
            else
            {
                localizedTextMeshProinSeats.EnglishText = "Seats: {0}";
            }
        }


        localizedTextMeshProinSeats.Format(string.Join(",", losingSeats.Select(a => a + 1)));

        losePanel.SetActive(true);
        winPanel.SetActive(false);
        gameObject.SetActive(true);

        loseTitleText.EnglishText = sideBetsManager.GetSideBetSO(sideBetId).betName;
    }

    /// <summary>
    /// All four images are hidden first so only one remains visible; an unknown WinType throws
    /// after they are already hidden.
    /// </summary>
    public void DisplayWinImage(WinType winType)
    {
        normalWin.SetActive(false);
        bigWin.SetActive(false);
        superWin.SetActive(false);
        megaWin.SetActive(false);

        switch (winType)
        {
            case WinType.Normal:
                normalWin.SetActive(true);
                break;
            case WinType.Big:
                bigWin.SetActive(true);
                break;
            case WinType.Super:
                superWin.SetActive(true);
                break;
            case WinType.Mega:
                megaWin.SetActive(true);
                break;
            default:
                throw new System.Exception($"Didn't recognize win type: {winType}");
        }
    }

    public void EnterAnimation(bool isWin)
    {
        // The Animator controller must define the "play" trigger, the "isWin" bool and the "exit"
        // trigger used here.
        animator.SetTrigger("play");
        animator.SetBool("isWin", isWin);
    }

    public void ExitAnimation()
    {
        animator.SetTrigger("exit");
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ResolveReferences(IReferenceHolder holder)
    {
        sideBetsManager = holder.RequestReference<SideBetManager>();
    }
}
