/*
 * Exposes two inspector-assigned toggles read-only; RequireComponent keeps a ToggleGroup on the
 * same object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ToggleGroup))]
public class CardsColorToggles : MonoBehaviour
{
    [SerializeField] Toggle _fourColorToggle;
    [SerializeField] Toggle _twoColorToggle;

    public Toggle FourColorToggle => _fourColorToggle;
    public Toggle TwoColorToggle => _twoColorToggle;
}
