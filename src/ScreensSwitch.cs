/*
 * Runs a three-slot carousel of example screenshots, with a glow behind the middle one. The
 * sprites sit in a circular linked list, and activeScreensArr holds the nodes shown left, middle
 * and right. A move slides the three Images into each other's places over animDuration and changes
 * the window and one sprite halfway through. At the end the Images snap back to their original
 * slots and all three sprites are reassigned, so each Image returns to the same slot after every
 * move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class LinkedListExtentions
{
    /// <summary>
    /// Wraps around the ends: the node after Last is First, and the node before First is Last. In a
    /// one-item list, both return that same node.
    /// </summary>
    public static LinkedListNode<T> NextCircular<T>(this LinkedListNode<T> node, LinkedList<T> linkedList) => node.Next ?? linkedList.First;
    public static LinkedListNode<T> PreviousCircular<T>(this LinkedListNode<T> node, LinkedList<T> linkedList) => node.Previous ?? linkedList.Last;
}
public class ScreensSwitch : MonoBehaviour
{
    [Header("Change Screen animation")]
    [SerializeField]
    private float animDuration;

    [Header("Example Screens Properties")]
    [SerializeField]
    private Image leftScreen;
    [SerializeField]
    private Image midScreen;
    [SerializeField]
    private Image rightScreen;
    [SerializeField]
    private Image screenGlow;

    /// <summary>
    /// Rest positions, scales and side alpha are read from the scene in Awake, and every move ends
    /// by restoring them.
    /// </summary>
    private Vector3 leftScreenPosition;
    private Vector3 rightScreenPosition;
    private Vector3 midScreenPosition;

    private float sidesAlpha;
    private float sidesScale;
    private float midScale;

    [SerializeField]
    private List<Sprite> exampleScreenList;
    private LinkedList<Sprite> screensLinkedList;
    /// <summary>
    /// Nodes for the left, middle and right slots, in that order. They stay null until the first
    /// window is built.
    /// </summary>
    private LinkedListNode<Sprite>[] activeScreensArr = new LinkedListNode<Sprite>[3];

    void Awake()
    {
        // With fewer than three sprites, the window repeats sprites. For example, two sprites A
        // and B give A, B, A, and one sprite fills all three slots.
        if (exampleScreenList == null || exampleScreenList.Count == 0)
        {
            Debug.LogError("Example screens length must be atleast 1");
            throw new Exception("Example screens length must be atleast 1");
        }
        screensLinkedList = new LinkedList<Sprite>(exampleScreenList);

        // The first call builds the window from the list's first three nodes, giving A, B, C for a
        // list A, B, C, D.
        NextExampleScreen();
        UpdateSprites();
        leftScreenPosition = leftScreen.rectTransform.anchoredPosition;
        midScreenPosition = midScreen.rectTransform.anchoredPosition;
        rightScreenPosition = rightScreen.rectTransform.anchoredPosition;
        sidesAlpha = leftScreen.color.a;
        sidesScale = leftScreen.transform.localScale.x;
        midScale = midScreen.transform.localScale.x;
    }
    void NextExampleScreen()
    {
        if (activeScreensArr[0] == null)
        {
            activeScreensArr[0] = screensLinkedList.First;
            activeScreensArr[1] = activeScreensArr[0].NextCircular(screensLinkedList);
            activeScreensArr[2] = activeScreensArr[1].NextCircular(screensLinkedList);
        }
        else
        {
            // Shifts the window back by one, so A, B, C becomes D, A, B in a list A, B, C, D.
            activeScreensArr[2] = activeScreensArr[1];
            activeScreensArr[1] = activeScreensArr[0];
            activeScreensArr[0] = activeScreensArr[0].PreviousCircular(screensLinkedList);
        }
    }
    void UpdateSprites()
    {
        leftScreen.sprite = activeScreensArr[0].Value;
        midScreen.sprite = activeScreensArr[1].Value;
        rightScreen.sprite = activeScreensArr[2].Value;
    }

    public void MoveScreensLeft()
    {
        StartCoroutine(AnimateLeft());
    }
    public void MoveScreensRight()
    {
        StartCoroutine(AnimateRight());
    }
    private void PreviousExampleScreen()
    {
        if (activeScreensArr[0] == null)
        {
            activeScreensArr[0] = screensLinkedList.First;
            activeScreensArr[1] = activeScreensArr[0].NextCircular(screensLinkedList);
            activeScreensArr[2] = activeScreensArr[1].NextCircular(screensLinkedList);
        }
        else
        {
            // Shifts the window forward by one slot: the old mid and right become left and mid, and
            // right takes the next sprite.
            activeScreensArr[0] = activeScreensArr[1];
            activeScreensArr[1] = activeScreensArr[2];
            activeScreensArr[2] = activeScreensArr[1].NextCircular(screensLinkedList);
        }
    }

    IEnumerator AnimateLeft()
    {
        // The left Image travels to the middle at full scale and alpha, the middle Image goes to
        // the right, and the right Image wraps across to the left slot.
        StartCoroutine(MoveObjectOverTime(leftScreen, midScreenPosition, midScale, 1));
        StartCoroutine(MoveObjectOverTime(midScreen, rightScreenPosition, sidesScale, sidesAlpha));
        StartCoroutine(MoveObjectOverTime(rightScreen, leftScreenPosition, sidesScale, sidesAlpha));

        screenGlow.enabled = false;

        yield return new WaitForSeconds(animDuration/2);

        // Halfway through, the wrapping right Image takes the new left sprite. The left Image
        // moves last among its siblings, so it draws on top as it becomes the middle.
        NextExampleScreen();
        rightScreen.sprite = activeScreensArr[0].Value;
        leftScreen.transform.SetAsLastSibling();

        // The move ends after the second half, matching MoveObjectOverTime's run of animDuration.
        // The Images then snap home, and UpdateSprites gives each slot the sprite that was just
        // shown there, so nothing visibly jumps.
        yield return StartCoroutine(MoveBackToPosition(animDuration/2));

        leftScreen.transform.SetAsFirstSibling();
        UpdateSprites();
        screenGlow.enabled = true;
    }
    IEnumerator AnimateRight()
    {
        StartCoroutine(MoveObjectOverTime(rightScreen, midScreenPosition, midScale, 1));
        StartCoroutine(MoveObjectOverTime(midScreen, leftScreenPosition, sidesScale, sidesAlpha));
        StartCoroutine(MoveObjectOverTime(leftScreen, rightScreenPosition, sidesScale, sidesAlpha));

        screenGlow.enabled = false;

        yield return new WaitForSeconds(animDuration / 2);

        PreviousExampleScreen();
        // Mirrors AnimateLeft: the wrapping left Image takes the new right sprite, and the right
        // Image draws on top as it moves into the middle.
        leftScreen.sprite = activeScreensArr[2].Value;
        rightScreen.transform.SetAsLastSibling();

        yield return StartCoroutine(MoveBackToPosition(animDuration/2));

        // Puts the right Image back at sibling index 1 once the move ends.
        rightScreen.transform.SetSiblingIndex(1);
        UpdateSprites();
        screenGlow.enabled = true;
    }

    IEnumerator MoveBackToPosition(float waitDuration)
    {
        yield return new WaitForSeconds(waitDuration);
        leftScreen.rectTransform.anchoredPosition = leftScreenPosition;
        rightScreen.rectTransform.anchoredPosition = rightScreenPosition;
        midScreen.rectTransform.anchoredPosition = midScreenPosition;
        leftScreen.transform.localScale = new Vector3(sidesScale, sidesScale, sidesScale);
        rightScreen.transform.localScale = new Vector3(sidesScale, sidesScale, sidesScale);
        midScreen.transform.localScale = new Vector3(midScale, midScale, midScale);
        leftScreen.color = new Color(1f, 1f, 1f, sidesAlpha);
        rightScreen.color = new Color(1f, 1f, 1f, sidesAlpha);
        midScreen.color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// Lerps position, uniform scale and alpha from their current values over animDuration. The
    /// loop stops just short of t = 1, so MoveBackToPosition sets the exact end state.
    /// </summary>
    IEnumerator MoveObjectOverTime(Image obj, Vector3 endPosition, float scaleEnd, float alphaEnd)
    {
        Vector3 startPosition = obj.rectTransform.anchoredPosition;

        float scaleStart = obj.transform.localScale.x;

        float elapsedTime = 0;

        float alphaStart = obj.color.a;
        while (elapsedTime < animDuration)
        {
            float t = elapsedTime / animDuration;

            obj.rectTransform.anchoredPosition = Vector3.Lerp(startPosition, endPosition, t);
            obj.transform.localScale = Vector3.Lerp(new Vector3(scaleStart, scaleStart, scaleStart), new Vector3(scaleEnd, scaleEnd, scaleEnd), t);

            Color newColor = obj.color;
            newColor.a = Mathf.Lerp(alphaStart, alphaEnd, t);
            obj.color = newColor;

            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }
}
