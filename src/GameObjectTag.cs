/*
 * Base tag whose target is simply the GameObject it sits on.
 */
using UnityEngine;

public class GameObjectTag : MonoBehaviour
{
    public GameObject target 
    {
        get => this.gameObject;
    }
}
