/*
 * On each frame with a left mouse press, deactivates the target object when the pointer is outside
 * the panel's screen rectangle.
 */
using UnityEngine;

public class ClickOutsidePanelDeactivator : MonoBehaviour
{
    [SerializeField] RectTransform panel;
    [SerializeField] GameObject gameObjectToDisable;
    void Update()
    {
        if(!Input.GetMouseButtonDown(0)) return;
        
        if(!RectTransformUtility.RectangleContainsScreenPoint(panel,Input.mousePosition))
        {
            gameObjectToDisable.SetActive(false);
        }
    }
}
