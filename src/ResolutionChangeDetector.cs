/*
 * Polls the screen size every frame and raises the static ResolutionChanged event whenever the
 * width or the height differs from the last size seen. Start records the first size, so the size
 * at startup does not raise the event.
 */
using UnityEngine;

public class ResolutionChangeDetector : Singleton<ResolutionChangeDetector>
{
    public static event System.Action ResolutionChanged;

    private Vector2Int lastResolution;

    void Start()
    {
        lastResolution = new Vector2Int(Screen.width, Screen.height);
    }

    void Update()
    {
        Vector2Int currentResolution = new Vector2Int(Screen.width, Screen.height);
        // Vector2Int compares both components, so a change in width alone or height alone is
        // enough to raise the event.
        if (currentResolution != lastResolution)
        {
            lastResolution = currentResolution;
            OnResolutionChanged();
        }
    }

    void OnResolutionChanged()
    {
        ResolutionChanged?.Invoke();  // Invoke the event
    }
}
