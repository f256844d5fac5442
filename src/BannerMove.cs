/*
 * Scrolls banner lines across the screen one at a time until told to stop. Start shows the first
 * line at x -1600 and starts a coroutine that first waits for Unity Localization to initialize.
 * The coroutine then loops: it localizes the line through the AutoLocalizer on the same text
 * object, slides the line to the mirror of the left anchor, jumps back to the anchor and loads the
 * next line. StopBannerMovement ends both the slide and the loop, after which the text is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;

public class BannerMove : MonoBehaviour
{
    [SerializeField]
    private List<string> bannerTexts;

    [SerializeField]
    public float imageHeight = 13.8f;
    public float animDuration = 3f;
    private bool stopBanner = false;
    [SerializeField]
    private TextMeshProUGUI textObject;
    [SerializeField]
    private RectTransform leftScreenAnchor;
    private int currentTextIndex;

    void Start()
    {
        if (textObject == null)
        {
            Debug.LogError("Image of Banner script must be assigned");
            throw new System.Exception("Image of Banner script must be assigned");
        }
        currentTextIndex = 0;
        // An empty bannerTexts list throws here because index 0 does not exist.
        textObject.text = bannerTexts[currentTextIndex];
        textObject.rectTransform.anchoredPosition = new Vector2(-1600f, imageHeight);
        StartCoroutine(WaitForLocalizationAndMoveTexts());
    }
    public void StopBannerMovement()
    {
        stopBanner = true;
    }
    private IEnumerator WaitForLocalizationAndMoveTexts()
    {
        while (!LocalizationSettings.InitializationOperation.IsDone)
        {
            yield return null;
        }

        while (!stopBanner)
        {
            textObject.GetComponent<AutoLocalizer>().ReplaceSelectedLocalizationsInText();

            // The target x is the left anchor's x negated. For example, an anchor at -1200 sends
            // the line to 1200.
            yield return StartCoroutine(LerpPosition(textObject.rectTransform, new Vector3(leftScreenAnchor.anchoredPosition.x * -1, imageHeight), animDuration));

            textObject.rectTransform.anchoredPosition = new Vector2(leftScreenAnchor.anchoredPosition.x, imageHeight);
            // Advances cyclically: with three lines, index 2 becomes 3 % 3 = 0. The new English
            // line is localized at the top of the next pass.
            currentTextIndex = ++currentTextIndex % bannerTexts.Count;
            textObject.text = bannerTexts[currentTextIndex];
        }
        textObject.enabled = false;
    }

    /// <summary>
    /// Stopping breaks out of the loop early, but the object is still snapped to the target.
    /// </summary>
    private IEnumerator LerpPosition(RectTransform objectToMove, Vector2 targetPosition, float duration)
    {
        float time = 0;
        Vector2 startPosition = objectToMove.anchoredPosition;

        while (time < duration)
        {
            if(stopBanner)
            {
                break;
            }
            objectToMove.anchoredPosition = Vector2.Lerp(startPosition, targetPosition, time / duration);
            time += Time.deltaTime;
            yield return null;
        }
        objectToMove.anchoredPosition = targetPosition;
    }
}
