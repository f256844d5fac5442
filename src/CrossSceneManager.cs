/*
 * Keeps this object alive across scene loads instead of destroying it.
 */
using UnityEngine;

public class CrossSceneManager : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
