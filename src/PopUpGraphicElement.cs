/*
 * Fades the alpha of a UI Graphic on the same object between startAlpha and maxAlpha when its
 * pop-up opens or closes. Awake applies startAlpha first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Graphic))]
public class PopUpGraphicElement : MonoBehaviour, IPopUpLogic
{
   [Range(0, 255)]public byte startAlpha = 0;
   [Range(0, 255)]public byte maxAlpha = 255;
    private Graphic graphicElement;

    public float lerpSpeed = 1f;


    private void Awake()
    {
        graphicElement = GetComponent<Graphic>();

        var color = graphicElement.color;
        // Alpha fields are bytes 0–255 while Color.a is 0–1, so each is divided by 255f; maxAlpha
        // 128 gives about 0.5.
        color.a = startAlpha/255f;
        graphicElement.color = color;
    }

    public void Open()
    {
        // Stops a running fade, so two never write alpha at once.
        StopAllCoroutines();
        StartCoroutine(LerpAlpha(startAlpha/255f, maxAlpha / 255f));
    }
    public void Close()
    {
        StopAllCoroutines();
        StartCoroutine(LerpAlpha(maxAlpha / 255f, startAlpha / 255f));
    }

    IEnumerator LerpAlpha(float start, float end)
    {
        var timeElapsed = 0f;
        // Keeps the current RGB and changes only alpha; the fade lasts about 1/lerpSpeed seconds.
        var initialColor = graphicElement.color;
        while (timeElapsed < 1f)
        {
            initialColor.a = Mathf.Lerp(start, end, timeElapsed);
            graphicElement.color = initialColor;
            timeElapsed += Time.deltaTime * lerpSpeed;
            yield return null;
        }
        initialColor.a = end;
        graphicElement.color = initialColor;
    }
}
