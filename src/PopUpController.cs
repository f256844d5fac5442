/*
 * Scales a pop-up between minSize and maxSize and passes Open and Close on to the other
 * IPopUpLogic components in its children, such as the fade elements, so the pop-up animates as
 * one. Close ends by deactivating the object.
 */
using System.Collections;
using UnityEngine;

public class PopUpController : MonoBehaviour, IPopUpLogic
{
    [Header("Size Parameters")]
    public Vector3 minSize = new(100, 100);
    public Vector3 maxSize = new(500, 500);
    public float speed = 1f;

    public void Open()
    {
        gameObject.SetActive(true);
        // Stops a close still running, which would otherwise shrink and deactivate the reopened
        // pop-up.
        StopAllCoroutines();
        StartCoroutine(OpenAnimation());
        // GetComponentsInChildren also returns this object's own components and skips inactive
        // ones, so the Equals check keeps Open from calling itself.
        var behaviours = GetComponentsInChildren<IPopUpLogic>();

        foreach (var behaviour in behaviours)
        {
            if (!behaviour.Equals(this))
                behaviour.Open();
        }
    }
    public void Close()
    {
        // Stops an open still running, so two coroutines never fight over the scale.
        StopAllCoroutines();
        StartCoroutine(CloseAnimation());
        var behaviours = GetComponentsInChildren<IPopUpLogic>();

        foreach (var behaviour in behaviours)
        {
            if (!behaviour.Equals(this))
                behaviour.Close();
        }
    }

    IEnumerator OpenAnimation()
    {
        var timeElapsed = 0f;
        while (timeElapsed < 1f)
        {
            // timeElapsed climbs from 0 to 1 at speed per second: with speed 2 the scale reaches
            // maxSize after about half a second.
            transform.localScale = Vector3.Lerp(minSize, maxSize, timeElapsed);
            timeElapsed += Time.deltaTime * speed;
            yield return null;
        }

        // Sets the exact end size, since the loop exits on the first step at or past 1 without
        // drawing it.
        transform.localScale = maxSize;
    }

    IEnumerator CloseAnimation()
    {
        var timeElapsed = 0f;
        while (timeElapsed < 1f)
        {
            transform.localScale = Vector3.Lerp(maxSize, minSize, timeElapsed);
            timeElapsed += Time.deltaTime * speed;
            yield return null;
        }

        transform.localScale = minSize;
        gameObject.SetActive(false);
    }
}
