/*
 * Gives an element a random GUID id on Awake when it has none; ExecuteInEditMode makes this also
 * run in the editor.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class WalkthroughElement : MonoBehaviour
{
    [SerializeField] string uniqueId;

    public string UniqueId => uniqueId;

    void Awake()
    {
        if (string.IsNullOrEmpty(uniqueId))
        {
            uniqueId = Guid.NewGuid().ToString();
            Debug.Log("Created new WalkthroughElement with id: " + uniqueId);
        }
    }
}
