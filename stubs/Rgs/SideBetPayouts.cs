// Stand-in for the remote game server (RGS): the payout table it pays by (src/Resources/SideBetPayouts.json).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Rgs
{
    /// <summary>
    /// Tables keyed TwoBet, ThreeBet, ThreeCardCombo, NineCardComboBet, BlindQualified, BlindNotQualified;
    /// a row's Multiplier is the total return of a unit stake on the hand named by Description.
    /// </summary>
    public class SideBetPayouts
    {
        public class Row
        {
            public decimal Multiplier { get; set; }
            public string Description { get; set; }
        }

        public class Table
        {
            public string title { get; set; }
            public List<Row> payouts { get; set; }
        }

        private readonly Dictionary<string, Table> tables;

        public SideBetPayouts(string path)
        {
            tables = JsonConvert.DeserializeObject<Dictionary<string, Table>>(File.ReadAllText(path));
        }

        /// <summary>
        /// 0 when the hand is not in the table (it loses).
        /// </summary>
        public decimal Multiplier(string table, string hand)
        {
            return tables[table].payouts.FirstOrDefault(r => r.Description == hand)?.Multiplier ?? 0;
        }
    }
}
