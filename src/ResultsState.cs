/*
 * Plays out the end of a hand: it reveals the dealer's cards, highlights the winning hands and
 * shows each seat's result before signalling the end of the round. EnterState starts ShowHands.
 * ShowHands resolves side bets, waits on the public continueToComparing gate, deals the dealer's
 * cards and then runs DisplayHands. Results come from gameSessionData.LastEngineState, where
 * SeatsWinState, PlayerHands and BlindMultipliers are read by seat index. If the dealer qualifies,
 * losing seats are handled together and the rest one by one. If not, pushes are handled together
 * and the remaining seats one by one. WaitForEndRound finally raises StateController.OnEndRound.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Game_Flow_Scripts.State_machine;
using UnityEngine;
using UnityEngine.UI;

internal class ResultsState : BaseGameState, IReferenceRequest
{
	/// <summary>
	/// Raised once per ShowHands run, after the last dealer card has been flipped and before the
	/// dealer's hand is highlighted.
	/// </summary>
	public System.Action onDealerCardsDealt;
	/// <summary>
	/// Gate polled each frame by ShowHands before the dealer cards are revealed. EnterState sets it
	/// to true, so the reveal waits only if other code sets it false in the meantime.
	/// </summary>
	public bool continueToComparing;

	private const float DELAY_DEALER_HAND_DISPLAY = 2.5f;
	private const float DELAY_AUDIO_PLAY = 1f;
	private const float DELAY_HAND_RESULT = 0.1f;
	private const float DELAY_ROUND_END = 0.2f;
	private const float CARD_LIFT_DISTANCE = 0.1f;
	private const float CARD_LIFT_DURATION = 0.1f;

	protected AllBetStatesContext allBetStatesContext;
	private BetManager betManager;
	private BettingUIUpdater bettingUIUpdater;
	private BetCalculator betCalculator;
	private AllSeatsContext allSeats;
	/// <summary>
	/// Panel for the blind celebration, used only when a win's blind multiplier reaches the Big
	/// threshold or higher.
	/// </summary>
	[SerializeField] private BlindResultPanel blindResultsPanel;
	[SerializeField] private PlayerResultPanel playerResultsPanel;
	[SerializeField] private DealerResultPanel dealerResultsPanel;
	[SerializeField] private GameObject[] objectsToHide;
	/// <summary>
	/// Thresholds that WinTypeFromMultiplier compares blind multipliers against. They are checked
	/// from Mega down, so they are expected to rise from Big to Super to Mega.
	/// </summary>
	[SerializeField] private float minBigWin;
	[SerializeField] private float minSuperWin;
	[SerializeField] private float minMegaWin;
	private List<SeatChangeListener> seatChangeListeners;
	[SerializeField] private CardsContainer _communityCardsContainer;
	[SerializeField] private CardsContainer _dealerCardsContainer;
	[SerializeField] private Sprite _cardBackSprite;
	private List<CardsContainer> _playerHands;
	private GameSessionData gameSessionData;
	private SeatsArrow seatsArrow;
	private StateController stateController;
	private DealerChipLaser chipLaser;

	/// <summary>
	/// Glow sprites indexed by the glowNum argument of ShowHandOfPlayer, where 0 to 2 are valid.
	/// Losing batches use 1, pushing batches and the dealer use 2, and single seats use their
	/// win-state integer.
	/// </summary>
	[SerializeField] private Sprite[] glowSpritesArr = new Sprite[3];
	private CardsContainer CommunityCardsContainer => _communityCardsContainer;

	private CardsContainer DealerCardsContainer => _dealerCardsContainer;

	private Sprite CardBackSprite => _cardBackSprite;

	/// <summary>
	/// Built lazily on first access and cached afterwards, so holders tagged later are not picked
	/// up. List positions are used as seat indexes everywhere, in the same way as PlayerHands and
	/// allSeats.seats.
	/// </summary>
	private List<CardsContainer> PlayerCardsContainers
	{
		get
		{
			if (_playerHands == null)
			{
				_playerHands = new List<CardsContainer>();
				GameObject[] holders = GameObject.FindGameObjectsWithTag("Bet Holder");
				foreach (GameObject holder in holders)
				{
					_playerHands.Add(holder.GetComponent<CardsContainer>());
				}
				// Sorting by sibling index makes the list follow the hierarchy order of the
				// holders instead of the order FindGameObjectsWithTag returns them in.
				_playerHands = (from c in _playerHands
					orderby c.transform.GetSiblingIndex()
					select c).ToList();
			}
			return _playerHands;
		}
	}

	private BaseCode.Table Table => gameSessionData.LastEngineState.Table;

	private BaseCode.omahaPlayer Dealer => gameSessionData.LastEngineState.Dealer;

	private BaseCode.omahaPlayer[] PlayerHands => gameSessionData.LastEngineState.PlayerHands;

	/// <summary>
	/// Only the context and the session data are found here. Every other reference arrives through
	/// ResolveReferences, which has to run before EnterState because ShowHands uses seatsArrow and
	/// stateController right away.
	/// </summary>
	private void Awake()
	{
		allBetStatesContext = Object.FindFirstObjectByType<AllBetStatesContext>(FindObjectsInactive.Include);
		gameSessionData = Object.FindFirstObjectByType<GameSessionData>(FindObjectsInactive.Include);
	}

	public override void EnterState()
	{
		Time.timeScale = CustomTimeScale;
		// Resets the gate each time the state is entered, so a false value left over from a
		// previous round cannot block the dealer reveal.
		continueToComparing = true;
		StartCoroutine(ShowHands());
	}

	public override void ExitState()
	{
	}

	public void ResolveReferences(IReferenceHolder holder)
	{
		betManager = Object.FindFirstObjectByType<BetManager>(FindObjectsInactive.Include);
		bettingUIUpdater = Object.FindFirstObjectByType<BettingUIUpdater>(FindObjectsInactive.Include);
		betCalculator = Object.FindFirstObjectByType<BetCalculator>(FindObjectsInactive.Include);
		allSeats = holder.RequestReference<AllSeatsContext>();
		seatsArrow = Object.FindFirstObjectByType<SeatsArrow>();
		seatChangeListeners = holder.RequestReferences<SeatChangeListener>();
		stateController = holder.RequestReference<StateController>();
		chipLaser = Object.FindFirstObjectByType<DealerChipLaser>();
	}

	/// <summary>
	/// The reveal is paced by audio. The card flip is started without waiting for it, while the
	/// dealing clip is waited on, so each card takes as long as its clip. Dealer.Cards is indexed
	/// by the number of card slots in the dealer container, so it needs at least that many cards.
	/// </summary>
	private IEnumerator ShowHands()
	{
		Time.timeScale = CustomTimeScale;
		seatsArrow.Disable();
		allBetStatesContext.HandTextsDisplayer.UpdateHandTexts(allBetStatesContext.PlayerHands);
		yield return new WaitForSeconds(1f);
		// Side bets are fully resolved before the decorative objects are hidden and before the
		// main hand is compared.
		yield return stateController.ResolveSideBets();
		HideObjects();

		yield return new WaitForSeconds(1f);

		while (!continueToComparing)
		{
			yield return null;
		}

		for (int i = 0; i < DealerCardsContainer.playerCards.Count; i++)
		{
			DealerCardsContainer.AssignSingleCard(Dealer.Cards[i], int.MinValue);
			StartCoroutine(Helper.RotateCard(DealerCardsContainer.playerCards[i].GetComponent<Image>(), CardBackSprite, 0.5f, DealerCardsContainer.playerCardsPositions[i].rotation.z));
			yield return StartCoroutine(Singleton<AudioManager>.Instance.PlayAndWaitForAudioSource(AudioClipNames.CardDealingCommunity));
			// The glow canvas sorting order is changed only after the card's clip has finished.
			DealerCardsContainer.playerCardsPositions[i].Find("Glow").GetComponent<Canvas>().sortingOrder = 41;
		}

		onDealerCardsDealt?.Invoke();
		yield return new WaitForSeconds(0.5f);

		yield return StartCoroutine(DisplayHands());
	}


	/// <summary>
	/// Starts one flight and one spin for each card, 0.15 s apart, and returns after the last card
	/// has started, not after the flights end. The spin covers 360 * 5 = 1800 degrees over 2 s. The
	/// target has y at twice the screen height, which puts it above the visible area.
	/// </summary>
	public IEnumerator CardsFlyingAnimation(List<RectTransform> cards)
	{
		Vector3 targetPosition = new Vector3(0, Screen.height * 2 , 0);
		float flightSpeed = 1f;
		float rotationDuration = 2f;
		float rotationAngle = 360 * 5;

		foreach (var card in cards)
		{
			StartCoroutine(Helper.MoveFromTo(card, card.position, targetPosition, flightSpeed));
			StartCoroutine(Helper.RotateCardOvertime(card, rotationAngle, rotationDuration));

			yield return new WaitForSeconds(0.15f);
		}
	}

	/// <summary>
	/// Fades the seat after 0.4 s at 0.8 alpha per second, so a fully opaque seat takes about 1.25
	/// s to fade out. The loop ends once alpha reaches 0. CanvasGroup clamps alpha to that range,
	/// so the value does not go negative.
	/// </summary>
	private IEnumerator HideSeat(int seatIndex)
	{
		yield return new WaitForSeconds(0.4f);

		CanvasGroup canvasGroup = allSeats.seats[seatIndex].GetComponent<CanvasGroup>();
		float speed = 0.8f;

		while (canvasGroup.alpha > 0)
		{
			canvasGroup.alpha -= Time.deltaTime * speed;

			yield return null;
		}
	}

	private void HideObjects()
	{
		// A null array means nothing is hidden. Null entries inside a non-null array are not
		// skipped.
		if (objectsToHide == null)
		{
			return;
		}

		foreach (var ob in objectsToHide)
		{
			ob.SetActive(false);
		}
	}

	/// <summary>
	/// The dealer's qualification decides how seats are grouped. Qualified: losers are shown
	/// together first, then every other seat one at a time, pushes included. Not qualified: a
	/// notice is shown, then pushes together, then the remaining seats one at a time with pushes
	/// skipped because they were already settled. The seat arrow is enabled only for the one-by-one
	/// phase.
	/// </summary>
	private IEnumerator DisplayHands()
	{
		yield return StartCoroutine(DisplayDealerHand());
		dealerResultsPanel.gameObject.SetActive(false);

		if (gameSessionData.LastEngineState.IsDealerQualified)
		{
			yield return StartCoroutine(ProcessLosingHands());

			seatsArrow.Enable();
			
			yield return StartCoroutine(ProcessNonLosingHands());
		}
		else
		{
			yield return StartCoroutine(ShowDealerNotQualifying());
			yield return SolvePushingSimultaneously();

			seatsArrow.Enable();

			yield return StartCoroutine(ProcessNonLosingHands(false));
		}


		DisableAllSeats();
		seatsArrow.gameObject.SetActive(false);
		EndRound();

	}

	/// <summary>
	/// Handles all pushing seats as one batch. It highlights them together, shows a single push
	/// panel with every pushing seat index and an empty hand text, and then sends each seat's cards
	/// away 1 s apart. Money is returned through betManager.PushHand per seat. The blind-multiplier
	/// check that ProcessPush makes is not used here.
	/// </summary>
	private IEnumerator SolvePushingSimultaneously()
	{
		List<int> pushingHandsIndexes = GetPushingHandsIndexes();

		if (pushingHandsIndexes.Count == 0)
		{
			yield break;
		}

		yield return new WaitForSeconds(0.5f);

		// Seats are disabled first so that only the pushing seats show as enabled during the 2 s
		// pause.
		DisableAllSeats();

		for (int i = 0; i < pushingHandsIndexes.Count; i++)
		{
			int index = pushingHandsIndexes[i];
			allSeats.seats[index].EnableSeat();
		}

		yield return new WaitForSeconds(2);

		List<Image> allGlows = new List<Image>();
		List<RectTransform> allCardsToMove = new List<RectTransform>();

		for (int i = 0; i < pushingHandsIndexes.Count; i++)
		{
			int index = pushingHandsIndexes[i];
			allSeats.seats[index].HideHandText();

			// Seats with a win state of -1 or no bet are left out of the highlight and payout,
			// though they still had their seat enabled and their hand text hidden above.
			if (ShouldProcessPlayerHand(index))
			{
				List<Image> glowingImages = ShowHandOfPlayer(PlayerHands[index], index,2);
				List<RectTransform> cardsToMoveUp = GetCardsToMoveUp(index);

				// MoveCardsUp and ResetCardPositionsAndGlow pair the glow list and the card list
				// by index. For that reason each seat's glows and cards are sorted with the same
				// key, descending Canvas sorting order, before they are appended.
				allGlows = allGlows.Concat(glowingImages.OrderByDescending(card => card.transform.parent.GetComponentInChildren<Canvas>().sortingOrder)).ToList();
				allCardsToMove = allCardsToMove.Concat(cardsToMoveUp.OrderByDescending(card => card.transform.parent.GetComponentInChildren<Canvas>().sortingOrder)).ToList();

				betManager.PushHand(index);
			}
		}

		// Show glow on all cards and move them
		for (int i = 0; i < allGlows.Count; i++)
		{
			allGlows[i].enabled = true;
		}

		// Started without waiting. The fixed 2 s wait that follows covers the lift, which takes
		// CARD_LIFT_DURATION.
		StartCoroutine(MoveCardsUp(allGlows, allCardsToMove));

		// Wait for a moment to appreciate the glow and movement
		yield return new WaitForSeconds(2);

		ResetCardPositionsAndGlow(allGlows, allCardsToMove);

		yield return new WaitForSeconds(0.5f);
		dealerResultsPanel.gameObject.SetActive(false);

		// Display results for all pushing hands in a single panel
		playerResultsPanel.DisplayPush("", pushingHandsIndexes.ToArray());
		playerResultsPanel.SetNextAnimation(2);
		yield return new WaitForSeconds(0.1f);
		playerResultsPanel.PlayAnimation();
		yield return StartCoroutine(PlayPushSound());

		yield return new WaitForSeconds(1.5f);
		playerResultsPanel.ExitAnimation();

		// Cleanup and move to next state
		for (int i = 0; i < pushingHandsIndexes.Count; i++)
		{
			int index = pushingHandsIndexes[i];

			// Each seat's cards are sent off in ascending Canvas sorting order. Flights and fades
			// overlap with the 1 s wait before the next seat starts.
			StartCoroutine(CardsFlyingAnimation(PlayerCardsContainers[index].playerCards.Select(a => a.transform.parent.GetComponent<RectTransform>()).OrderBy(a => a.GetComponentInChildren<Canvas>().sortingOrder).ToList()));
			StartCoroutine(HideSeat(index));

			yield return new WaitForSeconds(1f);
		}

		yield return new WaitForSeconds(1f);
		DisableAllSeats();
		yield return new WaitForSeconds(1f);
		CleanupAfterPlayerHandProcessed();
	}

	/// <summary>
	/// Collects the seat indexes whose engine win state equals PUSH. It scans only the first
	/// PlayerHands.Length entries of SeatsWinState.
	/// </summary>
	private List<int> GetPushingHandsIndexes()
	{
		List<int> pushingHandsIndexes = new List<int>();

		for (int i = 0; i < PlayerHands.Length; i++)
		{
			if (gameSessionData.LastEngineState.SeatsWinState[i] == (int)HAND_RESULT.PUSH)
			{
				pushingHandsIndexes.Add(i);
			}
		}


		return pushingHandsIndexes;
	}

	/// <summary>
	/// Mirrors SolvePushingSimultaneously for losing seats. The differences are glow index 1,
	/// bettingUIUpdater.LoseHand in place of PushHand, panel animation 1 and the lose sound. It
	/// returns at once when no seat lost.
	/// </summary>
	private IEnumerator ProcessLosingHands()
	{
		List<int> losingHandsIndexes = GetLosingHandsIndexes();

		if (losingHandsIndexes.Count == 0)
		{
			yield break;
		}

		yield return new WaitForSeconds(0.5f);

		DisableAllSeats();

		// Enable all seats involved in losing
		for (int i = 0; i < losingHandsIndexes.Count; i++)
		{
			int index = losingHandsIndexes[i];
			allSeats.seats[index].EnableSeat();
		}

		yield return new WaitForSeconds(2);

		List<Image> allGlows = new List<Image>();
		List<RectTransform> allCardsToMove = new List<RectTransform>();

		for (int i = 0; i < losingHandsIndexes.Count; i++)
		{
			int index = losingHandsIndexes[i];
			allSeats.seats[index].HideHandText();

			if (ShouldProcessPlayerHand(index))
			{
				List<Image> glowingImages = ShowHandOfPlayer(PlayerHands[index], index,1);
				List<RectTransform> cardsToMoveUp = GetCardsToMoveUp(index);

				allGlows = allGlows.Concat(glowingImages.OrderByDescending(card => card.transform.parent.GetComponentInChildren<Canvas>().sortingOrder)).ToList();
				allCardsToMove = allCardsToMove.Concat(cardsToMoveUp.OrderByDescending(card => card.transform.parent.GetComponentInChildren<Canvas>().sortingOrder)).ToList();
				// Only the betting UI is told about the loss here. No bet-manager call is made for
				// losing seats.
				bettingUIUpdater.LoseHand(index);
			}
		}

		// Show glow on all cards and move them
		for (int i = 0; i < allGlows.Count; i++)
		{
			allGlows[i].enabled = true;
		}

		StartCoroutine(MoveCardsUp(allGlows, allCardsToMove));

		// Wait for a moment to appreciate the glow and movement
		yield return new WaitForSeconds(2);

		ResetCardPositionsAndGlow(allGlows, allCardsToMove);

		yield return new WaitForSeconds(0.5f);
		dealerResultsPanel.gameObject.SetActive(false);

		// Display results for all losing hands in a single panel
		playerResultsPanel.DisplayLose("", losingHandsIndexes.ToArray());
		playerResultsPanel.SetNextAnimation(1);
		yield return new WaitForSeconds(0.1f);
		Debug.Log(playerResultsPanel.animator.GetInteger("State"));
		playerResultsPanel.PlayAnimation();
		yield return StartCoroutine(PlayDealerWinSound());

		yield return new WaitForSeconds(1.5f);
		playerResultsPanel.ExitAnimation();


		for (int i = 0; i < losingHandsIndexes.Count; i++)
		{
			int index = losingHandsIndexes[i];

			StartCoroutine(CardsFlyingAnimation(PlayerCardsContainers[index].playerCards.Select(a => a.transform.parent.GetComponent<RectTransform>()).OrderBy(a => a.GetComponentInChildren<Canvas>().sortingOrder).ToList()));
			StartCoroutine(HideSeat(index));

			yield return new WaitForSeconds(1f);
		}

		yield return new WaitForSeconds(1f);
		DisableAllSeats();
		yield return new WaitForSeconds(1f);

		CleanupAfterPlayerHandProcessed();
	}

	/// <summary>
	/// Disables seats 0 to PlayerHands.Length - 1, so allSeats.seats must hold at least that many
	/// seats.
	/// </summary>
	private void DisableAllSeats()
	{
		for (int i = 0; i < PlayerHands.Length; i++)
		{
			allSeats.seats[i].DisableSeat();
		}
	}

	/// <summary>
	/// For example, win states [WIN, LOSE, -1, LOSE] give [1, 3]. A seat with -1 and no bet is
	/// never listed.
	/// </summary>
	private List<int> GetLosingHandsIndexes()
	{
		List<int> losingHandsIndexes = new List<int>();

		for (int i = 0; i < PlayerHands.Length; i++)
		{
			if (gameSessionData.LastEngineState.SeatsWinState[i] == (int)HAND_RESULT.LOSE)
			{
				losingHandsIndexes.Add(i);
			}
		}

		return losingHandsIndexes;
	}

	/// <summary>
	/// Shows seats one at a time in index order, skipping losers and, when processPush is false,
	/// pushes. Each shown seat becomes the only enabled seat, and listeners are notified one frame
	/// later. Seats that fail ShouldProcessPlayerHand still get the seat switch but no result.
	/// </summary>
	private IEnumerator ProcessNonLosingHands(bool processPush = true)
	{
		for (int i = 0; i < PlayerHands.Length; i++)
		{
			if (gameSessionData.LastEngineState.SeatsWinState[i] == (int)HAND_RESULT.LOSE)
			{
				continue;
			}

			if (!processPush && gameSessionData.LastEngineState.SeatsWinState[i] == (int)HAND_RESULT.PUSH)
			{
				continue;
			}

			DisableAllSeats();
			allSeats.seats[i].EnableSeat();

			yield return null;

			foreach (var listener in seatChangeListeners)
			{
				listener.TriggerSeatChange(i);
			}

			if (ShouldProcessPlayerHand(i))
			{
				yield return StartCoroutine(ProcessPlayerHand(i));
				yield return new WaitForSeconds(0.4f);
				// The flight and fade are not waited on, so the next seat starts while these cards
				// are still leaving. The result panel is hidden at once.
				StartCoroutine(CardsFlyingAnimation(PlayerCardsContainers[i].playerCards.Select(a => a.transform.parent.GetComponent<RectTransform>()).OrderBy(a => a.GetComponentInChildren<Canvas>().sortingOrder).ToList()));
				StartCoroutine(HideSeat(i));
				
				CleanupAfterPlayerHandProcessed();

			}
		}
	}

	/// <summary>
	/// Hides the strength meter of every seat from 0 to PlayerHands.Length - 1.
	/// </summary>
	private void HideAllSeatStrengthMeters()
	{
		for (int i = 0; i < PlayerHands.Length; i++)
		{
			allSeats.seats[i].strengthMeter.Hide();
		}
	}

	/// <summary>
	/// Shows the dealer-not-qualified panel with animation 3 for 2 s. Unlike the other panels, it
	/// is played without the 0.1 s pause after SetNextAnimation.
	/// </summary>
	private IEnumerator ShowDealerNotQualifying()
	{
		playerResultsPanel.DisplayDealerNotQualified();
		playerResultsPanel.SetNextAnimation(3);
		playerResultsPanel.PlayAnimation();
		yield return new WaitForSeconds(2f);
		playerResultsPanel.ExitAnimation();
	}

	/// <summary>
	/// Highlights the dealer's winning cards, shows the hand name on the dealer panel, and waits
	/// through ResetDealerHandDisplay. In total that is about 3.5 s before the glows go out.
	/// </summary>
	private IEnumerator DisplayDealerHand()
	{
		List<Image> glowingImages = ShowHandOfDealer(Dealer);
		dealerResultsPanel.DisplayHand(GenerateHandText.GetWinText(Dealer.Hand, Dealer.HandNum), Dealer.Hand);
		dealerResultsPanel.EnterAnimation();
		yield return StartCoroutine(ResetDealerHandDisplay(glowingImages));
	}

	private IEnumerator ResetDealerHandDisplay(List<Image> glowingImages)
	{
		yield return new WaitForSeconds(DELAY_DEALER_HAND_DISPLAY);
		dealerResultsPanel.ExitAnimation();
		yield return new WaitForSeconds(1f);
		Helper.HideImages(glowingImages);
	}

	/// <summary>
	/// A seat is shown only if the engine gave it a result other than -1 and the bet calculator
	/// records a bet in it.
	/// </summary>
	private bool ShouldProcessPlayerHand(int playerIndex)
	{
		return gameSessionData.LastEngineState.SeatsWinState[playerIndex] != -1 && betCalculator.HasBetInSeat(playerIndex);
	}

	private IEnumerator ProcessPlayerHand(int playerIndex)
	{
		// The seat's win-state integer also serves as the glow sprite index, so it must be 0 to 2
		// for glowSpritesArr.
		var handText = GenerateHandText.GetWinText(PlayerHands[playerIndex].Hand, PlayerHands[playerIndex].HandNum);
		var winner = gameSessionData.LastEngineState.SeatsWinState[playerIndex];
		
		List<Image> glowingImages = ShowHandOfPlayer(PlayerHands[playerIndex], playerIndex, winner);
		List<RectTransform> cardsToMoveUp = GetCardsToMoveUp(playerIndex);
		// MoveCardsUp returns after one frame, so this wait does not cover the lift. The following
		// 2 s wait is what holds the cards up.
		yield return StartCoroutine(MoveCardsUp(glowingImages, cardsToMoveUp));
		yield return new WaitForSeconds(2);
		ResetCardPositionsAndGlow(glowingImages, cardsToMoveUp);
		yield return new WaitForSeconds(1);
		yield return StartCoroutine(ProcessPlayerHandResult(playerIndex, winner, handText));
	}

	/// <summary>
	/// Finds the seat's and the community cards whose sprite name, minus its last two characters,
	/// equals a card of the best hand. Results come in the order the cards appear in the
	/// seat-then-community list, and there is no break after a match.
	/// </summary>
	private List<RectTransform> GetCardsToMoveUp(int playerIndex)
	{
		RectTransform[] allCardsRectTran = PlayerCardsContainers[playerIndex].playerCards.Concat(CommunityCardsContainer.playerCards).Select(a => a.rectTransform).ToArray();
		List<RectTransform> cardsToMoveUp = new List<RectTransform>();

		for (int i = 0; i < allCardsRectTran.Length; i++)
		{
			for (int j = 0; j < PlayerHands[playerIndex].Hand.Length; j++)
			{
				var cardSpriteName = allCardsRectTran[i].GetComponent<Image>().sprite.name;
				if (PlayerHands[playerIndex].Hand[j].ToString() == cardSpriteName.Substring(0, cardSpriteName.Length - 2))
				{
					cardsToMoveUp.Add(allCardsRectTran[i]);
				}
				
			}
		}
		
		return cardsToMoveUp;
	}

	/// <summary>
	/// Starts a lift of CARD_LIFT_DISTANCE for each glow and the card at the same index, then
	/// yields once. cardsToMoveUp is indexed up to the glow count, so it needs at least as many
	/// entries as glowingImages.
	/// </summary>
	private IEnumerator MoveCardsUp(List<Image> glowingImages, List<RectTransform> cardsToMoveUp)
	{
		Vector3 moveUpDistance = Vector3.up * CARD_LIFT_DISTANCE;

		for (int i = 0; i < glowingImages.Count; i++)
		{
			StartCoroutine(Helper.MoveFromTo(glowingImages[i].transform, glowingImages[i].transform.position, glowingImages[i].transform.position + moveUpDistance, CARD_LIFT_DURATION,false));
			StartCoroutine(Helper.MoveFromTo(cardsToMoveUp[i].transform, cardsToMoveUp[i].transform.position, cardsToMoveUp[i].transform.position + moveUpDistance, CARD_LIFT_DURATION,false));
		}
		
		yield return null;

	}

	private IEnumerator ProcessPlayerHandResult(int playerIndex, int winner, string handText)
	{
		Debug.Log(winner);
		// Win states outside WIN, LOSE and PUSH fall through with no result panel, but the closing
		// waits and panel exit still run.
		switch (winner)
		{
			case (int)HAND_RESULT.WIN:
				yield return StartCoroutine(ProcessPlayerWin(playerIndex, handText));
				break;
			case (int)HAND_RESULT.LOSE:
				yield return StartCoroutine(ProcessDealerWin(playerIndex, handText));
				break;
			case (int)HAND_RESULT.PUSH:
				yield return StartCoroutine(ProcessPush(playerIndex, handText));
				break;
		}

		yield return new WaitForSeconds(1.5f);
		playerResultsPanel.ExitAnimation();
		yield return new WaitForSeconds(1.5f);

		playerResultsPanel.HideWinTitle();
	}

	private IEnumerator ProcessPlayerWin(int playerIndex, string handText)
	{
		// The win is recorded with updateUI false. The betting UI catches up 0.5 s later in
		// UpdateUIOnWin, while the panel animation plays.
		decimal handWin = betManager.WinHand(playerIndex, PlayerHands[playerIndex].HandNum, updateUI: false);
		decimal blindWin = gameSessionData.LastEngineState.BlindMultipliers[playerIndex];
		// The blind multiplier alone decides between the plain win panel and the blurred blind
		// celebration, which is played to completion before the player panel appears.
		WinType winType = WinTypeFromMultiplier(blindWin);


		if (winType == WinType.Normal)
		{
			playerResultsPanel.DisplayWinTitle(winType);
			// The ante-and-blind bet is multiplied by the current stake to build the bet text, and
			// the per-hand bet is passed unchanged.
			playerResultsPanel.DisplayWin(playerIndex, handWin, handText, GenerateHandText.GetBetText(betCalculator.AnteAndBlindBets[playerIndex] * StakesScreen.CurStake, betCalculator.BetPerHand[playerIndex],playerIndex), PlayerHands[playerIndex].Hand);
			playerResultsPanel.PlayAnimation();
			StartCoroutine(PlayWinSounds());
		}
		else
		{
			BlurController blurController = Object.FindFirstObjectByType<BlurController>();
			StartCoroutine(blurController.EnableBlur());
			dealerResultsPanel.gameObject.SetActive(false);
			blindResultsPanel.DisplayWinTitle(winType);
			yield return StartCoroutine(ShowBlind(playerIndex, playerIndex, handWin));
			StartCoroutine(blurController.DisableBlur());

			playerResultsPanel.DisplayWinTitle(winType);
			playerResultsPanel.DisplayWin(playerIndex, handWin, handText,GenerateHandText.GetBetText(betCalculator.AnteAndBlindBets[playerIndex] * StakesScreen.CurStake, betCalculator.BetPerHand[playerIndex],playerIndex), PlayerHands[playerIndex].Hand);
			playerResultsPanel.SetNextAnimation(0);
			playerResultsPanel.PlayAnimation();

			StartCoroutine(PlayWinSounds());
		}

		StartCoroutine(UpdateUIOnWin(playerIndex));
		// Completes only when the chip laser effect ends, so ProcessPlayerHandResult's exit timing
		// starts after it.
		yield return chipLaser.DisplayEffect();

	}

	private IEnumerator UpdateUIOnWin(int playerIndex)
	{
		yield return new WaitForSeconds(.5f);
		bettingUIUpdater.WinHand(playerIndex);
	}

	/// <summary>
	/// Checks from the highest tier down and takes the first threshold reached. Mathf.Approximately
	/// counts near-equal floats as reached once the decimal is cast to float. For example, with
	/// thresholds 2, 5 and 10, a multiplier of 5 gives Super and a multiplier of 1.5 gives Normal.
	/// </summary>
	private WinType WinTypeFromMultiplier(decimal multiplier)
	{
		bool BiggerOrEqual(float a, float b) => a > b || Mathf.Approximately(a, b);
		float mult = (float)multiplier;

		WinType ans = WinType.Normal;

		if (BiggerOrEqual(mult, minMegaWin))
		{
			ans = WinType.Mega;
		}
		else if (BiggerOrEqual(mult, minSuperWin))
		{
			ans = WinType.Super;
		}
		else if (BiggerOrEqual(mult, minBigWin))
		{
			ans = WinType.Big;
		}
		return ans;
	}

	private IEnumerator PlayWinSounds()
	{
		yield return Singleton<AudioManager>.Instance.PlayAndWaitForAudioSource(AudioClipNames.TotalWinIncrementation);
	}
	
	private IEnumerator ProcessDealerWin(int playerIndex, string handText)
	{
		dealerResultsPanel.gameObject.SetActive(false);
		playerResultsPanel.DisplayLose(handText, new int[] { playerIndex });
		bettingUIUpdater.LoseHand(playerIndex);
		playerResultsPanel.SetNextAnimation(1);
		yield return new WaitForSeconds(0.1f);
		Debug.Log(playerResultsPanel.animator.GetInteger("State"));
		playerResultsPanel.PlayAnimation();

		yield return StartCoroutine(PlayDealerWinSound());

		yield return new WaitForSeconds(0.5f);
	}

	private IEnumerator PlayDealerWinSound()
	{
		// play lose sound
		yield return Singleton<AudioManager>.Instance.PlayAndWaitForAudioSource(AudioClipNames.LoseSound);
	}
	
	/// <summary>
	/// A push whose blind multiplier is above 1 is shown as a win through ProcessPlayerWin. A
	/// multiplier of exactly 1 or less gives the plain push panel and PushHand.
	/// </summary>
	private IEnumerator ProcessPush(int playerIndex, string handText)
	{
		if (gameSessionData.LastEngineState.BlindMultipliers[playerIndex] > decimal.One)
		{
			yield return StartCoroutine(ProcessPlayerWin(playerIndex, handText));
		}
		else
		{
			dealerResultsPanel.gameObject.SetActive(false);
			playerResultsPanel.DisplayPush(handText, playerIndex);
			betManager.PushHand(playerIndex);
			playerResultsPanel.SetNextAnimation(2);
			yield return new WaitForSeconds(0.1f);
			playerResultsPanel.PlayAnimation();
			yield return StartCoroutine(PlayPushSound());

			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// No push clip is played here. This only waits 1 s so that push pacing matches the lose path.
	/// </summary>
	private IEnumerator PlayPushSound()
	{
		yield return new WaitForSeconds(1f);
	}

	private void CleanupAfterPlayerHandProcessed()
	{
		playerResultsPanel.HidePanel();
	}

	/// <summary>
	/// Hides the dealer panel right away and raises OnEndRound DELAY_ROUND_END (0.2 s) later,
	/// through a separate coroutine.
	/// </summary>
	private void EndRound()
	{
		dealerResultsPanel.HidePanel();

		StartCoroutine(WaitForEndRound());
	}

	/// <summary>
	/// Reverses MoveCardsUp by moving each pair down by the same distance and switching the glows
	/// off. The card list is bounded by its own count, so it may be shorter than the glow list.
	/// </summary>
	private void ResetCardPositionsAndGlow(List<Image> glowingImages, List<RectTransform> cardsToMoveUp)
	{
		Vector3 moveUpDistance = Vector3.up * -CARD_LIFT_DISTANCE;

		for (int i = 0; i < glowingImages.Count; i++)
		{
			if (i < glowingImages.Count)
			{
				StartCoroutine(Helper.MoveFromTo(glowingImages[i].transform, glowingImages[i].transform.position, glowingImages[i].transform.position + moveUpDistance, CARD_LIFT_DURATION, false));
			}
			if (i < cardsToMoveUp.Count)
			{
				StartCoroutine(Helper.MoveFromTo(cardsToMoveUp[i].transform, cardsToMoveUp[i].transform.position, cardsToMoveUp[i].transform.position + moveUpDistance, CARD_LIFT_DURATION, false));
			}
			if (i < glowingImages.Count)
			{
				glowingImages[i].enabled = false;
			}
		}
	}

	private IEnumerator WaitForEndRound()
	{
		yield return new WaitForSeconds(DELAY_ROUND_END);
		stateController.OnEndRound?.Invoke(this, System.EventArgs.Empty);
	}

	/// <summary>
	/// Both index and seatNum select a seat. The hand text and cards come from index, while the
	/// multiplier comes from seatNum. Mega and Super each get their own clip, and every other type,
	/// Big included, takes the final branch.
	/// </summary>
	private IEnumerator ShowBlind(int index,int seatNum, decimal totalWin)
	{
		string text = GenerateHandText.GetWinText(PlayerHands[index].Hand, PlayerHands[index].HandNum);
		blindResultsPanel.Display(text, PlayerHands[index].Hand);
		decimal blindWin = gameSessionData.LastEngineState.BlindMultipliers[seatNum];
		WinType type = WinTypeFromMultiplier(blindWin);
		yield return blindResultsPanel.EnterAnimation();

		blindResultsPanel.PlayParticleSystem(type);

		if (type == WinType.Mega)
		{
			yield return Singleton<AudioManager>.Instance.PlayAndWaitForAudioSource(AudioClipNames.UltraWin);
		}
		else if (type == WinType.Super)
		{
			yield return Singleton<AudioManager>.Instance.PlayAndWaitForAudioSource(AudioClipNames.SuperWin);
		}
		else
		{
			yield return Singleton<AudioManager>.Instance.PlayAndWaitForAudioSource(AudioClipNames.MegaWin);
		}

		blindResultsPanel.StopParticleSystem();
        yield return blindResultsPanel.ExitAnimation();

        blindResultsPanel.HidePanel();
    }

	/// <summary>
	/// For each card of the dealer's best hand, finds the first dealer or community card whose
	/// sprite name, minus its last two characters, matches. It then enables the glow under the
	/// position at that same list index, so each container's cards and positions must line up one
	/// to one.
	/// </summary>
	private List<Image> ShowHandOfDealer(BaseCode.omahaPlayer dealer)
	{
		BaseCode.Card[] cards = dealer.Hand;
		List<Image> glowingImages = new List<Image>();
		List<GameObject> allCards = (DealerCardsContainer.playerCards.Concat(CommunityCardsContainer.playerCards)).Select(a => a.gameObject).ToList();
		List<Transform> allCardsTrans = (DealerCardsContainer.playerCardsPositions.Concat(CommunityCardsContainer.playerCardsPositions)).ToList();


		for (int i = 0; i < cards.Length; i++)
		{
			for (int j = 0; j < allCards.Count; j++)
			{
				var cardSpriteName = allCards[j].GetComponent<Image>().sprite.name;
				
				if (cards[i].ToString() == cardSpriteName.Substring(0, cardSpriteName.Length - 2))
				{
					Image glowImage = allCardsTrans[j].transform.Find("Glow").GetComponent<Image>();
					glowImage.enabled = true;
					glowImage.sprite = glowSpritesArr[2];
					glowingImages.Add(glowImage);
					// Stopping at the first match gives at most one glow per hand card.
					break;
				}
			}
		}

		return glowingImages;
	}

	private List<Image> ShowHandOfPlayer(BaseCode.omahaPlayer player, int playerIndex, int glowNum)
	{
		// An out-of-range glowNum is logged but not corrected, so the glowSpritesArr lookup below
		// still receives it.
		if (glowNum < 0 || glowNum > 2)
		{
			Debug.LogError("There are only 3 glow number in order 0 - 2");
		}

		BaseCode.Card[] cards = player.Hand;
		List<Image> glowingImages = new List<Image>();
		
		// Same matching as ShowHandOfDealer, but over this seat's cards and the community cards,
		// with a glow sprite chosen by the caller.
		List<GameObject> allCards = (PlayerCardsContainers[playerIndex].playerCards.Concat(CommunityCardsContainer.playerCards)).Select(a => a.gameObject).ToList();
		List<Transform> allCardsTrans = (PlayerCardsContainers[playerIndex].playerCardsPositions.Concat(CommunityCardsContainer.playerCardsPositions)).ToList();

		for (int i = 0; i < cards.Length; i++)
		{
			for (int j = 0; j < allCards.Count; j++)
			{
				var cardSpriteName = allCards[j].GetComponent<Image>().sprite.name;

				if (cards[i].ToString() == cardSpriteName.Substring(0, cardSpriteName.Length - 2))
				{
					Image glowImage = allCardsTrans[j].transform.Find("Glow").GetComponent<Image>();
					glowImage.enabled = true;
					glowImage.sprite = glowSpritesArr[glowNum];
					glowingImages.Add(glowImage);
					break;
				}
			}
		}

		return glowingImages;
	}
}
