/*
 * Serializable data for one step: its name, target, offset, panel size and text.
 */
using System;
using UnityEngine;

[Serializable]
public class WalkthroughStep
{
    public string name;

    public bool includeButtons;

    public string targetObjectId;
    public Vector2 offsetFromTarget;

    public Vector2 panelSize;

    public string title;
    public string description;

    public virtual void ApplyPanel(WalkthroughPanel panel)
    {
        // Copies the panel's current size into the step, reading from the panel rather than
        // writing to it.
        panelSize = panel.RectTransform.sizeDelta;
    }

    public override string ToString()
    {
        return $"name: {name}; includeButtons: {includeButtons}; targetObjectId: {targetObjectId}; " +
               $"offsetFromTarget: {offsetFromTarget}; panelSize: {panelSize}; title: {title}; description: {description};";
    }
}
