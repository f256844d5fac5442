/*
 * Blends the colour of every target image between start and end in HSV space, with value 0 giving
 * start and 1 giving end.
 */
using UnityEngine.UI;
using UnityEngine;

public class LerpColor : MonoBehaviour
{
    [SerializeField] private Image[] targets;
    [Header("[Hue,Saturation,Value]")]
    [SerializeField] private Color start;
    [SerializeField] private Color end;

    public void UpdateColor(float value)
    {
        Color.RGBToHSV(start, out float startHue, out float startSaturation, out float startValue);
        Color.RGBToHSV(end, out float endHue, out float endSaturation, out float endValue);

        // Hue moves the short way round the wheel: going from 0.9 to 0.1, the midpoint is red
        // rather than green.
        float hue = Mathf.LerpAngle(startHue * 360, endHue * 360, value) / 360;
        float saturation = Mathf.Lerp(startSaturation, endSaturation, value);
        float v = Mathf.Lerp(startValue, endValue, value);
        var newColor = Color.HSVToRGB(hue, saturation, v);
        
        foreach (Image image in targets)
        {
            image.color = newColor;
        }
    }
}
