/*
 * Shows each seat's hand-rank text. ResolveReferences collects the seats' hand texts from
 * AllSeatsContext, hides them and clears them, so it must run before the other methods.
 * UpdateHandTexts shows each text and sets it from the matching hand's rank.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHandsTextDisplay : MonoBehaviour, IReferenceRequest
{
    AllSeatsContext _allSeats;
    LocalizedTextMeshPro[] texts;
    Slider[] sliders;

    public void UpdateHandTexts(BaseCode.omahaPlayer[] playerHands)
    {

        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].gameObject.SetActive(true);
            // playerHands needs an entry per seat, matched by index. HandNum is passed with one
            // added.
            texts[i].EnglishText = GenerateHandText.GetHandRankText(playerHands[i].HandNum + 1, false);
        }
    }

    IEnumerator RunAsyncFunction(System.Action func)
    {
        func();
        yield return null;
    }

    public void HideTexts()
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].gameObject.SetActive(false);
        }
    }

    public void ShowTexts()
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].gameObject.SetActive(true);
        }
    }

    public void ResolveReferences(IReferenceHolder holder)
    {
        _allSeats = holder.RequestReference<AllSeatsContext>();

        texts = _allSeats.seats.Select(c => c.handText).ToArray();

        foreach (LocalizedTextMeshPro txt in texts)
        {
            txt.gameObject.SetActive(false);
            txt.TextComponent.text = "";
        }
    }
}
