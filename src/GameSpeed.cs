/*
 * Lets three sliders set the playback speed of the main game states, the side bet states and the
 * results state. The speeds are static, so they carry over to any later instance, and each slider
 * change stores its value and reapplies all three groups. UpdateStatesSpeeds sets each state's
 * CustomTimeScale and calls UpdateTImeScale, which writes the global Time.timeScale, so after a
 * full update it holds the results speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSpeed : MonoBehaviour
{
    static float mainGameSpeed = 1.5f;
    static float sideBetsSpeed = 1.7f;
    static float resultsSpeed  = 1.6f;

    GameStateFactory gameStateFactory;
    System.Collections.Generic.List<BaseGameState> sideBetsStates;
    System.Collections.Generic.List<BaseGameState> mainGameStates;
    BaseGameState resultsState;

    [SerializeField] private Slider mainGameSlider;
    [SerializeField] private Slider sideBetsSlider;
    [SerializeField] private Slider resultsSlider;

    void Start()
    {
        gameStateFactory = FindFirstObjectByType<GameStateFactory>();
        sideBetsStates   = gameStateFactory.GetSideBetsStates();
        mainGameStates   = gameStateFactory.GetMainGameStates();
        resultsState     = gameStateFactory.Results();

        // Assigned before the listener is added, so the initial value does not call the handler.
        mainGameSlider.value = mainGameSpeed;
        mainGameSlider.onValueChanged.AddListener(OnMainGameSpeedSliderChanged);

        sideBetsSlider.value = sideBetsSpeed;
        sideBetsSlider.onValueChanged.AddListener(OnSideBetsSpeedSliderChanged);

        resultsSlider.value = resultsSpeed;
        resultsSlider.onValueChanged.AddListener(OnResultsSpeedSliderChanged);

        UpdateStatesSpeeds();
    }

    public void OnMainGameSpeedSliderChanged(float value)
    {
        mainGameSpeed = value;
        UpdateStatesSpeeds();
    }

    public void OnSideBetsSpeedSliderChanged(float value)
    {
        sideBetsSpeed = value;
        UpdateStatesSpeeds();
    }

    public void OnResultsSpeedSliderChanged(float value)
    {
        resultsSpeed = value;
        UpdateStatesSpeeds();
    }

    private void UpdateStatesSpeeds()
    {
        foreach (BaseGameState mainGameState in mainGameStates)
        {
            mainGameState.CustomTimeScale = mainGameSpeed;
            mainGameState.UpdateTImeScale();
        }

        foreach (BaseGameState sideBetState in sideBetsStates)
        {
            sideBetState.CustomTimeScale = sideBetsSpeed;
            sideBetState.UpdateTImeScale();
        }

        resultsState.CustomTimeScale = resultsSpeed;
        resultsState.UpdateTImeScale();

        // Writing back the value the slider already holds does not raise onValueChanged again.
        mainGameSlider.value  = mainGameSpeed;
        sideBetsSlider.value = sideBetsSpeed;
        resultsSlider.value   = resultsSpeed;
    }
}
