using UnityEngine;
using UnityEngine.UI;
using TMPro;
/// <summary>
/// Holds no fields, and both Start and Update have empty bodies.
/// </summary>
public class TextChangerToggle : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
