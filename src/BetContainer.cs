/*
 * Shows a seat's bet total as localized currency text, lights a win or lose glow sprite, and fades
 * the seat out. Callers pass totals in chip units, and BetPlaced applies StakesScreen.CurStake
 * before formatting. Subclasses can change the text pattern through GetTotalBetFormat.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization.Settings;
using Game_Engine;
using System.Collections.Generic;
using System.Collections;

public class BetContainer : MonoBehaviour 
{
    [SerializeField] protected LocalizedTextMeshPro totalBetText;
    [SerializeField] private Sprite[] glowArr;
    [SerializeField] private Image glow;
    public Button betHolder;

    private IReferenceHolder _holder;

    protected virtual string GetTotalBetFormat() => "BET: {0}";

    public void Glow(bool isWin)
    {
        if (glow == null) return;

        // Index 0 is the win sprite and index 1 covers any other result; if the chosen slot is
        // empty, the glow keeps its current sprite and visibility.
        var newGlow = isWin ? glowArr[0] : glowArr[1];
        
        if (newGlow != null)
        {
            glow.sprite = newGlow;
            glow.enabled = true;
        }
    }

    public void TurnOffGlow()
    {
        if (glow == null) return;
        glow.enabled = false;
    }

    public void LoseChips(Transform dealerChipsPos)
    {

    }

    public virtual void BetPlaced(decimal totalBet)
    {
        // The pattern is set before Format fills in the amount, so a total of 10 at stake 2 shows
        // as 20 in the local currency.
        totalBetText.EnglishText = GetTotalBetFormat();
        totalBetText.Format(NumberLocalizationHelper.FormatNumberWithCurrencyCodeAndLocale(totalBet * StakesScreen.CurStake));
    }

    public virtual void Zero()
    {
        totalBetText.EnglishText = GetTotalBetFormat();

        totalBetText.Format(NumberLocalizationHelper.FormatNumberWithCurrencyCodeAndLocale(0));
    }

    public void MoveAndCreateBetChips(decimal betPlaced, decimal currentSumInBet, Transform playerChipsPos)
    {
        
    }

    public virtual IEnumerator WinChips(decimal totalBet, Transform dealerChipsPos, Transform playerChipsPos)
    {
        yield return null;
    }

    private void DisableSideBetsToggles()
    {
        // Only active objects with this tag are found, and only their Toggle component is switched
        // off.
        var toggles = GameObject.FindGameObjectsWithTag("SideBetToggle");
        foreach (var toggle in toggles)
        {
            if (toggle.TryGetComponent(out Toggle component))
            {
                component.enabled = false;
            }
        }
    }

    private void EnableSideBetsToggles()
    {
        var toggles = GameObject.FindGameObjectsWithTag("SideBetToggle");
        foreach (var toggle in toggles)
        {
            if (toggle.TryGetComponent(out Toggle component))
            {
                component.enabled = true;
            }
        }
    }

    private void ChangeAlphaAndMove(float targetAlpha, Vector3 targetPos, Image img)
    {
    }

    public IEnumerator HideSeat()
    {
        // After a 0.4 s pause, alpha falls by 0.8 per second, so a full fade from 1 takes about
        // 1.25 s. A CanvasGroup must sit on this object.
        yield return new WaitForSeconds(.4f);

        var canvasGroup = gameObject.GetComponent<CanvasGroup>();
        float speed = 0.8f;
        while (canvasGroup.alpha > 0) 
        {
            canvasGroup.alpha -= Time.deltaTime * speed;
            yield return null;
        }
    }
}
