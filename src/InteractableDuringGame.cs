/*
 * Once BetManager has raised OnFinalizedBuyIn, each later enable sets the toggle's interactable
 * state to the serialized flag; before the buy-in, or while the object stays enabled, the toggle
 * is left alone.
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Toggle))]
public class InteractableDuringGame : MonoBehaviour, IReferenceRequest
{
    [SerializeField] private bool interactableDuringGame;
    
    private bool _postBuyIn = false;
    
    public void ResolveReferences(IReferenceHolder holder)
    {
        FindFirstObjectByType<BetManager>(FindObjectsInactive.Include).OnFinalizedBuyIn += (s, a) => _postBuyIn = true; 
    }
    
    private void OnEnable()
    {
        if (_postBuyIn)
        {
            GetComponent<UnityEngine.UI.Toggle>().interactable = interactableDuringGame;
        }
    }
}
