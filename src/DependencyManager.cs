/*
 * Holds a dictionary from a Type to a MonoBehaviour, starting empty; only this class may replace
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DependencyManager : MonoBehaviour
{
    public Dictionary<Type, MonoBehaviour> DependantDictionary { get; private set; } = new Dictionary<Type, MonoBehaviour>();
}
