// Stand-in for the remote game server (RGS): its settings, read from the command line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Configuration;

namespace Rgs
{
    /// <summary>
    /// Command-line settings, e.g. --port 44305 --balance 1000 --stakes 0.5,1,2 --default-stake 1.
    /// </summary>
    public class RgsSettings
    {
        public int Port = 44305;
        public decimal Balance = 1000;
        public List<decimal> Stakes = new List<decimal> { 0.1m, 0.5m, 1, 2, 5, 10 };
        public decimal DefaultStake = 1;
        public string Payouts = Path.Combine(AppContext.BaseDirectory, "SideBetPayouts.json");
        // Error answers (next answer Error/Retry, low balance) are to be added here.

        public static RgsSettings From(IConfiguration config)
        {
            RgsSettings settings = new RgsSettings();
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (config["port"] != null) settings.Port = int.Parse(config["port"], inv);
            if (config["balance"] != null) settings.Balance = decimal.Parse(config["balance"], inv);
            if (config["stakes"] != null) settings.Stakes = config["stakes"].Split(',').Select(s => decimal.Parse(s, inv)).ToList();
            if (config["default-stake"] != null) settings.DefaultStake = decimal.Parse(config["default-stake"], inv);
            if (config["payouts"] != null) settings.Payouts = config["payouts"];
            return settings;
        }

        public override string ToString()
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            return string.Format(inv, "--port {0} --balance {1} --stakes {2} --default-stake {3} --payouts {4}",
                Port, Balance, string.Join(",", Stakes.Select(s => s.ToString(inv))), DefaultStake, Payouts);
        }
    }
}
