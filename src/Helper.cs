/*
 * Coroutine helpers for UI animation that move transforms by linear interpolation, fade alpha in
 * fixed steps, turn a transform about z, and flip a card image by showing its back until the turn
 * reaches halfway. Each must be run with StartCoroutine and ends by snapping exactly to its
 * target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public static class Helper
{
    public static IEnumerator MoveFromTo(this Transform objectToMove, Vector3 a, Vector3 b, float duration, bool delay = true)
    {
        // Time.time is scaled time, so multiplying the duration by timeScale keeps the real
        // duration steady. At timeScale 2, a duration of 1 becomes 2 scaled seconds, which is
        // still 1 real second. At timeScale 0 the loop is skipped and the object jumps straight to
        // b.
        duration *= Time.timeScale;
        if (delay)
        {

            yield return new WaitForSeconds(0.2f);
        }
        float t = Time.time;
        while (Time.time - t < duration)
        {
            // x runs from 0 up to just below 1, so the assignment after the loop is what places
            // the object exactly at b.
            float x = (Time.time - t) / duration;
            objectToMove.position = Vector3.Lerp(a, b, x);
            yield return null;
        }

        objectToMove.position = b;
    }

    /// <summary>
    /// Unlike the Transform overloads, this one sets localPosition and starts at once with no wait.
    /// </summary>
    public static IEnumerator MoveFromTo(RectTransform objectToMove, Vector3 a, Vector3 b, float duration)
    {
        duration *= Time.timeScale;

        float t = Time.time;
        while (Time.time - t < duration)
        {
            float x = (Time.time - t) / duration;
            objectToMove.localPosition = Vector3.Lerp(a, b, x);
            yield return null;
        }

        objectToMove.localPosition = b;
    }

    public static IEnumerator MoveFromTo(Transform objectToMove, Vector3 a, Vector3 b, float duration, float delay)
    {
        duration *= Time.timeScale;
        // The 0.2 second base wait always comes before the extra delay.
        yield return new WaitForSeconds(0.2f + delay);

        float t = Time.time;
        while (Time.time - t < duration)
        {
            float x = (Time.time - t) / duration;
                objectToMove.position = Vector3.Lerp(a, b, x);
            yield return null;
        }

        objectToMove.position = b;
    }

    public static void HideImages(List<Image> lst)
    {
        foreach (var c in lst)
        {
            c.enabled = false;
        }

    }

    public static IEnumerator ChangeAlpha(SpriteRenderer sprite, float alphaTarget, int speed)
    {
        // The sprite only fades downward; if its alpha is already at or below the target, nothing
        // changes.
        while (sprite.color.a > alphaTarget)
        {
            // Each step removes 0.01 * speed of alpha, and Mathf.Max stops it at the target. At
            // speed 10, a fade from 1 to 0 takes 10 steps of 0.05 seconds, about half a second.
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, Mathf.Max(alphaTarget, sprite.color.a - 0.01f * speed));
            yield return new WaitForSeconds(0.05f);
        }
    }

    public static IEnumerator ChangeAlpha(Image sprite, float alphaTarget, int speed)
    {
        while (sprite.color.a > alphaTarget)
        {
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, Mathf.Max(alphaTarget, sprite.color.a - 0.01f * speed));
            yield return new WaitForSeconds(0.05f);
        }
    }

    public static IEnumerator RotateCardOvertime(Transform cardTransform, float rotationAngle, float duration)
    {
        // Only the z angle is animated, and every frame writes x and y as 0, so any x or y tilt
        // the transform had is lost.
        float startRotation = cardTransform.eulerAngles.z;
        float endRotation = startRotation + rotationAngle;
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            float currentRotation = Mathf.Lerp(startRotation, endRotation, elapsedTime / duration);
            cardTransform.rotation = Quaternion.Euler(0f, 0f, currentRotation);
            // Time.deltaTime is scaled, and unlike MoveFromTo the duration is not multiplied by
            // timeScale.
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        cardTransform.rotation = Quaternion.Euler(0f, 0f, endRotation);
    }

    public static IEnumerator RotateCard(Image card, Sprite cardBack, float rotationTime, float zRotation)
    {
        rotationTime *= Time.timeScale;

        Transform cardTransform = card.transform;
        float initialZRotation = cardTransform.eulerAngles.z;

        Sprite cardSprite = card.sprite;
        // The back shows during the first turn, and the saved face sprite returns once the card is
        // edge-on at 90 degrees.
        card.sprite = cardBack;
        AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1, 1);

        // First rotation (0 to 90 degrees)
        float duration = rotationTime * 0.3f;
        Quaternion from = cardTransform.rotation;
        // The first turn takes 30% of the time and the second turn 70%, both eased in and out by
        // the curve.
        Quaternion to = Quaternion.Euler(cardTransform.eulerAngles.x, cardTransform.eulerAngles.y + 90f, cardTransform.eulerAngles.z);

        float elapsed = 0f;

        while (elapsed < duration)
        {
            float t = curve.Evaluate(elapsed / duration);
            cardTransform.rotation = Quaternion.Slerp(from, to, t);
            elapsed += Time.deltaTime;
            yield return null;
        }

        cardTransform.rotation = to;
        card.sprite = cardSprite;

        // Second rotation (back from 90 degrees)
        duration = rotationTime * 0.7f;
        from = cardTransform.rotation;
        // The return turn also restores the z angle the card started with.
        to = Quaternion.Euler(cardTransform.eulerAngles.x, cardTransform.eulerAngles.y - 90f, initialZRotation);

        elapsed = 0f;

        while (elapsed < duration)
        {
            float t = curve.Evaluate(elapsed / duration);
            cardTransform.rotation = Quaternion.Slerp(from, to, t);
            elapsed += Time.deltaTime;
            yield return null;
        }

        cardTransform.rotation = to;
    }


}
