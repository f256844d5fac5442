/*
 * Shows a panel while hiding a configured set of other UI objects, then puts those objects back to
 * the active state they had when Show was called. Start shows it automatically, one frame later,
 * when there is no last-round bet data and the last game round is complete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardsCountPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject[] UIToHideWhenActive;
    [SerializeField]
    private GameObject panelContent;

    /// <summary>
    /// Maps each hidden object's name to its activeSelf at the last snapshot; names must be unique,
    /// because Dictionary.Add throws on a repeated key.
    /// </summary>
    private Dictionary<string, bool> gameObjectsState;

    private const float DELAY = 0.1f;

    private void Awake()
    {
        gameObjectsState = new Dictionary<string, bool>();
        ResetUIDict();
    }

    private void Start()
    {
        if (BetManager.LastRoundBetData==null && FindFirstObjectByType<LastGameOutcomeManager>().GameRoundComplete())
            StartCoroutine(DelayStart(Show, DELAY));
    }

    public IEnumerator DelayStart(Action invoke, float delay)
    {
        yield return null;
        invoke();
    }

    public void Show()
    {
        panelContent.SetActive(true);
        ResetUIDict();
        HideUI();
    }

    private void HideUI()
    {
        foreach (GameObject item in UIToHideWhenActive)
        {
            item.SetActive(false);
        }
    }

    public void Hide()
    {
        foreach (var item in UIToHideWhenActive)
        {
            item.SetActive(gameObjectsState[item.name]);
        }
        panelContent.SetActive(false);
    }

    private void ResetUIDict()
    {
        gameObjectsState.Clear();
        foreach (var item in UIToHideWhenActive)
        {
            var state = item.activeSelf;
            gameObjectsState.Add(item.name, state);
        }
    }
}
