/*
 * Turns seat, betting and game-state events into dealer signals that go out through the sibling
 * DealerAdapter. Nothing is hooked up until ResolveReferences runs. It sizes two per-seat counter
 * lists to the seat count and subscribes to buy-in, unbuy, win, lose, bet-or-check and
 * state-change events. Buy-in counts decide when a welcome is sent, and consecutive-bet counts
 * decide when a check means surprise. Awake adds EngagedTriger and PushedHandObserver to the same
 * object. State changes raise startTimer and stopTimer for EngagedTriger, and the first-card step
 * raises onFirstcardDeal for PushedHandObserver.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Dealer_Api_alvitra;
using Dealer_Api_alvitra.Data;
using Game_Engine;
using UnityEngine;
using UnityEngine.Events;
using BaseCode;

namespace Dealer.AdaptersUtils
{
    [RequireComponent(typeof(DealerAdapter))]
    public class DealerSignalFinder : MonoBehaviour, IReferenceRequest
    {
        /// <summary>
        /// A check sends Surprised when the active seat's run of bets has reached this count.
        /// Example: bet, bet, check gives a count of 2, so the signal is sent and the count goes
        /// back to 0.
        /// </summary>
        const int Consecutive_CeckForSurprised = 2;

        private AllSeatsContext _allSeats;
        private DealerAdapter _adapter;
        /// <summary>
        /// Buy-ins per seat, indexed by seat position. A seat's first buy-in while its count is 0
        /// sends the welcome signal, and an unbuy sets the count back to 0.
        /// </summary>
        private List<int> _buyInCounts;
        private List<int> _consecutiveBets;
        private BetManager _betManager;
        private GameStateFactory _gameStateFactory;
        private GameStateMachine _stateMachine;
        private EngagedTriger _engagedTrigerHelper;
        private PushedHandObserver _pushedHandObserver;
        public UnityEvent onFirstcardDeal;
        /// <summary>
        /// Raised when the waiting-for-bets state begins; stopTimer is raised on every other state
        /// change and after every bet or check.
        /// </summary>
        public UnityEvent startTimer;
        public UnityEvent stopTimer;
        private void Awake()
        {
            _adapter = GetComponent<DealerAdapter>();
            Init();
        }

        public void Init()
        {
            // AddComponent adds a new instance each time, so every extra call to Init attaches
            // another pair of helpers.
            _engagedTrigerHelper = gameObject.AddComponent<EngagedTriger>();
            _pushedHandObserver = gameObject.AddComponent<PushedHandObserver>();
        }

        public void ResolveReferences(IReferenceHolder holder)
        {
            _allSeats = holder.RequestReference<AllSeatsContext>();
            _allSeats.onBuyInSeat += BuyIn;
            // The lists are created with capacity only and then filled with zeros, so that
            // indexing by seat position works.
            _buyInCounts = new List<int>(_allSeats.seats.Count);
            _consecutiveBets = new List<int>(_allSeats.seats.Count);
            for (int i = 0; i < _allSeats.seats.Count; i++)
            {
                _buyInCounts.Add(0);
                _consecutiveBets.Add(0);
            }

            int seatId = 0;
            foreach (var seat in _allSeats.seats)
            {
                seat.onLose += LoseTriger;
                // Copies the index so each lambda captures its own seat number rather than the
                // loop counter's final value.
                var id = seatId;
                seat.onWin += () => WinSeat(id);
                seatId++;
            }

            _allSeats.onSeatUnbought += OnSeatUnBouth;
            // The BetManager is found by a scene search that includes inactive objects, not
            // through the holder.
            _betManager = FindFirstObjectByType<BetManager>(FindObjectsInactive.Include);
            _betManager.OnPlaceBetOrCheck += OnPlacedOrCeck;

            _gameStateFactory = holder.RequestReference<GameStateFactory>();
            _stateMachine = holder.RequestReference<GameStateMachine>();
            _stateMachine.OnStateChange += GameStateChanged;
        }

        /// <summary>
        /// A win multiplier above 1.5 counts as a real win. A multiplier of 1.5 or less sends the
        /// relieved signal instead, and a null multiplier list always counts as a win. Example: 2.0
        /// gives PlayerWin and 1.0 gives Relevied.
        /// </summary>
        private void WinSeat(int seatId)
        {
            GameSessionData gameData = FindFirstObjectByType<GameSessionData>(FindObjectsInactive.Include);
            if (gameData.LastEngineState.BlindMultipliers != null)
            {
                if (gameData.LastEngineState.BlindMultipliers[seatId] > 1.5m)
                {
                    WinTriger(seatId);
                }
                else
                {
                    ReleviedTriger();
                }
            }
            else
            {
                WinTriger(seatId);
            }
        }

        private void GameStateChanged(object sender, BaseGameState state)
        {
            // Compares runtime classes of states fetched from the factory, so any instance of the
            // matching state class passes.
            if (state.GetType() == _gameStateFactory.GetStateByType(PlayerStateType.POST_BUY_IN).GetType())
            {
                FirstCardTriger();
            }

            if (state.GetType() == _gameStateFactory.GetStateByType(PlayerStateType.WAITING_FOR_BETS).GetType())
            {
                startTimer?.Invoke();
            }
            else
            {
                stopTimer?.Invoke();
            }

            // Entering FLOP, TURN or RIVER gives a random chance of the playful signal.
            var playfulStates = new List<PlayerStateType>();
            playfulStates.Add(PlayerStateType.FLOP);
            playfulStates.Add(PlayerStateType.RIVER);
            playfulStates.Add(PlayerStateType.TURN);
            if (playfulStates.Count(stateType => (_gameStateFactory.GetStateByType(stateType).GetType() ==
                                                     state.GetType())) != 0)
            {
                this.RandomCallPlayFoul();
            }
        }

        private void OnPlacedOrCeck(object sender, ClientExtraData Datas)
        {
            var ActiveSeat = _betManager.CurrentActiveSeat;
            // Seats beyond the counter list are ignored for counting, but the timer still stops
            // below.
            if (_consecutiveBets.Count > ActiveSeat)
            {
                if (Datas.IsBetAction)
                {
                    _consecutiveBets[ActiveSeat]++;
                }
                else
                {
                    if (_consecutiveBets[ActiveSeat] >= Consecutive_CeckForSurprised)
                    {
                        SurprisedTriger();
                    }

                    _consecutiveBets[ActiveSeat] = 0;
                }
            }
            stopTimer?.Invoke();
        }

        private void PushedHand(int id)
        {
            PushTriger();
        }

        private void OnSeatUnBouth(SeatContext seat, int id)
        {
            SadTriger();
            // The leave signal is sent first, even for an id with no counter.
            if (_buyInCounts.Count <= id)
                return;
            _buyInCounts[id] = 0;
        }

        private void OnUndoBet(object sender, BetAction actionsBet)
        {
            _buyInCounts[actionsBet.BetIndex]--;
            if (_buyInCounts[actionsBet.BetIndex] <= 0)
            {
                SadTriger();
            }
        }

        private void OnDisable()
        {
            _allSeats.onBuyInSeat -= BuyIn;
            foreach (var seat in _allSeats.seats)
            {
                seat.onLose -= LoseTriger;
            }
        }

        private void OnDestroy()
        {
            _allSeats.onSeatUnbought -= OnSeatUnBouth;
            _betManager.OnPlaceBetOrCheck -= OnPlacedOrCeck;
            _stateMachine.OnStateChange -= GameStateChanged;
        }

        /// <summary>
        /// Example: with a count of 0, a buy-in sends the welcome and sets the count to 1; a second
        /// buy-in at 1 sends nothing and sets it to 2.
        /// </summary>
        private void BuyIn(int index)
        {
            if (_buyInCounts.Count <= index)
                return;

            if (_buyInCounts[index] < 1)
            {
                WelcomeTriger();
            }

            _buyInCounts[index]++;
        }

        public void WelcomeTriger()
        {
            _adapter.SendSingnal(SignalType.PlayerJoins);
        }

        public void LoseTriger()
        {
            _adapter.SendSingnal(SignalType.PlayerLose);
        }

        /// <summary>
        /// The seat id does not change the signal; every win sends the same PlayerWin.
        /// </summary>
        public void WinTriger(int id)
        {
            _adapter.SendSingnal(SignalType.PlayerWin);
        }

        public void SadTriger()
        {
            _adapter.SendSingnal(SignalType.PlayerLeaves);
        }

        public void PushTriger()
        {
            _adapter.SendSingnal(SignalType.Draw);
        }

        public void SurprisedTriger()
        {
            _adapter.SendSingnal(SignalType.Surprised);
        }

        /// <summary>
        /// onFirstcardDeal is what starts PushedHandObserver's polling.
        /// </summary>
        public void FirstCardTriger()
        {
            _adapter.SendSingnal(SignalType.FirstCardDeal);
            onFirstcardDeal?.Invoke();
        }

        public void ReleviedTriger()
        {
            _adapter.SendSingnal(SignalType.Relevied);
        }

        public void RandomCallPlayFoul()
        {
            // The integer overload excludes the maximum, so the result is 0 to 4 and the playful
            // signal comes one time in five.
            if (UnityEngine.Random.Range(0, 5) == 1)
            {
                PlayfoulTriger();
            }
        }

        public void PlayfoulTriger()
        {
            _adapter.SendSingnal(SignalType.Playfoul);
        }

        /// <summary>
        /// EngagedTriger calls this when its wait finishes without being stopped.
        /// </summary>
        public void EngagedTriger()
        {
            _adapter.SendSingnal(SignalType.Engaged);
        }
    }
}
