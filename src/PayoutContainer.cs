/*
 * Fills one payout row from a SideBetPayout. The multiplier is passed through TryLocalizingText
 * and prefixed with "X", so a multiplier of 50 yields "X" plus the localized "50".
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public class PayoutContainer : MonoBehaviour
{
    [SerializeField]LocalizedTextMeshPro multiplier;
    [SerializeField] LocalizedTextMeshPro description;
    [SerializeField] Image background;

    public void SetContainer(SideBetPayout payout)
    {
        multiplier.EnglishText = "X" + LocalizationHelper.TryLocalizingText(payout.Multiplier.ToString());
        description.EnglishText = payout.Description;
        background.sprite = payout.background;
    }
}
