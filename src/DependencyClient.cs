/*
 * Component that looks up the component of type T on its own GameObject on first access and caches
 * it, looking again if the cached one has been destroyed.
 */
using UnityEngine;

public class DependencyClient<T> : MonoBehaviour where T : Component
{
    public int indexInList;

    private T instanceOfObject;

    public virtual T InstanceOfObject { 
        get
        {
            if (instanceOfObject == null)
            {
                instanceOfObject = GetComponent<T>();
            }
            return instanceOfObject;
        }
    }
}
