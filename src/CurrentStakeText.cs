/*
 * On each enable, shows the current stake with its currency code, adding '=' in front after
 * formatting.
 */
using BaseCode;
using TMPro;
using UnityEngine;

public class CurrentStakeText : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI stakeText;
    private void OnEnable()
    {
        NumberLocalizationHelper.SetTextToLocalizedNumberWithCurrencyCode(stakeText, StakesScreen.CurStake);
        stakeText.text = "=" + stakeText.text;
    }
}
