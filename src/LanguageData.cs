/*
 * Plain data holder for one language's UI strings, including number separators and the ten poker
 * hand names.
 */
using System.Collections.Generic;

public class LanguageData
{
    public string languageSymbol;

    public string DecimalPoints { get; set; }
    public string ThousandsSeparators { get; set; }
    public string SeatNumber { get; set; }
    public string Pays { get; set; }
    public string HandCard { get; set; }
    public string AntePay { get; set; }
    public string BlindPay { get; set; }
    public string BetPays { get; set; }
    public string Win { get; set; }
    public string DealersHand { get; set; }
    public string Balance { get; set; }
    public string Sum { get; set; }
    public string HAND_HighCard { get; set; }
    public string HAND_Pair { get; set; }
    public string HAND_TwoPair { get; set; }
    public string HAND_Threes { get; set; }
    public string HAND_Straight { get; set; }
    public string HAND_Flush { get; set; }
    public string HAND_FullHouse { get; set; }
    public string HAND_Quads { get; set; }
    public string HAND_StraightFlush { get; set; }
    public string HAND_RoyalFlush { get; set; }

    /// <summary>
    /// Builds a fresh dictionary on each call mapping rank 0 (high card) through 9 (royal flush),
    /// so index 3 returns HAND_Threes; any index outside 0 to 9 throws KeyNotFoundException.
    /// </summary>
    public string indexToHandText(int index)
    {
        Dictionary<int, string> dic = new Dictionary<int, string>();
        dic.Add(0, HAND_HighCard);
        dic.Add(1, HAND_Pair);
        dic.Add(2, HAND_TwoPair);
        dic.Add(3, HAND_Threes);
        dic.Add(4, HAND_Straight);
        dic.Add(5, HAND_Flush);
        dic.Add(6, HAND_FullHouse);
        dic.Add(7, HAND_Quads);
        dic.Add(8, HAND_StraightFlush);
        dic.Add(9, HAND_RoyalFlush);

        return dic[index];
    }

    public string With { get; set; }
    public string Of { get; set; }
    public string And { get; set; }
    public string Ante { get; set; }
    public string Blind { get; set; }
}
