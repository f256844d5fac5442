/*
 * Shared base for the result panels: subclasses pass a result string through SplitCardsString to
 * get a short hand name, show it with SetText, and call DisplayWinTitle so that only the matching
 * win title stays visible. Title toggles skip unassigned titles, and HidePanel deactivates the
 * panel and removes the mini cards.
 */
using TMPro;
using UnityEngine;

public abstract class BaseResultPanel : MonoBehaviour
{
    [Header("Win Panels")]
    public GameObject bigWin;
    public GameObject megaWin;
    public GameObject superWin;
    public GameObject normalWin;

    /// <summary>
    /// Found once in Awake, inactive objects included.
    /// </summary>
    protected GameSessionData gameSessionData;

    [Header("Mini hand cards")]
    public MiniHandCardsDisplayer handCardsDisplayer;

    [Header("Texts")]
    public LocalizedTextMeshPro handTypeText;

    [Header("Animator")]
    public Animator animator;

    private void Awake()
    {
        gameSessionData = GameObject.FindFirstObjectByType<GameSessionData>(FindObjectsInactive.Include);
    }

    public void HidePanel()
    {
        gameObject.SetActive(false);
        if(handCardsDisplayer != null)
        {
            handCardsDisplayer.DestroyCards();
        }
    }

    protected string SplitCardsString(string cardsString)
    {
        // Keeps the text before the first ':' and then before the first " of", so for example
        // "Pair of Kings: ..." gives "Pair"; a string with neither marker comes back whole.
        var handString = cardsString.Split(':', System.StringSplitOptions.None)[0].Split(" of", System.StringSplitOptions.None)[0];
        // Cutting at " of" turns "Three of a kind" into "Three", so that one case is given back
        // its full name, compared without regard to case.
        if(handString.ToLower()=="three")
            handString = "Three of a kind";
        return handString;
    }

    /// <summary>
    /// The text object, and its parent when modifyParent is true, is activated before EnglishText
    /// is set, because LocalizedTextMeshPro refreshes at once only when active in the hierarchy and
    /// otherwise waits for its OnEnable.
    /// </summary>
    protected void SetText(LocalizedTextMeshPro textObject, string englishText, bool modifyParent = false)
    {
        if (modifyParent)
        {
            textObject.transform.parent.gameObject.SetActive(true);
        }
        textObject.gameObject.SetActive(true);
        textObject.enabled = true;
        textObject.EnglishText = englishText;
        // An empty string hides the label, and its parent when modifyParent is true, instead of
        // showing a blank line.
        if (englishText.Equals(""))
        {
            if (modifyParent)
            {
                textObject.transform.parent.gameObject.SetActive(false);
            }
            textObject.gameObject.SetActive(false);
        }
    }

    public virtual void HideWinTitle()
    {
        SetImageIfValid(normalWin, false);
        SetImageIfValid(bigWin, false);
        SetImageIfValid(superWin, false);
        SetImageIfValid(megaWin, false);
        
    }

    /// <summary>
    /// Any unlisted WinType falls back to the normal title.
    /// </summary>
    public virtual void DisplayWinTitle(WinType winType)
    {
        switch (winType)
        {
            case WinType.Normal:
                DisplayNormalWin();
                break;
            case WinType.Big:
                DisplayBigWin();
                break;
            case WinType.Super:
                DisplaySuperWin();
                break;
            case WinType.Mega:
                DisplayMegaWin();
                break;
            default:
                DisplayNormalWin();
                break;
        }
    }

    protected void DisplayNormalWin()
    {
        SetImageIfValid(normalWin, true);
        SetImageIfValid(bigWin, false);
        SetImageIfValid(superWin, false);
        SetImageIfValid(megaWin, false);
    }

    protected void DisplayBigWin()
    {
        SetImageIfValid(normalWin, false);
        SetImageIfValid(bigWin, true);
        SetImageIfValid(superWin, false);
        SetImageIfValid(megaWin, false);
    }

    protected void DisplaySuperWin()
    {
        SetImageIfValid(normalWin, false);
        SetImageIfValid(bigWin, false);
        SetImageIfValid(superWin, true);
        SetImageIfValid(megaWin, false);
    }

    protected void DisplayMegaWin()
    {
        SetImageIfValid(normalWin, false);
        SetImageIfValid(bigWin, false);
        SetImageIfValid(superWin, false);
        SetImageIfValid(megaWin, true);
    }

    private void SetImageIfValid(GameObject image, bool active)
    {
        if (image != null)
            image.SetActive(active);
    }
}
