/*
 * At Awake, hides the listed objects when BetManager has no last-round bet data and shows them
 * otherwise.
 */
using UnityEngine;

public class ObjectsToDisableOnFirstGame : MonoBehaviour
{
    [Header("Objects to disable")]
    [SerializeField] private GameObject[] objectsToDisable;

    private void Awake()
    {
        if(objectsToDisable == null || objectsToDisable.Length == 0)
        {
            return;
        }

        // The absence of last-round bet data is what counts as the first game here.
        bool isFirstGame = BetManager.LastRoundBetData == null;  
        
        foreach(var objectToDisable in objectsToDisable)
        {
            objectToDisable.SetActive(!isFirstGame);
        }
    }
}
