/*
 * Blind bet result panel: Display fills the hand-type label and mini cards and activates the
 * panel, the animation coroutines fire animator triggers and then wait, and the particle methods
 * start or stop the effect that matches the win type.
 */
using System.Collections;
using UnityEngine;

public class BlindResultPanel : BaseResultPanel
{
    [Header("Particle Systems")]
    [SerializeField]
    private ParticleSystem bigWinSystem;
    [SerializeField]
    private ParticleSystem superWinSystem;
    [SerializeField]
    private ParticleSystem megaWinSystem;

    [Header("Effects")]
    [SerializeField]
    private BlindScreenShinyLines shinyLines;

    /// <summary>
    /// Callers can yield on this coroutine, which holds them for 1.5 seconds after the trigger.
    /// </summary>
    public IEnumerator EnterAnimation()
    {
        animator.SetTrigger("Enter");
        yield return new WaitForSeconds(1.5f);
    }

    public IEnumerator ExitAnimation()
    {
        animator.SetTrigger("Exit");
        yield return new WaitForSeconds(1.5f);
        // The shiny lines are turned off only after the 1.5-second exit wait.
        shinyLines.Deactivate();
    }

    public void Display(string cardsString, BaseCode.Card[] playerCards)
    {
        SetText(handTypeText, SplitCardsString(cardsString), false);
        handCardsDisplayer.DisplayHand(playerCards, false);
        // Activated last, so if the panel was inactive the label's localization refresh waits for
        // its OnEnable.
        this.gameObject.SetActive(true);
    }

    public void PlayParticleSystem(WinType winType)
    {
        switch (winType)
        {
            case WinType.Normal:
                break;
            case WinType.Big:
                if (bigWinSystem != null) bigWinSystem.Play();
                shinyLines.Deactivate();
                break;
            case WinType.Super:
                if (superWinSystem != null) superWinSystem.Play();
                shinyLines.Deactivate();
                break;
            case WinType.Mega:
                if (megaWinSystem != null) megaWinSystem.Play();
                // Only the mega win turns the shiny lines on; big and super turn them off, and
                // normal leaves them as they are.
                shinyLines.Activate(0f);
                break;
            default:
                break;
        }
    }

    public void StopParticleSystem()
    {
        if (bigWinSystem != null && bigWinSystem.isPlaying)
            bigWinSystem.Stop();
        if (superWinSystem != null && superWinSystem.isPlaying)
            superWinSystem.Stop();
        if (megaWinSystem != null && megaWinSystem.isPlaying)
            megaWinSystem.Stop();
    }
}
