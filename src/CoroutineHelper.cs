/*
 * Shared component instance that other classes use to run coroutines.
 */
using UnityEngine;

public class CoroutineHelper : Singleton<CoroutineHelper> { }
