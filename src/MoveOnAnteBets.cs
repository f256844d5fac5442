/*
 * When BetManager approves the ante bets, this RectTransform is anchored to the bottom centre of
 * its parent, 96 units up. ResolveReferences must run before approval for the subscription to
 * exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveOnAnteBets : MonoBehaviour, IReferenceRequest
{
    BetManager betManager;
    public void ResolveReferences(IReferenceHolder holder)
    {
        betManager = FindFirstObjectByType<BetManager>(FindObjectsInactive.Include);
        betManager.onApproveAnteBets += OnApproveAnteBets;
    }

    private void OnApproveAnteBets()
    {
        RectTransform rt = transform as RectTransform;
        rt.anchorMin = new Vector3(.5f, 0);
        rt.anchorMax = new Vector3(.5f, 0);
        rt.anchoredPosition = new Vector2(0, 96);
    }
}
