/*
 * Logs the given exception to the Unity console and then rethrows the same exception to the
 * caller.
 */
using System;

using UnityEngine;

namespace Assets.Scripts.Helpers
{
    public static class ExceptionHelper
    {
        public static void ThrowAndLogException(Exception Exception)
        {
            Debug.LogException(Exception);
            throw Exception;
        }
    }

}
