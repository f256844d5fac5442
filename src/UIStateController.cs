/*
 * Pauses and resumes the whole UI. Pausing stops game time, makes interactable buttons
 * non-interactable, and disables the first active scroll rect and every slider; resuming reverses
 * this. PauseUI and ResumeUI raise events, and while enabled the controller subscribes its own
 * Pause and Resume to them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIStateController : Singleton<UIStateController>
{
    /// <summary>
    /// Static, so it can be read without the singleton instance; true from Pause until Resume.
    /// </summary>
    public static bool IsPaused; 

    /// <summary>
    /// What Pause changed: the buttons it made non-interactable and the time scale it stopped.
    /// </summary>
    private readonly List<Button> pausedButtons = new List<Button>();
    private float timeScaleBeforePause = 1;
    
    public event EventHandler OnPauseUI;
    public event EventHandler OnResumeUI;

    private void OnEnable()
    {
        OnPauseUI += Pause;
        OnResumeUI += Resume;
    }

    private void OnDisable()
    {
        OnPauseUI -= Pause;
        OnResumeUI -= Resume;
    }

    public void PauseUI()
    {
        OnPauseUI(this, EventArgs.Empty);
    }

    public void ResumeUI()
    {
        OnResumeUI(this, EventArgs.Empty);
    }

    private void Pause(object sender, EventArgs args)
    {
        // Saving only on the first pause keeps a second pause from recording the zero time scale:
        // at scale 1, two pauses followed by Resume still restore 1.
        if (!IsPaused)
            timeScaleBeforePause = Time.timeScale;
        IsPaused = true;
        Time.timeScale = 0; 
        
        foreach (var button in FindObjectsByType<Button>(FindObjectsInactive.Include, FindObjectsSortMode.None))
        {
            // Only buttons that are still interactable are recorded, so a repeated pause adds
            // none, and buttons that were off before pausing stay off after Resume.
            if (button.interactable)
                pausedButtons.Add(button);
            button.interactable = false;
        }

        var scrollRect = FindFirstObjectByType<ScrollRect>();
        if (scrollRect != null)
            scrollRect.enabled = false;

        foreach (var slider in FindObjectsByType<Slider>(FindObjectsInactive.Include, FindObjectsSortMode.None))
        {
            slider.enabled = false;
        }
    }
    
    private void Resume(object sender, EventArgs args)
    {
        IsPaused = false;
        Time.timeScale = timeScaleBeforePause; 
        
        // Only the buttons that Pause made non-interactable become interactable again.
        foreach (var button in FindObjectsByType<Button>(FindObjectsInactive.Include, FindObjectsSortMode.None))
        {
            if (pausedButtons.Contains(button))
                button.interactable = true;
        }
        pausedButtons.Clear();

        var scrollRect = FindFirstObjectByType<ScrollRect>();
        if (scrollRect != null)
            scrollRect.enabled = true;

        // Every slider is re-enabled, including any that were disabled before the pause.
        foreach (var slider in FindObjectsByType<Slider>(FindObjectsInactive.Include, FindObjectsSortMode.None))
        {
            slider.enabled = true;
        }
    }
}
