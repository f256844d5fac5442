/*
 * On each seat action, sets a prompt to 'bet or fold' when the fold button is active and to 'bet
 * or check' otherwise. StaticActions.ChangeTextFold forces the fold wording, and OnDestroy removes
 * that static subscription.
 */
using System.Collections;
using BaseCode;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(LocalizedTextMeshPro))]
public class SeatActionsText : SeatChangeListener
{
    private LocalizedTextMeshPro text;
    [SerializeField] private GameObject checkButton;
    [SerializeField] private GameObject foldButton;

    private void Awake()
    {
        text = GetComponent<LocalizedTextMeshPro>();
        StaticActions.ChangeTextFold += ChangeTextFold; 
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        StaticActions.ChangeTextFold -= ChangeTextFold;
    }

    protected override void OnSeatTakeAction(SeatContext seat, int seatIndex)
    {
        // Unity cannot start a coroutine on an inactive object, so inactive instances keep their
        // current text.
        if (!gameObject.activeSelf || !gameObject.activeInHierarchy)
            return;
        StartCoroutine(ChangeText());
    }

    IEnumerator ChangeText()
    {
        var localizedMessage = foldButton.activeSelf ? "fold" : "check";
        text.EnglishText = "choose to 'bet' or '" + localizedMessage + "'";
        yield return null;
    }

    void ChangeTextFold()
    {
        text.EnglishText = "choose to 'bet' or 'fold'";
    }
}
