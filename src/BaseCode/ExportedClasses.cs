using System;
using Game_Engine;
using Rensario.ExternalGamesEngines.Common;
using System.Net.Http;

namespace BaseCode
{
    /// <summary>
    /// Represents amounts and ranges of bets
    /// </summary>
    public class BetLimit
    {
        public BetType TypeId { get; set; }
        public decimal MinBet { get; set; }
        public decimal MaxBet { get; set; }
    }

    /// <summary>
    /// Represents all the bets limits
    /// </summary>
    public class NineSquarePokerPokerBetSetting
    {
        /// <summary>
        /// Bounds on the total across bets; the bounds for each bet type are in BetLimits.
        /// </summary>
        public decimal BetMaxTotal { get; set; }
        public decimal BetMinTotal { get; set; }
        public BetLimit[] BetLimits { get; set; }
    }

    /// <summary>
    /// General response object
    /// </summary>
    public class BaseResponse : EventArgs
    {
        public BaseResponse() { }

        /// <summary>
        /// Null when the reply carries no Status object, and also when a reply failed to parse in
        /// GetBalanceRequest.
        /// </summary>
        public StatusDataObject Status { get; set; }
        public string OperatorExtraData { get; set; }
    }

    /// <summary>
    /// Current status of the session
    /// </summary>
    public class StatusDataObject
    {
        public int ErrCode { get; set; }
        public string ErrMessage { get; set; }
        public int ErrType { get; set; }
        /// <summary>
        /// These balances are nullable, so a balance missing from the reply reads as null rather
        /// than zero.
        /// </summary>
        public decimal? Balance { get; set; }
        public decimal? RealBalance { get; set; }
        public decimal? BonusBalance { get; set; }
        /// <summary>
        /// Null when the reply does not include it.
        /// </summary>
        public int? FinancialMode { get; set; }
        public int? OperatorErrCode { get; set; }
        public int RoundsLeft { get; set; }
        public int UniqueErrorCode { get; set; }
    }

    /// <summary>
    /// This class has no members, so any free-games data in the reply is dropped on
    /// deserialization.
    /// </summary>
    public class FreeGamesDataObject
    {

    }

    /// <summary>
    /// Holds only RegulationId; any other regulation keys in the reply are dropped.
    /// </summary>
    public class RegulationSettings
    {
        public regulationType RegulationId { get; set; }

    }

    /// <summary>
    /// Represents a response from the LoadGame
    /// </summary>
    public class LoadGameResponse : BaseResponse
    {
        #region GENERAL SETTINGS
        /// <summary>
        /// Set of stakes based on CurrencyMultiplier to be used for this game
        /// </summary>
        public System.Collections.Generic.List<decimal> Stakes { get; set; }

        /// <summary>
        /// Default stake based on CurrencyMultiplier
        /// </summary>
        public decimal DefaultStake { get; set; }

        /// <summary>
        /// List of available rounds for autobets
        /// </summary>
        public System.Collections.Generic.List<int> AutoBetRounds { get; set; }

        /// <summary>
        /// Maximum number of rounds allowed to autobet
        /// </summary>
        public int MaxAutoBetRounds { get; set; }

        /// <summary>
        /// Currency multiplier used for this game
        /// </summary>
        public int? CurrencyMultiplier { get; set; }

        /// <summary>
        /// Virtual currency code that operator received from Casinomodule and is being used for this game
        /// ** Note: this is only required in case of licensee providing virtual currency (Bitcoin)
        /// </summary>
        public string VirtualCurrencyCode { get; set; }

        /// <summary>
        /// Session identification number
        /// </summary>
        public long PlayerTokenId { get; set; }

        /// <summary>
        /// Client hash for consecutive requests
        /// </summary>
        public string ClientToken { get; set; }

        /// <summary>
        /// Currency code currently in use
        /// </summary>
        public string CurrencyCode { get; set; }

        /// <summary>
        /// Alias for the game, player gets to see this name (Game name can be another in case of an alias)
        /// </summary>
        public string Alias { get; set; }
        #endregion

        #region LOADING AND LIB SERVER URL'S
        /// <summary>
        /// Link to be used to request for balance
        /// </summary>
        public string BalanceUrl { get; set; }

        /// <summary>
        /// Link to be used when leaving the game
        /// </summary>
        public string EndUrl { get; set; }

        /// <summary>
        /// Link to be used when exiting game and navigate player to casino lobby home page
        /// </summary>
        public string HomeUrl { get; set; }

        /// <summary>
        /// Link to be used to ask for round history by a specific round
        /// </summary>
        public string NotifyUrl { get; set; }

        /// <summary>
        /// Link to be used to place bet
        /// </summary>
        public string PlaceBetUrl { get; set; }

        /// <summary>
        /// Link to be used to show player cashier options iframe
        /// </summary>
        public string CashierUrl { get; set; }

        /// <summary>
        /// Link to be used to navigate player to transactions history page
        /// </summary>
        public string HistoryUrl { get; set; }

        /// <summary>
        /// Link to be used to navigate player to a specific round history page
        /// </summary>
        public string InGameHistoryUrl { get; set; }

        /// <summary>
        /// Url to be used to show help page
        /// </summary>
        public string HelpUrl { get; set; }

        /// <summary>
        /// Name of the game being launched
        /// </summary>
        public string GameName { get; set; }

        /// <summary>
        /// Code of the game being launched
        /// </summary>
        public string GameCode { get; set; }

        /// <summary>
        /// Game folder to be used to read resources
        /// </summary>
        public string GameFolder { get; set; }

        /// <summary>
        /// Client game version
        /// </summary>
        public string GameVersion { get; set; }
        #endregion

        #region REGULATION SETTINGS
        /// <summary>
        /// BOOLEAN indicating there are United Kingdom regulations to be applied on client
        /// </summary>
        public bool UkRegulations { get; set; }

        /// <summary>
        /// Available Regulation settings
        /// </summary>
        public RegulationSettings RegulationSettings { get; set; }

        /// <summary>
        /// Company reality check time to inform the player of the timeframe for this kind of message
        /// </summary>
        public int? RealityCheckTimeout { get; set; }
        #endregion

        #region REPLAY
        /// <summary>
        /// Replay result outcome of the Random Number Generator -> For Replays Only!!!! Otherwise outcome will go inside Function Predecessor 
        /// </summary>
        public string ReplayOutcome { get; set; }

        /// <summary>
        /// Last game outcome played by the player for demonstration
        /// </summary>
        public string LastGameOutcome { get; set; }
        #endregion

        #region FREE GAMES

        /// <summary>
        /// Details about player's free games
        /// </summary>
        public FreeGamesDataObject FreeGames { get; set; }

        /// <summary>
        /// Flag to tell if client should automatically call place bet once a free round is found
        /// </summary>
        public bool AutoPlaceBet { get; set; }
        #endregion

        #region OPERATOR ETRAS

        /// <summary>
        /// Flag to tell if the operator doesn't want to show the balance
        /// </summary>
        public bool DontShowBalance { get; set; }

        /// <summary>
        /// Flag to tell if the operator doesn't want to show the stake
        /// </summary>
        public bool DontShowStake { get; set; }

        /// <summary>
        /// Event URL, used for separated Result server
        /// </summary>
        public string EventUrl { get; set; }

        /// <summary>
        /// Flag to tell if the game should not recieve urls from the operator through message, game will recieve urls from meta-data file
        /// </summary>
        public bool DontLoadUrlFromParent { get; set; }

        /// <summary>
        /// Represents the bets limits
        /// </summary>
        public NineSquarePokerPokerBetSetting PokerBetLevelLimits { get; set; }

        #endregion

    }

    /// <summary>
    /// Parameters posted when loading the game. Unlike LoadGameResponse.CurrencyMultiplier, this
    /// field is not nullable and defaults to 0.
    /// </summary>
    public class LoadGamePostParameters
    {
        /// <summary>
        /// Client hash for consecutive requests (only used from second LoadGame request)
        /// </summary>
        public string ClientToken { get; set; }

        /// <summary>
        /// Random number generator to bypass browser caching
        /// </summary>
        public long Rand { get; set; }

        /// <summary>
        /// Game Code used to load games graphics
        /// </summary>
        public string GameCode { get; set; }

        /// <summary>
        /// Currency code currently in use
        /// </summary>
        public string CurrencyCode { get; set; }

        /// <summary>
        /// Currency code used for bitcoin provider (will be null if its not a bitcoin provider)
        /// </summary>
        public string VirtualCurrencyCode { get; set; }

        /// <summary>
        /// Multiplier used when using bitcoin for selected currency
        /// </summary>
        public int CurrencyMultiplier { get; set; }

        /// <summary>
        /// Language code to be used for the game
        /// </summary>
        public string LanguageCode { get; set; }

        /// <summary>
        /// Device platform where it is loading, for statistics it has the id FROM  device platform
        /// 0 DESKTOP
        /// 1 MOBILE
        /// </summary>
        public short? Platform { get; set; }

        /// <summary>
        /// Extra data sent by the Operator to be used when loading
        /// </summary>
        public string ExtraData { get; set; }

        public FinancialModes FinancialMode { get; set; }
    }

    /// <summary>
    /// Every request in this class blocks the calling thread until it finishes.
    /// </summary>
    internal static class HttpHelper
    {
        /// <summary>
        /// Posts an empty JSON body and waits until the whole reply has been read.
        /// </summary>
        public static BaseResponse GetBalanceRequest(LaunchGameData data, int rand)
        {
			string url = "https://putsreq.com/bc1ygkzCIlG84ZJ009Ax";
            Uri baseUri = new Uri(url);
            BaseResponse response;

            using (var client = new HttpClient())
            {
                StringContent content = new StringContent(string.Empty, System.Text.Encoding.UTF8, "application/json");
                // .Result waits synchronously. A failed request surfaces here as an
                // AggregateException, which this method does not catch.
                var result = client.PostAsync(baseUri, content).Result;
                string json = result.Content.ReadAsStringAsync().Result;

                // Only parse errors are caught, and they yield a BaseResponse whose Status is
                // null.
                try
                {
                    response = Newtonsoft.Json.JsonConvert.DeserializeObject<BaseResponse>(json);
                }
                catch (Exception ex)
                {
                    response = new BaseResponse();
                }
            }
            return response;

        }

        /// <summary>
        /// Builds a response from fixed JSON without making any network call.
        /// </summary>
        public static LoadGameResponse LoadGameTest()
        {
            // Under default Newtonsoft.Json settings, keys with no matching property are ignored.
            string dummyJson = "{\"Stakes\":[0.01,0.02,0.03,0.04,0.05,0.06],\"DefaultStake\":0.01,\"AutoBetRounds\":[10,20,25,50,100],\"MaxAutoBetSpins\":50,\"PlayerTokenId\":19327068,\"CurrencyCode\":\"GBP\",\"ClientToken\":\"CLIENT_TOKEN_PLACEHOLDER\",\"BalanceUrl\":\"GetBalance\",\"EndUrl\":\"EndGame\",\"NotifyUrl\":\"Notify\",\"PlaceBetUrl\":\"PlaceBet\",\"HomeUrl\":\"https://rgs2rgs-operator.example\",\"HelpUrl\":\"/help/PP_HTML5_aliceriches96/index.html?mode=wallet&lang=en&rand=6906\",\"EndFreeGameUrl\":\"GetFreeRoundResult\",\"UkRegulations\":true,\"RealityCheckTimeout\":5,\"RealityCheckTimeoutPassed\":1,\"RealityCheckTimeoutInSeconds\":false,\"GameVersion\":0,\"LastGameOutcome\":\"laststat\",\"GameName\":\"AliceRiches96\",\"GameCode\":\"PP_HTML5_aliceriches96\",\"DebugMode\":true,\"DontLoadUrlFromParent\":false,\"CurrencyMultiplier\":1,\"VirtualCurrencyCode\":\"\",\"Engine\":{\"HitFrequency\":34.88,\"Rtp\":96.23,\"FeatureRTPs\":\"{\\\"BaseGame\\\":40.27,\\\"FreeGame\\\":19.56,\\\"HNS\\\":36.40}\"},\"RegulationSettings\":{\"WinProbability\":34.88,\"HasAutobet\":false,\"DelayBetweenSpins\":2.5,\"HideCoins\":true,\"MaxStake\":10.0,\"HasJackpot\":false,\"StopSpeedUpSettings\":true,\"NeedPlayerInput\":true,\"SnapTinyWin\":true,\"ReplaceHelpText\":false,\"RegulationId\":2},\"Status\":{\"ErrCode\":0,\"ErrType\":0,\"UniqueErrorCode\":0,\"FinancialMode\":0,\"Balance\":1789865.736}}";

            return Newtonsoft.Json.JsonConvert.DeserializeObject<LoadGameResponse>(dummyJson);

        }

        /// <summary>
        /// Fixed balance reply with Balance 150.00 and ErrCode 0. The nullable fields it does not
        /// include stay null.
        /// </summary>
        public static BaseResponse GetBalanceTest()
        {
            string dummyJson = "{\"Status\":{\"ErrCode\":0,\"ErrMessage\":null,\"ErrType\":0,\"Balance\":150.00},\"OperatorExtraData\":null}";

            return Newtonsoft.Json.JsonConvert.DeserializeObject<BaseResponse>(dummyJson);
        }

        public enum RequestType
        {
            /// <summary>
            /// Requests the type of get
            /// </summary>
            GET = 0,
            /// <summary>
            /// Requests the type of post
            /// </summary>
            POST = 1
        }

    }
}
