/*
 * Sets the global time scale to the multiplier at start, speeding scaled time.
 */
using UnityEngine;

public class TimeFastener : MonoBehaviour
{
    [SerializeField]
    private float timeMultiplier = 20f;
    void Start()
    {
        Time.timeScale = timeMultiplier;
    }
}
