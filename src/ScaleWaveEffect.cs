/*
 * Swings the RectTransform's size between minSize and maxSize along a sine mapped to 0 to 1,
 * starting at the midpoint; it uses scaled time, so Time.timeScale changes its pace.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleWaveEffect : MonoBehaviour
{
    [SerializeField] private Vector2 minSize;
    [SerializeField] private Vector2 maxSize;
    [SerializeField] private float speed;

    private RectTransform rt;
    private float timePassed;

    private void Awake()
    {
        rt = GetComponent<RectTransform>();
        timePassed = 0f;
    }

    void Update()
    {
        timePassed += Time.deltaTime * speed;
        float sinValue = Mathf.Sin(timePassed) * 0.5f + 0.5f;
        rt.sizeDelta = Vector2.Lerp(minSize, maxSize, sinValue);
    }
}
