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
        /// <summary>LoadGame answer fields as JSON, set over the answer (regulation, hidden balance or stake, page URLs).</summary>
        public string LoadGame;
        /// <summary>Error answers: the next answer of each endpoint named, once: Error, Retry or NoBalance (no balance in it).</summary>
        public Dictionary<string, string> Next = new Dictionary<string, string>();
        public string ErrorMessage = "The game server refused the request";
        /// <summary>An open round comes back in LoadGame as ReplayOutcome (after a disconnection) instead of LastGameOutcome.</summary>
        public bool Replay;

        public static RgsSettings From(IConfiguration config)
        {
            RgsSettings settings = new RgsSettings();
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (config["port"] != null) settings.Port = int.Parse(config["port"], inv);
            if (config["balance"] != null) settings.Balance = decimal.Parse(config["balance"], inv);
            if (config["stakes"] != null) settings.Stakes = config["stakes"].Split(',').Select(s => decimal.Parse(s, inv)).ToList();
            if (config["default-stake"] != null) settings.DefaultStake = decimal.Parse(config["default-stake"], inv);
            if (config["payouts"] != null) settings.Payouts = config["payouts"];
            settings.LoadGame = config["load-game"];
            if (config["next"] != null) settings.Next = config["next"].Split(',').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]);
            if (config["error-message"] != null) settings.ErrorMessage = config["error-message"];
            settings.Replay = config["replay"] == "true";
            return settings;
        }

        public override string ToString()
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            return string.Format(inv, "--port {0} --balance {1} --stakes {2} --default-stake {3} --payouts {4}",
                Port, Balance, string.Join(",", Stakes.Select(s => s.ToString(inv))), DefaultStake, Payouts) + (LoadGame == null ? "" : " --load-game " + LoadGame)
                + (Next.Count == 0 ? "" : " --next " + string.Join(",", Next.Select(n => n.Key + "=" + n.Value)) + " --error-message " + ErrorMessage) + (Replay ? " --replay true" : "");
        }
    }
}
