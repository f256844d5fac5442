/*
 * A MonoBehaviour whose Start and Update methods do nothing.
 */
using UnityEngine;

public class SeatsContainerBahaviour : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
