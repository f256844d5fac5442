/*
 * Watches the bet holder buttons of one side bet's containers, which it looks up through
 * SideBetManager by twoBet. A click on any of them moves the walkthrough to the bet step unless
 * the tour is already past it. The buttons are gathered on the first enable and kept; each disable
 * removes their listeners and each enable adds them back. The menu's OnSideBetChanged event is
 * subscribed for as long as the component is enabled.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FirstSideBetStageController : WalkthroughStageController
{
    [SerializeField] string betStage;
    readonly SideBetsId twoBet;

    SideBetManager _manager;
    SideBetManager Manager
    {
        get
        {
            if (null == _manager)
            {
                // Inactive objects are included, and the search repeats on each access until
                // something is found.
                _manager = FindFirstObjectByType<SideBetManager>(FindObjectsInactive.Include);
            }
            return _manager;

        }
    }

    SideBetsMenu _menu;
    SideBetsMenu Menu
    {
        get
        {
            if (null == _menu)
            {
                _menu = FindFirstObjectByType<SideBetsMenu>(FindObjectsInactive.Include);
            }
            return _menu;
        }
    }

    WalkthroughStep _betStep;
    WalkthroughStep BetStep => _betStep ??= FindStep(betStage);

    Button[] seatButtons;

    private void OnEnable()
    {
        SubsribeToEvents();
    }

    private void OnDisable() => UnsubsribeToButtons();

    void SubsribeToEvents()
    {
        // Seat buttons are collected and subscribed once; later enables reuse the cached array
        // and subscribe its buttons again, since disable removed them.
        if (seatButtons == null) SetSeatButtons();
        else foreach (var button in seatButtons) button.onClick.AddListener(OnSeatButtonClick);
        Menu.OnSideBetChanged += OnSideBetChanged;
    }

    void UnsubsribeToButtons()
    {
        // Seat button listeners are removed on disable; the array stays cached and re-enabling
        // adds them back.
        if (seatButtons != null) foreach (var button in seatButtons) button.onClick.RemoveListener(OnSeatButtonClick);
        if (null != Menu) Menu.OnSideBetChanged -= OnSideBetChanged;
    }

    void OnSideBetChanged(SideBetsId id)
    {

    }

    void SetSeatButtons(bool subscribeToEvents = true)
    {
        var sideBetSO = Manager.GetSideBetSO(twoBet);
        // ToArray runs the Select at once, so the listeners are added while the array is built.
        seatButtons = sideBetSO.SideBetLogic.betContainers.Select(c =>
        {
            var button = c.betHolder;
            if (subscribeToEvents) button.onClick.AddListener(OnSeatButtonClick);
            return button;
        }).ToArray();
    }

    void OnSeatButtonClick()
    {
        // IsBehind is strict. With the bet step at index 6, a current index of 8 leaves the tour
        // alone, while 3 or 6 jumps to 6.
        if (!Context.IsBehind(BetStep))
        {
            Context.NextStepSpecific(BetStep);
        }
    }

}
