/*
 * Keeps a set of child canvases in landscape layout whatever the screen shape. In normal mode,
 * Start centers their anchors, switches the scaler to scale with screen size and starts a
 * coroutine that polls the parent canvas size every frame. Each time that size changes, OnResize
 * checks whether the parent is taller than wide. If it is, OnResize turns each child canvas by -90
 * degrees and gives it the parent's swapped size. Debug mode only sets stretched anchors and
 * render modes and starts no polling.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RotateIFMobile : MonoBehaviour
{
    [SerializeField]
    private RectTransform[] ChildCanvasesTransform;
    [SerializeField]
    private Canvas[] ChildCanvases;
    [SerializeField]
    private RectTransform parentCanvas;
    [SerializeField]
    private CanvasScaler scaler;
    [SerializeField]
    private bool isDebug = false;
    /// <summary>
    /// Start at zero, so the first poll sees a change and lays the canvases out once, unless the
    /// parent size is itself zero.
    /// </summary>
    float LastWidth = 0;
    float LastHeight = 0;
    bool InPortrait = false;

    // Start is called before the first frame update
    void Start()
    {
        if (isDebug)
            runAsDebug();
        else
            runAsReal();
    }

    public void runAsDebug()
    {
        foreach (RectTransform childCanvasesTransform in ChildCanvasesTransform)
        {
            // Anchors span the full width and the upper half of the parent.
            childCanvasesTransform.anchorMin = new Vector2(0f, 0.5f);
            childCanvasesTransform.anchorMax = new Vector2(1f, 1f);
            childCanvasesTransform.pivot = new Vector2(0.5f, 0.5f);
            childCanvasesTransform.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        }
        GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
    }

    public void runAsReal()
    {
        Debug.Log("Start coroutine for forced landscape");
        foreach (RectTransform childCanvasesTransform in ChildCanvasesTransform)
        {
            // Anchors collapsed to one point make sizeDelta the canvas's full size, which OnResize
            // relies on when it assigns the parent's dimensions.
            childCanvasesTransform.anchorMin = new Vector2(0.5f, 0.5f);
            childCanvasesTransform.anchorMax = new Vector2(0.5f, 0.5f);
            childCanvasesTransform.pivot = new Vector2(0.5f, 0.5f);
            childCanvasesTransform.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        }
        GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
        StartCoroutine(ForceLandscape());
    }

    /// <summary>
    /// If width is smaller than height that means we are in portrait mode, then we should adjust the rotation of ui parent to -90 to view it landscape mode.
    /// At the end of this coroutine is expected to see our application in landscape mode.
    /// </summary>
    /// <returns></returns>
    IEnumerator ForceLandscape()
    {
        while (true)
        {
            if (InPortrait)
            {
                // Any change in the parent's size, such as a rotation or window resize, triggers a
                // new layout. The new size is stored for the next frame's comparison.
                if (parentCanvas.sizeDelta.x != LastWidth || parentCanvas.sizeDelta.y != LastHeight)
                {
                    OnResize();
                    LastWidth = parentCanvas.sizeDelta.x;
                    LastHeight = parentCanvas.sizeDelta.y;
                }
            }
            if (!InPortrait)
            {
                if (parentCanvas.sizeDelta.x != LastWidth || parentCanvas.sizeDelta.y != LastHeight)
                {
                    OnResize();
                    LastWidth = parentCanvas.sizeDelta.x;
                    LastHeight = parentCanvas.sizeDelta.y;
                }
            }
            yield return null;
        }
    }

    void OnResize()
    {
        Debug.Log("Resized");
        // Example: a 1080x1920 parent is portrait, so each child is set to 1920x1080 and turned
        // -90 degrees about its centered pivot, lying sideways across the screen. A square parent
        // counts as landscape.
        if (parentCanvas.sizeDelta.y > parentCanvas.sizeDelta.x)
        {
            InPortrait = true;
            // The reference resolution follows the orientation, so the Expand match mode compares
            // the screen against a shape of the same orientation.
            scaler.referenceResolution = new Vector2(1080, 1920);
            foreach (RectTransform childCanvasesTransform in ChildCanvasesTransform)
            {
                childCanvasesTransform.transform.localRotation = Quaternion.Euler(0, 0, -90);
                childCanvasesTransform.sizeDelta = new Vector2(parentCanvas.sizeDelta.y, parentCanvas.sizeDelta.x);
            }
        }
        else
        {
            InPortrait = false;
            scaler.referenceResolution = new Vector2(1920, 1080);
            foreach (RectTransform childCanvasesTransform in ChildCanvasesTransform)
            {
                childCanvasesTransform.transform.localRotation = Quaternion.Euler(0, 0, 0);
                childCanvasesTransform.sizeDelta = new Vector2(parentCanvas.sizeDelta.x, parentCanvas.sizeDelta.y);
            }
        }
    }

}
