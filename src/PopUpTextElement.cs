/*
 * Fades a TextMeshProUGUI's alpha between startAlpha and maxAlpha when a pop-up's Open or Close
 * reaches it; Awake applies startAlpha first.
 */
using System.Collections;
using TMPro;
using UnityEngine;
[RequireComponent(typeof(TextMeshProUGUI))]
public class PopUpTextElement : MonoBehaviour, IPopUpLogic
{
    [Range(0, 255)] public byte startAlpha = 0;
    [Range(0, 255)] public byte maxAlpha = 255;
    /// <summary>
    /// The lerp factor at which a fade ends.
    /// </summary>
    const float LERP_END_VALUE = 1f;
    private TextMeshProUGUI tmpElement;
    public float lerpSpeed = 1f;


    private void Awake()
    {
        tmpElement = GetComponent<TextMeshProUGUI>();

        var color = tmpElement.color;
        // Byte alpha is scaled to Color.a's 0–1 range; the defaults 0 and 255 give fully clear and
        // fully opaque text.
        color.a = startAlpha / 255f;
        tmpElement.color = color;
    }

    public void Open()
    {
        // Stops a running fade, so two never write alpha at once.
        StopAllCoroutines();
        StartCoroutine(LerpAlpha(startAlpha / 255f, maxAlpha / 255f));
    }
    public void Close()
    {
        StopAllCoroutines();
        StartCoroutine(LerpAlpha(maxAlpha / 255f, startAlpha / 255f));
    }

    IEnumerator LerpAlpha(float start, float end)
    {
        var timeElapsed = 0f;
        // Only alpha changes; the text's RGB at the start of the fade is kept. With lerpSpeed 0.5
        // the fade runs about two seconds.
        var initialColor = tmpElement.color;
        while (timeElapsed < LERP_END_VALUE)
        {
            initialColor.a = Mathf.Lerp(start, end, timeElapsed);
            tmpElement.color = initialColor;
            timeElapsed += Time.deltaTime * lerpSpeed;
            yield return null;
        }
        // Writes the end alpha exactly, as the loop exits before drawing a factor of 1.
        initialColor.a = end;
        tmpElement.color = initialColor;
    }

}
