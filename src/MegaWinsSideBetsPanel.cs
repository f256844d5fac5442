/*
 * Side-bet win panel. Display sets the event name and used cards, activates the panel and shows
 * the win image for the win type. The coroutines drive the Enter and Exit animations, and the
 * particle methods start or stop the matching effect. Every serialized reference other than the
 * animator must be assigned, and a WinType outside the four known values throws.
 */
using System;
using BaseCode;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using System.Collections.Generic;

public class MegaWinsSideBetsPanel : MonoBehaviour
{
    [Header("Texts")]
    [SerializeField]
    private LocalizedTextMeshPro eventNameText;

    [Header("Win Panels")]
    [SerializeField]
    private GameObject bigWinImage;
    [SerializeField]
    private GameObject superWinImage;
    [SerializeField]
    private GameObject megaWinImage;

    [Header("Particle Systems")]
    [SerializeField]
    private ParticleSystem bigWinSystem;
    [SerializeField]
    private ParticleSystem superWinSystem;
    [SerializeField]
    private ParticleSystem megaWinSystem;

    [Header("Other")]
    [SerializeField]
    private MiniHandCardsDisplayer cardsDisplayer;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private BlindScreenShinyLines shinyLines;

    public void Display(WinType winType, string eventName, Card[] usedCards)
    {
        // Set while the panel may still be inactive, so the label's localization refresh can wait
        // until it is enabled.
        eventNameText.EnglishText = eventName;
        cardsDisplayer.DisplayHand(usedCards, true);
        this.gameObject.SetActive(true);
        switch (winType)
        {
            case WinType.Normal:
                // A normal win changes no win image and starts no shiny lines.
                break;
            case WinType.Big:
                DisplayWinImage(bigWinImage);
                break;
            case WinType.Super:
                DisplayWinImage(superWinImage);
                break;
            case WinType.Mega:
                // Mega also starts the shiny lines, and ExitAnimation stops them again.
                shinyLines.Activate(1f);
                DisplayWinImage(megaWinImage);
                break;
            default:
                throw new Exception(String.Format("Didn't recognize win type: {0}", winType));
        }
    }


    public IEnumerator EnterAnimation()
    {
        // With no animator the coroutine ends at once, skipping the 1.5-second wait.
        if (animator == null) yield break;
        animator.SetTrigger("Enter");
        yield return new WaitForSeconds(1.5f);
    }

    public IEnumerator ExitAnimation()
    {
        if (animator == null) yield break;
        shinyLines.Deactivate();
        animator.SetTrigger("Exit");
        yield return new WaitForSeconds(1.5f);
    }

    public void PlayParticleSystem(WinType winType)
    {
        switch (winType)
        {
            case WinType.Normal:
                break;
            case WinType.Big:
                bigWinSystem.Play();
                break;
            case WinType.Super:
                superWinSystem.Play();
                break;
            case WinType.Mega:
                megaWinSystem.Play();
                break;
            default:
                throw new Exception(String.Format("Didn't recognize win type: {0}", winType));
        }
    }

    public void StopParticleSystems()
    {
        if (bigWinSystem.isPlaying)
            bigWinSystem.Stop();
        if (superWinSystem.isPlaying)
            superWinSystem.Stop();
        if (megaWinSystem.isPlaying)
            megaWinSystem.Stop();
    }

    public void HidePanel()
    {
        gameObject.SetActive(false);
        // Removes the mini cards shown by the last Display.
        cardsDisplayer.DestroyCards();
    }

    /// <summary>
    /// Turns all three win images off before turning the chosen one on, so only the chosen image
    /// remains visible.
    /// </summary>
    private void DisplayWinImage(GameObject image)
    {
        bigWinImage.SetActive(false);
        superWinImage.SetActive(false);
        megaWinImage.SetActive(false);
        image.SetActive(true);
    }
}
