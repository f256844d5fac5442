/*
 * Makes Newtonsoft's AotHelper keep Int32 List and Queue generic code for AOT builds on Awake.
 */
using Newtonsoft.Json.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AotTypeEnforcer : MonoBehaviour {
    public void Awake() {
        AotHelper.EnsureList<Int32>();
        AotHelper.Ensure(() => new Queue<Int32>(Array.Empty<Int32>()));
    }
}
