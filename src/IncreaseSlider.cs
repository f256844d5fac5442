/*
 * Moves the Slider on this object by a step, clamped to 0–1: 0.95 plus 0.1 gives 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class IncreaseSlider : MonoBehaviour
{
    [SerializeField]
    private Slider slider;

    void Awake()
    {
        slider = GetComponent<Slider>();
    }

    public void ChangeSliderValue(float change)
    {
        slider.value = Mathf.Clamp01(slider.value + change);
    }
}
