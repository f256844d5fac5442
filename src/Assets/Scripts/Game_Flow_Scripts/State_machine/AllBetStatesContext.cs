/*
 * Scene-level hub for the betting states: it exposes card containers, the seat arrow, UI panels
 * and session data, plus the current engine table, dealer and hands. Scene objects are found
 * lazily or in Awake. Other providers come through the reference holder passed to
 * ResolveReferences, which must run before GameStagesManager, AllSeats or UnregisterReference are
 * used. The engine-state accessors read GameSessionData's LastEngineState on every call, so they
 * reflect the newest state it holds.
 */
using BaseCode;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Game_Flow_Scripts.State_machine
{
    public class  AllBetStatesContext : MonoBehaviour, IReferenceRequest, IReferenceProvider
    {
        private IReferenceHolder referenceHolder;
        public GameSessionData gameSessionData;

        public StateController stateController;
        public PlayerHandsTextDisplay HandTextsDisplayer { get; private set; }
        public MainGameBetPanel MainGameBetPanel;

        [SerializeField] private CardsContainer _communityCardsContainer;

        SeatsArrow _seatArrow;

        [SerializeField] private CardsContainer _dealerCardsContainer;
        [SerializeField] private Sprite _cardBackSprite;

        List<CardsContainer> _playerHands;

        /// <summary>
        /// Looked up on first access and cached; if no SeatsArrow exists, the field stays null and
        /// the search runs again on each later access.
        /// </summary>
        public SeatsArrow SeatsArrow
        {
            get
            {
                if(_seatArrow is null)
                {
                    _seatArrow = FindFirstObjectByType<SeatsArrow>();
                }
                return _seatArrow;
            }
        }

        public CardsContainer CommunityCardsContainer { get { return _communityCardsContainer; } }
        public CardsContainer DealerCardsContainer { get { return _dealerCardsContainer; } }

        public Sprite CardBackSprite { get { return _cardBackSprite; } }

        /// <summary>
        /// Built once: each object tagged "Bet Holder" contributes its CardsContainer, then the
        /// list is sorted by sibling index so seat order follows the hierarchy instead of the
        /// search order. Holders created after the first access are not picked up.
        /// </summary>
        public List<CardsContainer> PlayerCardsContainers
        {
            get
            {
                if (_playerHands == null)
                {
                    _playerHands = new List<CardsContainer>();
                    GameObject[] holders = GameObject.FindGameObjectsWithTag("Bet Holder");
                    foreach (var item in holders)
                    {
                        _playerHands.Add(item.GetComponent<CardsContainer>());
                    }
                    _playerHands = _playerHands.OrderBy(c => c.transform.GetSiblingIndex()).ToList();
                }

                return _playerHands;
            }
        }

        void Awake()
        {
            HandTextsDisplayer = FindFirstObjectByType<PlayerHandsTextDisplay>(FindObjectsInactive.Include);
            gameSessionData = FindFirstObjectByType<GameSessionData>(FindObjectsInactive.Include);
        }

        /// <summary>
        /// Unlike the cached members, these search the scene, inactive objects included, on every
        /// access.
        /// </summary>
        public BettingUIUpdater BettingUIUpdater => FindFirstObjectByType<BettingUIUpdater>(FindObjectsInactive.Include);
        public BetManager BetManager => FindFirstObjectByType<BetManager>(FindObjectsInactive.Include);

        public BuyInStageUI GameStagesManager => RequestReference<BuyInStageUI>();

        public AllSeatsContext AllSeats => RequestReference<AllSeatsContext>();

        public void ResolveReferences(IReferenceHolder holder)
        {
            referenceHolder = holder;

            stateController = referenceHolder.RequestReference<StateController>();
        }

        private T RequestReference<T>() where T : IReferenceProvider
        {
            return referenceHolder.RequestReference<T>();
        }

        public void RegisterReference(IReferenceHolder holder)
        {
            holder.RegisterReference<AllBetStatesContext>(this);
        }

        /// <summary>
        /// Unregisters from the holder saved in ResolveReferences, not the one passed to
        /// RegisterReference.
        /// </summary>
        public void UnregisterReference()
        {
            referenceHolder.UnregisterReference<AllBetStatesContext>(this);
        }

        public BaseCode.Table Table => gameSessionData.LastEngineState.Table;
        public BaseCode.omahaPlayer Dealer => gameSessionData.LastEngineState.Dealer;

        public BaseCode.omahaPlayer[] PlayerHands => gameSessionData.LastEngineState.PlayerHands;
    }
}
