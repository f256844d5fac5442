using UnityEngine;


public class PayoutPopupScreen : MonoBehaviour, IPopupScreen
{
    /// <summary>
    /// Starts as true; Hide clears it and Show sets it.
    /// </summary>
    public bool showing { get; private set; } = true;

    public virtual void Hide()
    {
        showing = false;
        gameObject.SetActive(false);
    }

    public virtual void Show()
    {
        showing = true;
        gameObject.SetActive(true);
    }
}
