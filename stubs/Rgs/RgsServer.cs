// Stand-in for the remote game server (RGS): sessions and the answers to the client's five calls.
using System;
using System.Collections.Generic;
using System.Linq;
using BaseCode;
using Game_Engine;
using Newtonsoft.Json;
using Rensario.ExternalGamesEngines.Common;

namespace Rgs
{
    /// <summary>
    /// One player's session, keyed by the launch token, which is also the ClientToken handed out.
    /// The round's state (antes, side bets, cards, deck, grid, dealer, play bets, round, seats to
    /// act) is the engine state it keeps.
    /// </summary>
    public class RgsSession
    {
        public long PlayerTokenId;
        public decimal Balance;
        public long TicketId;
        public bool TicketOpen;
        public decimal RoundWin;
        public int Round;
        public string EngineState;
        public PlaceBetResponse LastAnswer;
        public readonly List<string> Calls = new List<string>();
    }

    /// <summary>
    /// Answers the JSON bodies of /Client/LoadGame, PlaceBet, GetBalance, Notify and EndGame.
    /// </summary>
    public class RgsServer
    {
        public readonly RgsSettings Settings;
        private readonly IBaseAdapter engine;
        private readonly Dictionary<string, RgsSession> sessions = new Dictionary<string, RgsSession>();
        private long lastPlayerTokenId = 19327000;
        private long lastTicketId = 5000;

        public RgsServer(RgsSettings settings)
        {
            Settings = settings;
            engine = new NineSquarePokerEngine(new SideBetPayouts(settings.Payouts));
        }

        public string Answer(string endpoint, string body)
        {
            lock (sessions)
            {
                RgsSession session = Session(JsonConvert.DeserializeObject<ClientBaseRequest>(body).ClientToken);
                session.Calls.Add(endpoint);
                switch (endpoint)
                {
                    case "LoadGame":
                        return LoadGame(JsonConvert.DeserializeObject<LoadGamePostParameters>(body));
                    case "PlaceBet":
                        return PlaceBet(JsonConvert.DeserializeObject<PlaceBetData>(body));
                    case "EndGame":
                        return EndGame(JsonConvert.DeserializeObject<ClientEndGameRequest>(body));
                }
                if (endpoint == "Notify" && session.LastAnswer != null)
                {
                    session.LastAnswer.Status = Status(session);
                    return JsonConvert.SerializeObject(session.LastAnswer);
                }
                return JsonConvert.SerializeObject(new BaseResponse { Status = Status(session) });
            }
        }

        /// <summary>
        /// The session of a launch token, or null before its first call.
        /// </summary>
        public RgsSession Find(string token)
        {
            lock (sessions)
            {
                return sessions.TryGetValue(token, out RgsSession session) ? session : null;
            }
        }

        private RgsSession Session(string token)
        {
            if (!sessions.TryGetValue(token ?? "", out RgsSession session))
            {
                session = sessions[token ?? ""] = new RgsSession { PlayerTokenId = ++lastPlayerTokenId, Balance = Settings.Balance };
            }
            return session;
        }

        /// <summary>
        /// The one place every answer's status comes from: the balance, and the error answers the settings ask for.
        /// </summary>
        private StatusDataObject Status(RgsSession session, bool overBalance = false)
        {
            StatusDataObject status = new StatusDataObject { Balance = session.Balance };
            string endpoint = session.Calls.LastOrDefault();
            // A balance report below the smallest buy-in (one chip and its blind at the smallest stake) is insufficient,
            // and so is a bet over the balance.
            if (overBalance || (endpoint == "LoadGame" || endpoint == "GetBalance") && session.Balance < 2 * Settings.Stakes.Min())
            {
                status.ErrType = ErrorType.Error;
                status.ErrCode = ErrorCode.InsufficientBalance;
                status.ErrMessage = "Insufficient balance";
            }
            if (endpoint != null && Settings.Next.Remove(endpoint, out string kind))
            {
                status.ErrType = kind == "Error" ? ErrorType.Error : kind == "Retry" ? ErrorType.Retry : status.ErrType;
                status.ErrMessage = kind == "NoBalance" ? status.ErrMessage : Settings.ErrorMessage;
                status.Balance = kind == "NoBalance" ? null : status.Balance;
            }
            return status;
        }

        private bool RoundOpen(RgsSession session)
        {
            return session.TicketOpen && session.Round < NineSquarePokerEngine.Results;
        }

        private string LoadGame(LoadGamePostParameters request)
        {
            string token = string.IsNullOrEmpty(request.ClientToken) ? Guid.NewGuid().ToString("N") : request.ClientToken;
            RgsSession session = Session(token);
            LoadGameResponse answer = new LoadGameResponse
            {
                Stakes = Settings.Stakes,
                DefaultStake = Settings.DefaultStake,
                AutoBetRounds = new List<int>(),
                CurrencyMultiplier = 1,
                PlayerTokenId = session.PlayerTokenId,
                ClientToken = token,
                CurrencyCode = request.CurrencyCode ?? "USD",
                BalanceUrl = "GetBalance",
                EndUrl = "EndGame",
                NotifyUrl = "Notify",
                PlaceBetUrl = "PlaceBet",
                GameName = request.GameCode,
                GameCode = request.GameCode,
                RegulationSettings = new RegulationSettings { RegulationId = regulationType.Com },
                LastGameOutcome = RoundOpen(session) && !Settings.Replay ? JsonConvert.SerializeObject(session.LastAnswer) : null,
                ReplayOutcome = RoundOpen(session) && Settings.Replay ? JsonConvert.SerializeObject(session.LastAnswer) : null,
                Status = Status(session)
            };
            if (Settings.LoadGame != null) JsonConvert.PopulateObject(Settings.LoadGame, answer);
            return JsonConvert.SerializeObject(answer);
        }

        /// <summary>
        /// Body.Input -> EngineInput -> ExtraData; PlacedAnteBets marks the buy-in, else it is the
        /// next seat's action. The client sees the engine state without the deck, and without the
        /// dealer's cards before the results.
        /// </summary>
        private string PlaceBet(PlaceBetData request)
        {
            RgsSession session = Session(request.ClientToken);
            BasicClientInput basic = JsonConvert.DeserializeObject<BasicClientInput>(request.Input);
            NineSquarePokerInput input = JsonConvert.DeserializeObject<NineSquarePokerInput>(basic.EngineInput);
            ClientExtraData extra = JsonConvert.DeserializeObject<ClientExtraData>(input.ExtraData);
            bool buyIn = extra.PlacedAnteBets != null;
            if (!buyIn && !RoundOpen(session))
            {
                throw new InvalidOperationException("No round is open for this session.");
            }
            input.LastEngineState = buyIn ? "" : session.EngineState;
            BaseOutputModel output = buyIn ? engine.Init(input) : engine.Action(input);
            if (output.Ticket.TotalBet > session.Balance)
            {
                // Refused, and nothing changes: a buy-in answers the state of no round, an action the state the client has.
                if (buyIn) input.LastEngineState = JsonConvert.SerializeObject(new EngineStateData());
                return JsonConvert.SerializeObject(new PlaceBetResponse
                {
                    Input = buyIn ? input : session.LastAnswer.Input,
                    Ticket = buyIn ? null : session.LastAnswer.Ticket,
                    Balance = new BalanceData { BalanceBefore = session.Balance, BalanceAfter = session.Balance },
                    Status = Status(session, true)
                });
            }
            if (buyIn)
            {
                session.TicketId = ++lastTicketId;
                session.TicketOpen = true;
                session.RoundWin = 0;
            }
            decimal before = session.Balance;
            session.Balance += output.Ticket.TotalWinAmount - output.Ticket.TotalBet;
            session.RoundWin += output.Ticket.TotalWinAmount;
            session.EngineState = output.State.LastEngineState;

            EngineStateData view = JsonConvert.DeserializeObject<EngineStateData>(session.EngineState);
            session.Round = view.CurrentRound;
            view.Deck = null;
            if (view.CurrentRound < NineSquarePokerEngine.Results)
            {
                view.Dealer = new omahaPlayer();
            }
            NineSquarePokerInput answerInput = (NineSquarePokerInput)output.Input;
            answerInput.LastEngineState = JsonConvert.SerializeObject(view);
            session.LastAnswer = new PlaceBetResponse
            {
                Input = answerInput,
                Ticket = new NineSquarePokerTicket
                {
                    Id = session.TicketId,
                    TotalBet = output.Ticket.TotalBet,
                    TotalWinAmount = session.RoundWin,
                    IsRoundEnded = output.Ticket.IsRoundEnded
                },
                Balance = new BalanceData { BalanceBefore = before, BalanceAfter = session.Balance },
                Status = Status(session)
            };
            return JsonConvert.SerializeObject(session.LastAnswer);
        }

        private string EndGame(ClientEndGameRequest request)
        {
            RgsSession session = Session(request.ClientToken);
            if (request.Id == session.TicketId)
            {
                session.TicketOpen = false;
            }
            return JsonConvert.SerializeObject(new BaseResponse { Status = Status(session) });
        }
    }
}
