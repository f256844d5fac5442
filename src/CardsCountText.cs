using TMPro;
using UnityEngine;

[RequireComponent(typeof(LocalizedTextMeshPro))]
public class CardsCountText : MonoBehaviour
{
    /// <summary>
    /// {0} takes the card count, so a count of 3 gives "3 Cards In Hand".
    /// </summary>
    private const string TEXT = "{0} Cards In Hand";

    private LocalizedTextMeshPro text;

    private void Awake()
    {
        text = GetComponent<LocalizedTextMeshPro>();
        // Static event, so counts from any source update this text. It outlives the scene, which is
        // loaded again after each round, so OnDestroy leaves it.
        CardsCountController.OnChangeCardCount += OnChangeCardCount;
    }

    private void OnDestroy()
    {
        CardsCountController.OnChangeCardCount -= OnChangeCardCount;
    }

    private void OnChangeCardCount(object sender, int count) => UpdateText(count);

    private void Start()
    {
        // Shows the current count before any change event arrives.
        UpdateText(CardsCountController.CardsCount);
    }

    private void UpdateText(int count)
    {
        text.EnglishText = TEXT;
        text.Format(count);
    }
}
