using System;
using UnityEngine;

/// <summary>
///this is the "generic" part of the singleton class.
///it allows us to use a reference to the singleton's Type 
///which will allow us to get an instance of the singleton, 
///without having to know the exact type of MonoBehaviour ahead of time.
///You can copy-paste this generic class into any Unity project; 
///it doesn’t contain any game-specific logic.
///but bear in mind, it isn't completely safe
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            //if the instance is null then try to find Component of given type in the scene
            if (_instance == null)
            {
                // If no instance exists, a new GameObject is created silently, so reading Instance
                // during teardown can spawn objects.
                _instance = GameObject.FindFirstObjectByType<T>();
                //if the instance is still null, we can create new Game Object then add component of given to it
                //then assign it to object instance
                if (_instance == null)
                {
                    _instance = new GameObject().AddComponent<T>();
                }
            }
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    private void Awake()
    {
        //check whether if the instance is null
        if (_instance == null)
        {
            // instance is null, so this component becomes the instance
            _instance = GetComponent<T>();
        }
        else
        {
            //other wise destroy this component because we already had a reference to the one
            Destroy(this);
        }
    }

    public static void UnsubscribeFromEvents(Action unsubscribe)
    {
        if (_instance != null)
        {
            try
            {
                unsubscribe();
            }
            catch
            {
                // The original exception is dropped, and only this message propagates.
                throw new Exception("Could not perform action 'unsubscribe'. Event might not be in current singleton.");
            }
        }
    }
}
