/*
 * Hides every seat's add-to-buy-in object while the side-bets menu shows a bet that calls for it,
 * and shows them again otherwise. Awake finds the seats context and the menu in the scene,
 * including inactive objects. It wires the open and close buttons and subscribes to the menu's
 * buy-in event, which OnDestroy removes again. Opening the menu hides the objects and closing it
 * shows them. A bet change either shows them all because the banner closed, or hides or shows them
 * depending on which side bet is current.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeatsAddToBuyInHider : MonoBehaviour
{
    [SerializeField] Button[] sideBetsOpenButtons;
    [SerializeField] Button sideBetsCloseButton;
    AllSeatsContext allSeats;

    SideBetsMenu menu;

    void Awake()
    {
        allSeats = FindFirstObjectByType<AllSeatsContext>(FindObjectsInactive.Include);
        menu = FindFirstObjectByType<SideBetsMenu>(FindObjectsInactive.Include);

        foreach (var sideBetsOpenButton in sideBetsOpenButtons)
        {
            sideBetsOpenButton.onClick.AddListener(OnSideBetsOpenButtonClick);
        }

        sideBetsCloseButton.onClick.AddListener(OnSideBetsCloseButtonClick);
        menu.OnCurrentBetChangedBuyin += OnCurrentBetChangedBuyin;
    }

    void OnDestroy()
    {
        menu.OnCurrentBetChangedBuyin -= OnCurrentBetChangedBuyin;
    }

    void OnSideBetsOpenButtonClick()
    {
        SetSeatsButtonsState(false);
    }

    void OnSideBetsCloseButtonClick()
    {
        SetSeatsButtonsState(true);
    }

    /// <summary>
    /// closedBanner is checked first, so when it is true the seats are shown whatever id comes with
    /// it, and that id never reaches the switch.
    /// </summary>
    void OnCurrentBetChangedBuyin(SideBetsId id, bool closedBanner)
    {
        if (closedBanner)
        {
            SetSeatsButtonsState(true);
            return;
        }

        switch (id)
        {
            case SideBetsId.TwoBet:
            case SideBetsId.ThreeBet:
                SetSeatsButtonsState(false);
                break;
            case SideBetsId.ThreeCardCombo:
            case SideBetsId.NineCardComboBet:
                SetSeatsButtonsState(true);
                break;
            default:
                // Any id other than the four listed, None included, throws here.
                throw new System.Exception($"Invalid side bet id: {id}");
        }
    }

    private void SetSeatsButtonsState(bool active)
    {
        foreach (var seat in allSeats.seats)
        {
            seat.addToBuyIn.SetActive(active);
        }
    }
}
