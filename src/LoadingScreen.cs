/*
 * Drives the loading screen's progress slider and hands off to the game scene. Start raises
 * OnInitializeGameFromRGS. The launch-game response moves the slider toward 0.5. The load-game
 * response animates the slider to 0.5 and then loads the game scene additively, with activation
 * held back. When the load reaches its hold point, the slider finishes at 1, the banner stops and
 * the Play and Walkthrough buttons appear. A click then sets the walkthrough flags and lets the
 * scene activate.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Localization.Settings;

public class LoadingScreen : MonoBehaviour
{
    public float transitionTime = 1f;
    public Animator transition;

    private Slider slider;
    private AsyncOperation operation;
    private bool FinishedLoadingGame;

    /// <summary>
    /// Raised once in Start, where Invoke throws if no handler has subscribed by then.
    /// </summary>
    public EventHandler<EventArgs> OnInitializeGameFromRGS;

    [SerializeField]
    private Button playButton;
    [SerializeField]
    private Button walkthroughButton;

    private void Awake()
    {
        slider = GameObject.FindGameObjectWithTag("LoadingScreenSlider").GetComponent<Slider>();
        slider.value = 0f;
    }
    private void OnEnable()
    {
        Singleton<ConnectionManager>.Instance.OnLaunchGame += OnLaunchGame;
        Singleton<ConnectionManager>.Instance.OnLoadGame += OnLoadGame;
        Singleton<ErrorHandler>.Instance.onVerifiedRequest += OnVerifiedRequest;
    }
    private void OnDisable()
    {
        Singleton<ConnectionManager>.UnsubscribeFromEvents(() =>
        {
            Singleton<ConnectionManager>.Instance.OnLaunchGame -= OnLaunchGame;
            Singleton<ConnectionManager>.Instance.OnLoadGame -= OnLoadGame;
        });
        Singleton<ErrorHandler>.UnsubscribeFromEvents(() =>
        {
            Singleton<ErrorHandler>.Instance.onVerifiedRequest -= OnVerifiedRequest;
        });
    }

    private void Start()
    {
        OnInitializeGameFromRGS.Invoke(this, EventArgs.Empty);

        playButton.gameObject.SetActive(false);
        walkthroughButton.gameObject.SetActive(false);

        // The listeners are added now, but the buttons stay hidden until EnableStartButtons shows
        // them.
        playButton.onClick.AddListener(() => StartCoroutine(StartGame(false)));
        walkthroughButton.onClick.AddListener(() => StartCoroutine(StartGame(true)));
    }

    public void OnVerifiedRequest(object sender, RGSRequest args)
    {
        switch (args)
        {
            case RGSRequest.LaunchGame:
                break;
            case RGSRequest.LoadGame:
                break;
            case RGSRequest.PlaceBet:
                break;
            case RGSRequest.GetBalance:
                break;
            case RGSRequest.EndGame:
                break;
        }
    }

    IEnumerator LoadAsynchronously(int sceneIndex)
    {
        // Waits until no slider animation is running and Unity Localization has initialized before
        // the scene load begins.
        while (SliderCoroutineRunning)
        {
            yield return null;
        }
        while (!LocalizationSettings.InitializationOperation.IsDone)
        {
            yield return null;
        }
        operation = SceneManager.LoadSceneAsync(sceneIndex, LoadSceneMode.Additive);
        // While activation is held back, Unity stops load progress at 0.9, which is the value the
        // loop below waits for.
        operation.allowSceneActivation = false;

        while (operation.progress != 0.9f)
        {
            // Maps load progress onto the bar. For example, raw progress 0.45 gives 0.5, and the
            // slider becomes 0.55 + 0.25 = 0.8.
            float progress = Mathf.Clamp01(operation.progress / .9f);
            slider.value = 0.55f + 0.5f * progress;
            yield return null;
        }
        if(slider.value != 1f)
        {
            yield return StartCoroutine(AnimateSliderOverTime(1f, 1));
        }
        StartCoroutine(EnableStartButtons());
        FinishedLoadingGame = true;
    }

    public void OnLaunchGame(object sender, LaunchGameData args)
    {
        StartCoroutine(AnimateSliderOverTime(0.5f, 0.25f));
    }
    public void OnLoadGame(object sender, BaseCode.LoadGameResponse args)
    {
        StartCoroutine(LoadGameAndThenAssets());
    }

    private IEnumerator LoadGameAndThenAssets()
    {
        yield return StartCoroutine(AnimateSliderOverTime(0.5f, 0.5f));
        StartCoroutine(LoadAsynchronously((int)SceneCode.GameScene));
    }
    private IEnumerator EnableStartButtons()
    {
        yield return new WaitForSeconds(1f);
        FindFirstObjectByType<BannerMove>().StopBannerMovement();
        playButton.gameObject.SetActive(true);
        walkthroughButton.gameObject.SetActive(true);
    }
    /// <summary>
    /// Clicks are ignored until the scene has loaded, and also while the ErrorHandler note is
    /// frozen. Otherwise the method waits transitionTime seconds, records whether the walkthrough
    /// was chosen and lets the held scene activate.
    /// </summary>
    private IEnumerator StartGame(bool walkthrough)
    {
        if (!FinishedLoadingGame || Singleton<ErrorHandler>.Instance.NoteIsFrozen)
        {
            yield break;
        }
        yield return new WaitForSeconds(transitionTime);
        WalkthroughToggle.WalkthroughEnabled = walkthrough;
        Walkthrough.displayStartStages = walkthrough;
        operation.allowSceneActivation = true;
    }

    //Animate slider
    private bool SliderCoroutineRunning = false;
    /// <summary>
    /// Only one slider animation runs at a time, because later calls wait on
    /// SliderCoroutineRunning. Each frame lerps from the current value with a factor that grows to
    /// 1, so the last frame lands exactly on target. For example, a 0.25-second run toward 0.5 ends
    /// at 0.5.
    /// </summary>
    private IEnumerator AnimateSliderOverTime(float seconds, float target)
    {
        while (SliderCoroutineRunning)
        {
            yield return null;
        }
        SliderCoroutineRunning = true;
        float animationTime = 0;
        while (animationTime < seconds)
        {
            animationTime += Time.deltaTime;
            float lerpFactor = animationTime / seconds;

            slider.value = Mathf.Lerp(slider.value, target, lerpFactor);
            yield return null;
        }
        SliderCoroutineRunning = false;
    }
}
