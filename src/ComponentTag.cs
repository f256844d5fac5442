/*
 * Exposes this object's T component, fetched on first access and then cached.
 */
using UnityEngine;

public class ComponentTag<T> : MonoBehaviour where T : Object
{
    private T _target;
    public T target
    {
        get => _target ?? (_target = GetComponent<T>());
    }
}
