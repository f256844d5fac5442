using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// Looks on the object itself first, then its children, then only the direct parent. With no
    /// parent, the last step throws because transform.parent is null.
    /// </summary>
    public static T GetComponentInFamily<T>(this GameObject gameObject) where T : Component
    {
        // 1. Get the component from itself.
        if (gameObject.TryGetComponent<T>(out var component))
        {
            return component;
        }

        // 2. Get the component from one of its children.
        component = gameObject.GetComponentInChildren<T>();
        if (component != null)
        {
            return component;
        }

        // 3. Get the component from its one of its parents.
        return gameObject.transform.parent.GetComponent<T>();
    }
}
