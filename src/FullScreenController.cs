/*
 * Keeps a settings toggle in step with browser fullscreen state through the FullscreenWebGL
 * plugin. When fullscreen is unsupported, the toggle's container is destroyed. Otherwise a
 * fullscreen-change subscription sets the toggle from the actual state. OnToggleClicked alternates
 * between enter and exit requests using its own flag. Each request's callback sets the toggle only
 * when the plugin reports OK.
 */
using UnityEngine;
using MarksAssets.FullscreenWebGL;
using UnityEngine.UI;

public class FullScreenController : MonoBehaviour
{
    bool inFullScreen=false;
    [SerializeField] Toggle fullScreenToggle;
    [SerializeField]GameObject settingsToggleContainer;
    
    void Start()
    {
        if (FullscreenWebGL.isFullscreenSupported())
        {
            FullscreenWebGL.subscribeToFullscreenchangedEvent();
            // Reads the real state on every change, so fullscreen changes not started here also
            // update the toggle.
            FullscreenWebGL.onfullscreenchange += () =>
            {
                if (FullscreenWebGL.isFullscreen())
                {
                    fullScreenToggle.isOn = true;
                }
                else
                {
                    fullScreenToggle.isOn = false;
                }
            };
        }
        else
        {
            Destroy(settingsToggleContainer);
        }
    }
    
    public void OnToggleClicked()
    {
        if (!inFullScreen)
            EnterFullSCreen();
        else
            ExitFullSCreen();

        // The flag flips right after the request is sent, whatever status the callback later
        // reports.
        inFullScreen = !inFullScreen;
    }
    
    public void EnterFullSCreen()
    {
        FullscreenWebGL.requestFullscreen((FullscreenWebGL.status stat) =>
        {
            if (stat == FullscreenWebGL.status.OK)
            {
                fullScreenToggle.isOn = true;
            }
        },
        FullscreenWebGL.navigationUI.hide
        );
    }
    public void ExitFullSCreen()
    {
        FullscreenWebGL.exitFullscreen((FullscreenWebGL.status stat) =>
        {
            if (stat == FullscreenWebGL.status.OK)
            {
                fullScreenToggle.isOn = false;
            }
        }
        );
    }
}
