/*
 * Writes the application version into a TextMeshProUGUI on this object, if one exists.
 */
using TMPro;
using UnityEngine;
               
public class GetVersionBuild : MonoBehaviour
{
    void Start()
    {
        if (TryGetComponent(out TextMeshProUGUI text))
        {
            text.text = Application.version;
        }
    }
}
