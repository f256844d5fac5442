/*
 * On Awake, creates one hand prefab instance under this transform for each configured qualifying
 * hand. It labels each instance with the hand's name and shows its cards through
 * MiniHandCardsDisplayer. The prefab must contain both a LocalizedTextMeshPro and a
 * MiniHandCardsDisplayer.
 */
using System.Linq;
using BaseCode;
using UnityEngine;

public class DealerQualifingHandsDisplayer : MonoBehaviour
{
    /// <summary>
    /// Inspector-editable entry pairing a display name with its cards.
    /// </summary>
    [System.Serializable]
    private struct QualifingHand
    {
        public string name;
        public SerializableCard[] hand;
    }

    /// <summary>
    /// Plain rank and suit pair, converted to Card at display time.
    /// </summary>
    [System.Serializable]
    private struct SerializableCard
    {
        public int rank;
        public char suit;
    }

    [SerializeField] QualifingHand[] qualifingHands;
    [SerializeField] GameObject handPrefab;

    void Awake()
    {
        foreach (var qualifingHand in qualifingHands)
        {
            var handObj = Instantiate(handPrefab, Vector3.zero, Quaternion.identity, transform);

            handObj.GetComponentInChildren<LocalizedTextMeshPro>().EnglishText = qualifingHand.name;
            var cards = qualifingHand.hand.Select(card => new Card(card.rank, card.suit)).ToArray();
            handObj.GetComponentInChildren<MiniHandCardsDisplayer>().DisplayHand(cards, true);
        }
    }
}
