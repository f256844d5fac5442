/*
 * Holds only a serialized reference to an action text and has no behaviour.
 */
using BaseCode;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class BetPanelContext : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _actionText;
}
