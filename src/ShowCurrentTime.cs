/*
 * Shows a 24-hour local clock only under UK regulation. It counts as UK if the launch data, the
 * load-data flag or the load data's regulation settings say so. OnEnable makes this choice, and
 * ShowOrHideClock can be called again to redo it. Showing starts a coroutine that refreshes the
 * text every second, and hiding stops it.
 */
using System;
using System.Collections;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class ShowCurrentTime : MonoBehaviour
{
    [SerializeField] [CanBeNull] private TextMeshProUGUI currentTimeText;
    [SerializeField] [CanBeNull] private GameObject clock;
    private bool showClock;
    private Coroutine clockCoroutine;
    private GameSessionData gameSessionData;
    private void Awake()
    {
        gameSessionData = FindFirstObjectByType<GameSessionData>(FindObjectsInactive.Include);
    }

    private void OnEnable()
    {
        ShowOrHideClock();
    }
    
    public void ShowOrHideClock()
    {
        var launchGameData = gameSessionData.LaunchGameData;
        var loadGameData = gameSessionData.LoadGameData;
        if ((launchGameData.RegulationType == regulationType.UK || loadGameData.UkRegulations || loadGameData.RegulationSettings.RegulationId == regulationType.UK))
            ShowClock();
        else
            DisableClock();
    }

    void ShowClock()
    {
        Debug.Log("Showing Clock");
        clock.SetActive(true);
        showClock = true;
        clockCoroutine = StartCoroutine(UpdateClock());
    }

    void DisableClock()
    {
        Debug.Log("Hiding CLock");
        clock.SetActive(false);
        showClock = false;
        if(clockCoroutine != null)
        {
            StopCoroutine(clockCoroutine);
            clockCoroutine = null;
        }
    }

    private IEnumerator UpdateClock()
    {
        while (showClock)
        {
            currentTimeText.text = System.DateTime.Now.ToString("HH:mm");
            // Real-time waiting keeps the clock ticking while Time.timeScale is zero, such as
            // during a UI pause.
            yield return new WaitForSecondsRealtime(1f);
        }
    }
}
