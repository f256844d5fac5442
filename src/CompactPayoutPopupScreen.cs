/*
 * Payout popup whose content children are dismissed one by one; it hides itself once none is left,
 * and Show brings them all back.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompactPayoutPopupScreen : PayoutPopupScreen, IReferenceProvider
{
    private List<GameObject> deactivated = new List<GameObject>();
    private int activeChilds;
    [SerializeField]
    private Transform content;

    public void HideContentElement(GameObject child)
    {
        child.SetActive(false);
        activeChilds--;
        deactivated.Add(child);
        if (activeChilds == 0)
            Hide();
    }

    public override void Show()
    {
        // Counts every child of content, so with three children the third HideContentElement call
        // brings the count to zero and hides the popup.
        activeChilds = content.childCount;
        foreach (var item in deactivated)
        {
            item.SetActive(true);
        }
        deactivated.Clear();
        // Moving to the last sibling index draws the popup above its siblings in the UI.
        transform.SetSiblingIndex(transform.parent.childCount - 1);
        base.Show();
    }
    public void RegisterReference(IReferenceHolder holder)
    {
        holder.RegisterReference(this);
    }

    public void UnregisterReference()
    {
    }
}
