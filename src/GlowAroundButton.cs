/*
 * Runs two glow objects around a rectangle given by topLeft and bottomRight. In each loop the top
 * glow travels from topLeft to the top-right corner while the bottom glow travels from bottomRight
 * to the bottom-left corner, and the next loop starts when the bottom move ends. StartGlowEffect
 * first tears down any running effect, and StopGlowEffect ends the loop and destroys both objects.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

public class GlowAroundButton : MonoBehaviour
{
    [SerializeField] GameObject GlowPrefab;
    [SerializeField] Vector3 topLeft;
    [SerializeField] Vector3 bottomRight;
    [SerializeField] private float speed = 10f;
    [SerializeField] private bool playOnStart = true;

    private GameObject topGlow;
    private GameObject bottomGlow;
    private bool shouldLoop = true;

    /// <summary>
    /// Corners are built from the two serialized points with z left at 0: topLeft (-50, 20) and
    /// bottomRight (50, -20) give TopRight (50, 20) and BottomLeft (-50, -20).
    /// </summary>
    Vector3 TopRight => new Vector3(bottomRight.x, topLeft.y);
    Vector3 BottomLeft => new Vector3(topLeft.x, bottomRight.y);

    void Start()
    {
    }

    public void StartGlowEffect()
    {
        StopGlowEffect();
        Debug.Log("StartGlowEffect method called.");
        shouldLoop = true;
        topGlow = Instantiate(GlowPrefab, topLeft, Quaternion.identity, transform);
        bottomGlow = Instantiate(GlowPrefab, bottomRight, Quaternion.identity, transform);
        if (topGlow != null && bottomGlow != null)
        {
            Debug.Log("Glow objects instantiated successfully.");
            StartCoroutine(GlowEffect());
        }
        else
        {
            Debug.LogError("Failed to instantiate glow objects.");
        }
    }

    public void StopGlowEffect()
    {
        shouldLoop = false;
        // The moves started through StartCoroutine on this component stop with it, so no move
        // keeps driving a destroyed glow.
        StopAllCoroutines();
        if (topGlow != null)
        {
            Destroy(topGlow);
        }
        if (bottomGlow != null)
        {
            Destroy(bottomGlow);
        }
    }

    IEnumerator GlowEffect()
    {
        while (shouldLoop)
        {
            Debug.Log("Starting glow effect...");
            topGlow.GetComponent<RectTransform>().localPosition = topLeft;
            bottomGlow.GetComponent<RectTransform>().localPosition = bottomRight;
            StartCoroutine(Helper.MoveFromTo(topGlow.GetComponent<RectTransform>(), topGlow.GetComponent<RectTransform>().localPosition, TopRight, speed));
            yield return StartCoroutine(Helper.MoveFromTo(bottomGlow.GetComponent<RectTransform>(), bottomGlow.GetComponent<RectTransform>().localPosition, BottomLeft, speed));
            Debug.Log("Glow effect iteration completed.");
        }
    }

    private void SetAlphaZero(Image sprite)
    {
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
    }
}
