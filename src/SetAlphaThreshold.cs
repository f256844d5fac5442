/*
 * On Start, sets the alphaHitTestMinimumThreshold of the Image on the same object, so clicks on
 * pixels with alpha below the threshold do not hit it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetAlphaThreshold : MonoBehaviour
{
    [Range(0f, 1f)] public float alphaThreshold = 0.1f; 

    private void Start()
    {
        Image image = GetComponent<Image>(); 

        if (image != null)
        {
            // An exception from the setter is logged as a warning instead of stopping the
            // component.
            try
            {
                image.alphaHitTestMinimumThreshold = alphaThreshold; 
            }
            catch (System.Exception e)
            {
                Debug.LogWarning($"Could not set alpha treshold for {gameObject.name} + {e}");
            }
        }
        else
        {
            // Without an Image on the same object nothing is set; child objects are not searched.
            Debug.LogError("No Image component found on this GameObject.");
        }
    }
}
