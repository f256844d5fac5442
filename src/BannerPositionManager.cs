/*
 * Tells the side-bets UI manager to reposition its banner each time this object's rect size
 * changes. The manager comes from the reference holder or, failing that, a scene search that
 * includes inactive objects.
 */
using UnityEngine;

public class BannerPositionManager : MonoBehaviour, IReferenceRequest
{
    private SideBetsUIManager uiManager;

    void OnRectTransformDimensionsChange()
    {
        CalculateBannerPositions();
    }

    void CalculateBannerPositions()
    {
        if (uiManager == null)
        {
            // The lookup runs only while no reference is held, so after the first success later
            // size changes reuse it.
            uiManager = FindFirstObjectByType<SideBetsUIManager>(FindObjectsInactive.Include);
        }

        if (uiManager != null)
        {
            uiManager.RepositionBanner();
        }
    }

    public void ResolveReferences(IReferenceHolder holder)
    {
        uiManager = holder.RequestReference<SideBetsUIManager>();
    }
}
