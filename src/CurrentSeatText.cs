/*
 * Shows the acting seat's number in a localized message each time a seat takes an action.
 */
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

[RequireComponent(typeof(LocalizedTextMeshPro))]
public class CurrentSeatText : SeatChangeListener
{
    [SerializeField] private string message;

    private LocalizedTextMeshPro _text;
    private LocalizedTextMeshPro Text
    {
        get
        {
            _text = _text != null ? _text : GetComponent<LocalizedTextMeshPro>();
            return _text;
        }
    }
    
    protected override void OnSeatTakeAction(SeatContext seat, int seatIndex)
    {
        string pattern = @"\{[^}]*\}";
        // Each brace placeholder, whatever its name, becomes {0}, and the zero-based index is
        // shown one-based: with the message 'Seat {n} to act' and index 2, the text reads 'Seat 3
        // to act'.
        Text.EnglishText = Regex.Replace(message, pattern, "{0}");
        Text.Format(seatIndex + 1);
    }
}
