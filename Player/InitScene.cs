/*
 * Builds the initialisation scene in code: a camera, a CrossSceneManager object whose children are
 * the connection, session, error, outcome, UI, language, JavaScript and resolution managers, a
 * root AudioManager with generated clips, and the loading screen. Build is the only entry point,
 * and the private helpers create the objects. Serialized fields are wired through the Wiring
 * helpers Make, Add and Set, and each Set returns the component, so a whole configuration fits in
 * one chained expression. Currencies.json and Locales.json are read from EngineHost.ResourcesPath,
 * and if either file is missing, File.ReadAllText throws and Build stops partway.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using static Wiring;

/// <summary>
/// Builder of build index 0, the initialisation scene: the loading screen and the managers that
/// CrossSceneManager keeps for the whole run. Art is blank placeholders.
/// </summary>
public static class InitScene
{
    /// <summary>
    /// Clips named here become 60-second looping clips on the music mixer. Every other
    /// AudioClipNames value becomes a half-second one-shot clip on the sounds mixer.
    /// </summary>
    static readonly AudioClipNames[] Music = { AudioClipNames.AmbientMusic, AudioClipNames.LoadingMusic1, AudioClipNames.LoadingMusic2, AudioClipNames.LoadingMusic3 };

    public static void Build()
    {
        Add<Camera>(Make("Main Camera"));

        // Managers created with cross as parent sit under the CrossSceneManager object;
        // AudioManager and the loading screen are created at the root instead.
        Transform cross = Make("CrossSceneManager").transform;
        Add<CrossSceneManager>(cross.gameObject);
        Add<ConnectionManager>(Make("ConnectionManager", cross));
        Add<GameSessionData>(Make("GameSessionData", cross));
        BuildErrorHandler(cross);
        Add<LastGameOutcomeManager>(Make("LastGameOutcomeManager", cross));
        Add<UIStateController>(Make("UIStateController", cross));
        // The currency file's text is wrapped in a TextAsset named "Currencies", so
        // LanguageManager's currencyCodeSymbolJson field receives it the way it would receive an
        // asset.
        string currencies = Path.Combine(EngineHost.ResourcesPath, "Currencies.json");
        Add<LanguageManager>(Make("LanguageManager", cross))
            .Set("currencyCodeSymbolJson", new TextAsset(File.ReadAllText(currencies)) { name = "Currencies" });
        // Each top-level property of Locales.json is one locale: its key is the code, "name" is
        // the display name, and "strings" must be an object of string pairs. If "strings" is
        // absent, the ToObject call runs on null and throws.
        foreach (JProperty locale in JObject.Parse(File.ReadAllText(Path.Combine(EngineHost.ResourcesPath, "Locales.json"))).Properties())
        {
            LocalizationSettings.AddLocale(locale.Name, (string)locale.Value["name"], locale.Value["strings"].ToObject<Dictionary<string, string>>());
        }
        Add<JavascriptHook>(Make("JavascriptHook", cross));
        Add<ResolutionChangeDetector>(Make("ResolutionChangeDetector", cross));
        // Each mixer gets one group named "Master". The group records its mixer in audioMixer, so
        // a Sound's output decides which mixer plays it.
        AudioMixer music = new AudioMixer { name = "GameMusic" }, sounds = new AudioMixer { name = "GameSounds" };
        AudioMixerGroup musicGroup = new AudioMixerGroup { name = "Master", audioMixer = music }, soundsGroup = new AudioMixerGroup { name = "Master", audioMixer = sounds };
        // One Sound is made per AudioClipNames value, in enum order, and named after that value.
        // At 44100 Hz mono, 60 * 44100 = 2,646,000 samples gives 60 s, and 44100 / 2 = 22050
        // samples gives 0.5 s.
        Add<AudioManager>(Make("AudioManager"))
            .Set("GameMusicMixer", music)
            .Set("GameSoundsMixer", sounds)
            .Set("sounds", Enum.GetValues(typeof(AudioClipNames)).Cast<AudioClipNames>().Select(clip => new Sound
            {
                fieldName = clip.ToString(),
                clip = AudioClip.Create(clip.ToString(), Music.Contains(clip) ? 60 * 44100 : 44100 / 2, 1, 44100, false),
                output = Music.Contains(clip) ? musicGroup : soundsGroup,
                loop = Music.Contains(clip),
                priority = 128,
                volume = 1f,
                pitch = 1f,
            }).ToArray());

        // The loading screen comes last and lives at the root, outside CrossSceneManager.
        BuildLoadingScreen();
    }

    /// <summary>
    /// The hierarchy is ErrorHandler &gt; ErrorCanvas &gt; NotificationPanel &gt;
    /// NotificationButton. Title and message start empty, and the button label reads "Ok".
    /// </summary>
    static void BuildErrorHandler(Transform parent)
    {
        GameObject handler = Make("ErrorHandler", parent);
        GameObject canvas = Make("ErrorCanvas", handler.transform);
        GameObject holder = Make("NotificationPanel", canvas.transform);
        GameObject button = Make("NotificationButton", holder.transform);
        // Add<Canvas> and Add<Button> inside the Set arguments both attach the component and
        // return it, so attaching and wiring happen in one step.
        Add<ErrorHandler>(handler)
            .Set("errorCanvas", Add<Canvas>(canvas))
            .Set("notifcationHolder", holder)
            .Set("notificationTitle", Text("Title", holder.transform, ""))
            .Set("notificationText", Text("Message", holder.transform, ""))
            .Set("notifcationButtonObject", button)
            .Set("button", Add<Button>(button))
            .Set("notificationButtonText", Text("Text", button.transform, "Ok"));
    }

    static void BuildLoadingScreen()
    {
        GameObject screen = Make("LoadingScreen");
        Add<Canvas>(screen);
        Add<Slider>(Make("LoadingBar", screen.transform, "LoadingScreenSlider"));
        Add<LoadingScreen>(screen)
            .Set("playButton", TextButton("PlayButton", screen.transform, "Play"))
            .Set("walkthroughButton", TextButton("TutorialButton", screen.transform, "Tutorial"));
        // All three loading tracks are also in Music, so they loop on the music mixer.
        Add<LoadingMusicPlayer>(Make("LoadingMusicPlayer", screen.transform))
            .Set("musicNames", new[] { AudioClipNames.LoadingMusic1, AudioClipNames.LoadingMusic2, AudioClipNames.LoadingMusic3 });

        GameObject banner = Make("Banner", screen.transform);
        TextMeshProUGUI bannerText = Text("BannerText", banner.transform, "");
        Add<AutoLocalizer>(bannerText.gameObject);
        // The anchor sits 1600 units left of the banner's centre, and BannerMove receives it as
        // leftScreenAnchor.
        RectTransform leftAnchor = Add<RectTransform>(Make("LeftScreenAnchor", banner.transform));
        leftAnchor.anchoredPosition = new Vector2(-1600f, 0f);
        Add<BannerMove>(banner)
            .Set("bannerTexts", new List<string> { "Four seats against the dealer", "Nine community cards", "Four side bets" })
            .Set("textObject", bannerText)
            .Set("leftScreenAnchor", leftAnchor);

        GameObject screens = Make("ExampleScreens", screen.transform);
        // The side screens are drawn at half alpha, the middle screen and glow at full.
        // Enumerable.Range(1, 3) yields sprites ExampleScreen1 to ExampleScreen3.
        ScreensSwitch screensSwitch = Add<ScreensSwitch>(screens)
            .Set("animDuration", 0.5f)
            .Set("leftScreen", Picture("LeftScreen", screens.transform, 0.5f))
            .Set("midScreen", Picture("MidScreen", screens.transform, 1f))
            .Set("rightScreen", Picture("RightScreen", screens.transform, 0.5f))
            .Set("screenGlow", Picture("ScreenGlow", screens.transform, 1f))
            .Set("exampleScreenList", Enumerable.Range(1, 3).Select(i => new Sprite { name = "ExampleScreen" + i }).ToList());
        // The arrows are wired only after screensSwitch exists, because their listeners are its
        // MoveScreensLeft and MoveScreensRight methods.
        TextButton("LeftArrow", screens.transform, "<").onClick.AddListener(screensSwitch.MoveScreensLeft);
        TextButton("RightArrow", screens.transform, ">").onClick.AddListener(screensSwitch.MoveScreensRight);

        Add<GetVersionBuild>(Text("Version", screen.transform, "").gameObject);
    }

    /// <summary>
    /// Returns the label itself, so callers can pass it straight to Set or reach its gameObject.
    /// </summary>
    static TextMeshProUGUI Text(string name, Transform parent, string text)
    {
        TextMeshProUGUI label = Add<TextMeshProUGUI>(Make(name, parent));
        label.text = text;
        return label;
    }

    /// <summary>
    /// Puts a child label named "Text" under the new object, then attaches the Button and returns
    /// the Button rather than the label.
    /// </summary>
    static Button TextButton(string name, Transform parent, string text)
    {
        GameObject go = Make(name, parent);
        Text("Text", go.transform, text);
        return Add<Button>(go);
    }

    /// <summary>
    /// The tint is white, so only the alpha changes how the image is drawn.
    /// </summary>
    static Image Picture(string name, Transform parent, float alpha)
    {
        Image image = Add<Image>(Make(name, parent));
        image.color = new Color(1f, 1f, 1f, alpha);
        return image;
    }
}
