using UnityEngine;
using UnityEngine.UI;

public class CustomButtons : MonoBehaviour
{
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    private void Start()
    {
        // Clicks on pixels with alpha below 0.1 pass through, so buttons of irregular shape only
        // react on their visible area. The sprite texture must be readable for this to work.
        GetComponent<Image>().alphaHitTestMinimumThreshold = 0.1f;


    }


}
