/*
 * Adds an arrow's target, offset, rotation, sprite and size to a step.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class WalkthroughStepWithArrow : WalkthroughStep
{
    public float arrowZRotation;
    public string arrowTargetObjectId;
    public Vector2 arrowOffsetFromTarget;

    public Sprite arrowSprite;
    public Vector2 arrowSize;

    public override void ApplyPanel(WalkthroughPanel panel)
    {
        // Like the base, this reads from the panel: the arrow's local z rotation, its size and its
        // Image sprite are copied into these fields.
        base.ApplyPanel(panel);
        var arrowRect = (RectTransform)panel.ArrowObject.transform;
        arrowZRotation = arrowRect.localEulerAngles.z;
        arrowSize = arrowRect.sizeDelta;

        arrowSprite = panel.ArrowObject.GetComponent<Image>().sprite;
    }

    public override string ToString()
    {
        return base.ToString() +
               $" arrowZRotation: {arrowZRotation}; arrowTargetObjectId: {arrowTargetObjectId}; arrowOffsetFromTarget: {arrowOffsetFromTarget};" +
               $" arrowSprite: {arrowSprite.texture.name}; arrowSize: {arrowSize};";
    }
}
