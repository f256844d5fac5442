using UnityEngine;


public class PayoutPopupScreen : MonoBehaviour, IPopupScreen
{
    /// <summary>
    /// Starts as true and is never set back to false, because Hide doesn't clear it.
    /// </summary>
    public bool showing { get; private set; } = true;

    public virtual void Hide()
    {
        // Only deactivates the object; the showing flag is left unchanged.
        gameObject.SetActive(false);
    }

    public virtual void Show()
    {
        showing = true;
        gameObject.SetActive(true);
    }
}
