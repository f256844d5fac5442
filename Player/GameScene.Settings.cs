using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Wiring;

/// <summary>
/// The game table's settings and screen: sound, card colours, game speed, strength meter, full
/// screen, page links, the UK clock and the canvas that follows the screen's size and orientation.
/// </summary>
public static partial class GameScene
{
    static partial void BuildSettings(Transform table)
    {
        Transform managers = table.Find("Managers");
        GameObject screen = Make("ScreenCanvas");
        RectTransform screenRect = Add<RectTransform>(screen);
        CanvasScaler scaler = Add<CanvasScaler>(screen);
        scaler.referenceResolution = new Vector2(1920, 1080);
        Add<BannerPositionManager>(screen);
        GameObject settingsCanvas = Make("SettingsCanvas", screen.transform);
        RectTransform settingsRect = Add<RectTransform>(settingsCanvas);
        // The game's canvases: the table's (the walkthrough's lies in it and turns with it) and the settings'.
        Add<RotateIFMobile>(screen)
            .Set("ChildCanvasesTransform", new[] { (RectTransform)table, settingsRect })
            .Set("ChildCanvases", new[] { table.GetComponent<Canvas>(), Add<Canvas>(settingsCanvas) })
            .Set("parentCanvas", screenRect)
            .Set("scaler", scaler);

        // The panel lies right of the table's centre, so a click on the table (at the centre) is outside it.
        GameObject panel = Make("SettingsPanel", settingsCanvas.transform, "Settings", false);
        RectTransform panelRect = Add<RectTransform>(panel);
        panelRect.anchoredPosition = new Vector2(600, 0);
        panelRect.sizeDelta = new Vector2(1000, 800);
        Add<Image>(panel);
        Add<ClickOutsidePanelDeactivator>(panel).Set("panel", panelRect).Set("gameObjectToDisable", panel);
        RectTransform settingsButton = Add<RectTransform>(TextButton("SettingsButton", settingsCanvas.transform, "Settings", () => panel.SetActive(true)).gameObject);
        settingsButton.anchoredPosition = new Vector2(-860, 480);
        Add<GenericClickSoundButton>(settingsButton.gameObject);

        // Tabs: each toggle shows its content holder, named as its page title.
        ToggleGroup tabs = Add<ToggleGroup>(Make("Tabs", panel.transform));
        Toggle settingsTab = GroupToggle("SettingsTab", tabs.transform, tabs, "Settings");
        Toggle speedTab = GroupToggle("GameSpeedTab", tabs.transform, tabs, "Game speed");
        settingsTab.isOn = true;
        GameObject settings = Make("Settings", panel.transform);
        GameObject speed = Make("Game Speed", panel.transform, active: false);
        Add<SettingPanelContent>(panel)
            .Set("homeButton", GroupToggle("HomeButton", panel.transform, null, "Home"))
            .Set("cashierButton", GroupToggle("CashierButton", panel.transform, null, "Cashier"))
            .Set("historyButton", GroupToggle("HistoryButton", panel.transform, null, "History"))
            .Set("contentHolders", new List<GameObject> { settings, speed })
            .Set("toggles", new List<Toggle> { settingsTab, speedTab })
            .Set("pageTitle", Label("PageTitle", panel.transform, "SETTINGS"))
            .Set("saveChangesButton", TextButton("SaveChangesButton", panel.transform, "Save", () => panel.SetActive(false)).gameObject);
        // Every button and toggle of the table clicks.
        foreach (Button button in table.GetComponentsInChildren<Button>(true)) Add<GenericClickSoundButton>(button.gameObject);
        foreach (Toggle toggle in table.GetComponentsInChildren<Toggle>(true).Concat(panel.GetComponentsInChildren<Toggle>(true))) Add<GenericClickSoundToggle>(toggle.gameObject);

        // The settings page: a sound menu and a display menu.
        GameObject sound = Make("Sound", settings.transform);
        GameObject display = Make("Display", settings.transform, active: false);
        Add<MenuDynamicWindow>(settings)
            .Set("windowBackground", Add<Image>(settings))
            .Set("customAlignment", true)
            .Set("menus", new[] { Menu("SoundMenuButton", "Sound", sound, settings.transform), Menu("DisplayMenuButton", "Display", display, settings.transform) });
        GameObject audio = Make("AudioSettings", sound.transform);
        Add<AudioSettingsUIGroupTag>(audio);
        Slider volume = Add<Slider>(Make("VolumeSlider", audio.transform));
        Toggle mute = Switch("SoundToggle", audio.transform);
        Add<VolumeToggleTag>(mute.gameObject);
        Add<GenericClickSoundToggle>(mute.gameObject);
        Add<SoundAgent>(Make("SoundAgent", managers)).Set("audioSlider", volume);
        Add<LoadingMusicPlayer>(Make("AmbientMusicPlayer", managers)).Set("musicNames", new[] { AudioClipNames.AmbientMusic });

        Toggle meter = Switch("StrengthMeterToggle", display.transform);
        Add<StrengthMeterSettingsToggle>(meter.gameObject).Set("_toggle", meter);
        GameObject fullScreen = Make("FullScreenSetting", display.transform);
        Toggle fullScreenToggle = Switch("FullScreenToggle", fullScreen.transform);
        // The page starts windowed; the controller only follows changes.
        fullScreenToggle.isOn = false;
        FullScreenController controller = Add<FullScreenController>(Make("FullScreenController", managers))
            .Set("fullScreenToggle", fullScreenToggle)
            .Set("settingsToggleContainer", fullScreen);
        fullScreenToggle.onValueChanged.AddListener(on => controller.OnToggleClicked());

        // Card colours: the style toggles mirror onto the deck toggles PlayingCardsLoader reads and the mini previews.
        CardsColorToggles deck = table.GetComponentInChildren<CardsColorToggles>(true);
        ToggleGroup minis = Add<ToggleGroup>(Make("MiniCards", display.transform));
        Toggle twoMini = GroupToggle("TwoColourMiniCards", minis.transform, minis, "2 colours");
        Toggle fourMini = GroupToggle("FourColourMiniCards", minis.transform, minis, "4 colours");
        twoMini.interactable = fourMini.interactable = false;
        // Both start off (the saved style is the deck toggles'), so either can be chosen after a reload.
        ToggleGroup style = Add<ToggleGroup>(Make("CardStyle", settingsCanvas.transform));
        style.allowSwitchOff = true;
        Add<CardsColorToggle>(GroupToggle("TwoColourStyle", style.transform, style, "2 colours").gameObject).Set("deckToggle", deck.TwoColorToggle).Set("miniToggle", twoMini);
        Add<CardsColorToggle>(GroupToggle("FourColourStyle", style.transform, style, "4 colours").gameObject).Set("deckToggle", deck.FourColorToggle).Set("miniToggle", fourMini);

        // Game speed: one slider per group of states; the time fastener gives the buy-in its normal speed.
        Add<GameSpeed>(Make("GameSpeed", managers))
            .Set("mainGameSlider", SpeedSlider("MainGameSpeed", speed.transform))
            .Set("sideBetsSlider", SpeedSlider("SideBetsSpeed", speed.transform))
            .Set("resultsSlider", SpeedSlider("ResultsSpeed", speed.transform));
        Add<TimeFastener>(Make("TimeFastener", managers)).Set("timeMultiplier", 1f);

        // The win title: English art for English, a localized text for the other locales.
        Transform win = table.Find("ResultPanels/PlayerResultPanel/PlayerWinResult");
        if (win != null)
        {
            GameObject title = Make("WinTitle", win);
            Add<LocalizedWinPanel>(title)
                .Set("englishPanel", Label("WinTitleArt", title.transform, "YOU WIN!").gameObject)
                .Set("foreinPanel", LocalizedText("WinTitleText", title.transform, "Win").gameObject);
        }

        GameObject clock = Make("Clock", settingsCanvas.transform, active: false);
        Add<ShowCurrentTime>(Make("CurrentTime", settingsCanvas.transform))
            .Set("clock", clock)
            .Set("currentTimeText", Label("ClockText", clock.transform, ""));
    }

    static DynamicMenu Menu(string name, string text, GameObject menu, Transform parent)
    {
        Button button = TextButton(name, parent, text, delegate { });
        Add<Image>(button.gameObject);
        return new DynamicMenu { name = text, button = button, menu = menu };
    }

    /// <summary>
    /// An on/off switch: the toggle, its sliding handle and its two labels.
    /// </summary>
    static Toggle Switch(string name, Transform parent)
    {
        Toggle toggle = Add<Toggle>(Make(name, parent));
        toggle.isOn = true;
        Add<SettingsToggle>(toggle.gameObject)
            .Set("handleImage", Add<Image>(Make("Handle", toggle.transform)))
            .Set("onText", Label("OnText", toggle.transform, "On"))
            .Set("offText", Label("OffText", toggle.transform, "Off"))
            .Set("handleX", 20f);
        return toggle;
    }

    static Slider SpeedSlider(string name, Transform parent)
    {
        Slider slider = Add<Slider>(Make(name, parent));
        slider.minValue = 0.5f;
        slider.maxValue = 3f;
        return slider;
    }
}
