/*
 * Thin relay object: its public methods pass pause and resume to UIStateController and the quit
 * request to JSlibCaller.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

public class JavascriptHook : MonoBehaviour
{

    public EventHandler OnResizeEvent;

    public void PauseUI()
    {
        UIStateController.Instance.PauseUI();
    }
    public void ResumeUI()
    {
        UIStateController.Instance.ResumeUI();
    }
    public void LaunchOnQuitMessage()
    {
        JSlibCaller.CallQuitGame();
    }
}
