/*
 * Drives one seat's UI and state through events. Each public action (BuyIn, Fold, Wait, TakeAction
 * and so on) only raises its event. Initialize subscribes the private handlers that do the actual
 * UI work, so it must run before any action. Outside subscribers run alongside those handlers. Two
 * flags carry the state: _isSeatActive marks a bought-in seat, and _canBet gates betting. The
 * canBet property also shows or hides the bet object, while direct writes to _canBet leave the bet
 * object alone.
 */
using System;
using Assets.Scripts.Game_Flow_Scripts.State_machine;
using BaseCode;
using UnityEngine;
using UnityEngine.UI;

public class SeatContext : MonoBehaviour, IInitialize
{
	/// <summary>
	/// Called when the player places a bet.
	/// </summary>
    public event Action onPlaceBet;

	/// <summary>
	/// Called when the player buys in.
	/// </summary>
	public event Action onBuyIn;

	/// <summary>
	/// Called when the player is inactive.
	/// </summary>
	public event Action onInactive;

	/// <summary>
	/// Called when the player takes action.
	/// </summary>
	public event Action onTakeAction;

	/// <summary>
	/// Called when the player is folding.
	/// </summary>
	public event Action onFold;

	/// <summary>
	/// Called when the player is waiting.
	/// </summary>
	public event Action onWait;

	/// <summary>
	/// Called when the player wins.
	/// </summary>
	public event Action onWin;

	/// <summary>
	/// Called when the card glow of the seat is disabled.
	/// </summary>
	public event Action onDisableGlow;

	/// <summary>
	/// Called when the player loses.
	/// </summary>
	public event Action onLose;

	[SerializeField]private GameObject _bet;
	/// <summary>
	/// Public so AllSeatsContext.HideAllAddToBuyIn can reach it.
	/// </summary>
	[SerializeField] public GameObject _buyIn;
	[SerializeField] private Transform _chipsPosition;
	
	[Header("Ante and Blind")]
	[SerializeField] private LocalizedTextMeshPro _anteValueText;
	[SerializeField] private LocalizedTextMeshPro _blindValueText;
	
	[SerializeField] BetPanelContext _buyInPanel;
	[SerializeField] LocalizedTextMeshPro _handText;

	[SerializeField] LocalizedTextMeshPro _betText;
	[SerializeField] StrengthMeter _strengthMeter;

	[SerializeField] public GameObject addToBuyIn;
	
	public Image seatArrow => _arrow;

	[Header("Take Action")]
	[SerializeField] CardsContainer _cardsContainer;
	[SerializeField] private Image _arrow;
	bool _isSeatActive;
	bool _canBet;
	public omahaPlayer omahaPlayer;

	public GameObject bet => _bet;

	public StrengthMeter strengthMeter => _strengthMeter;
	public CardsContainer CardContainer => _cardsContainer;

	public bool isSeatActive=> _isSeatActive;// active manual by BuyIn. 
	private string _anteValueT="";
	/// <summary>
	/// Keeps the raw value and rebuilds the label from the "ANTE: {0}" template, passing the value
	/// to Format for the placeholder.
	/// </summary>
	public string anteValueT
	{
		get => _anteValueT;
		set
		{
			_anteValueT = value;
			_anteValueText.EnglishText = "ANTE: {0}";
			_anteValueText.Format(value);
		}
	}

	private string _blindValueT = "";
	public string blindValueT
	{
		get => _blindValueT;
		set
		{

			_blindValueT = value;
			_blindValueText.EnglishText = "BLIND: {0}";
			_blindValueText.Format(value);
		}
	}

	public Transform ChipsPosition => _chipsPosition;
	public BetPanelContext buyInPanel => _buyInPanel;
	public LocalizedTextMeshPro handText => _handText;
	public LocalizedTextMeshPro betText => _betText;

	public void Win()
	{ 
		onWin();
	}

	public void Lose()
	{
		onLose();
	}

	public void DisableGlow()
	{
		onDisableGlow();
	}

	public void BuyIn()
	{
		
		
		// OnBuyIn sets both flags, shows the panels and ends by calling Wait, so a bought-in seat
		// starts without glow or arrow.
		onBuyIn();

	}
	

	public void Fold()
	{
		onFold();
	}

	public void PlaceBet()
	{
		onPlaceBet();
	}

	public void TakeAction()
	{
		onTakeAction();
	}

	public void Wait()
	{
		onWait();
	}
	

	public void Inactive()
	{
		onInactive();
	}
	
	
	public void HideButtons()
	{
		bet.SetActive(false);
		buyInPanel.gameObject.SetActive(false);
	}

	public void ShowButtons()
	{
		// Searches the scene for the state machine on every call; during BuyInState the bet object
		// is left as it was, while the buy-in panel is always shown.
		var state = FindFirstObjectByType<GameStateMachine>().GetCurrentStateType();
		if (!state.Equals(typeof(BuyInState)))
		{
			bet.SetActive(true);
		}
		
		buyInPanel.gameObject.SetActive(true);
	}

	/// <summary>
	/// Setting this also shows or hides the bet object.
	/// </summary>
	public bool canBet
	{
		get => _canBet;
		set
		{

			_canBet = value;
			bet.SetActive(_canBet);
		}
	}

	public void SetBetUI()
	{
		bet.SetActive(true);
		addToBuyIn.SetActive(false);
	}

	

	void OnWait()
	{
		gameObject.SetActive(true);
		_cardsContainer.DisableAllCardGlows();
		_arrow.enabled = false;
	}

	void OnInactive()
	{
		gameObject.SetActive(true);
		bet.SetActive(false);
		buyInPanel.gameObject.SetActive(false);
		strengthMeter.Hide();
		_cardsContainer.SetColorOfCards(new Color(.6f, .6f, .6f, 1), true);
		_handText.TextComponent.color = new Color(.6f, .6f, .6f, 1);
	}
	
	/// <summary>
	/// Deactivates the seat, then notifies the AllSeatsContext found in the scene, passing this
	/// seat's sibling index as the seat index.
	/// </summary>
	public void UnBuy()
	{
		canBet = false;
		_isSeatActive = false;
		addToBuyIn.gameObject.SetActive(false);
		_canBet = false;
		gameObject.SetActive(false);
		
		FindFirstObjectByType<AllSeatsContext>().onSeatUnbought?.Invoke(this, transform.GetSiblingIndex());
		_arrow.enabled = false;
	}
	
	/// <summary>
	/// Writes the flags directly, so the bet object's visibility is unchanged; the bet label
	/// restarts at 0 in the current currency and locale format.
	/// </summary>
	public void ActivateSeat()
	{
		_canBet = true;
		_isSeatActive = true;

		betText.EnglishText = "BET: {0}";
		betText.Format(NumberLocalizationHelper.FormatNumberWithCurrencyCodeAndLocale(0));
		
	}
	
	/// <summary>
	/// Goes through DisableGlow, so onDisableGlow subscribers also run.
	/// </summary>
	public void DefaultSprites()
	{
		DisableGlow();
	}

	void OnBuyIn()
	{
		gameObject.SetActive(true);
		buyInPanel.gameObject.SetActive(true);
		addToBuyIn.gameObject.SetActive(true);
		_canBet = true;
		_isSeatActive = true;
		Wait();
	}

	/// <summary>
	/// Keeps the seat visible but greys its cards and hand text and hides both betting panels.
	/// </summary>
	void OnFold()
	{
		gameObject.SetActive(true);
		CardContainer.ShowFold(true);
		buyInPanel.gameObject.SetActive(false);
		_bet.SetActive(false);
		_cardsContainer.SetColorOfCards(new Color(.6f, .6f, .6f, 1), true);
		_handText.TextComponent.color = Color.gray;
	}

	/// <summary>
	/// The arrow enabled here is turned off again by OnWait and UnBuy.
	/// </summary>
	void OnTakeAction()
	{
		CardContainer.AssignCards();
		_cardsContainer.EnableAllCardGlows();
		seatArrow.enabled = true;
	}

	void OnWin()
	{

	}

	void OnLose()
	{

			
	}

	public void HideHandText()
	{
		_handText.enabled = false;
	}

	public void EnableSeat()
	{
		gameObject.SetActive(true);
		_cardsContainer.SetColorOfCards(new Color(1, 1, 1, 1), false);
		_handText.TextComponent.color = Color.white;
	}
	
	/// <summary>
	/// A bought-in seat is tinted orange (0.8, 0.4, 0) and any other seat grey; either way the
	/// object is left active.
	/// </summary>
	public void DisableSeat()
	{
		if (isSeatActive)
		{
			gameObject.SetActive(true);
			_cardsContainer.SetColorOfCards(new Color(.8f, .4f, 0, 1), false);
			_handText.TextComponent.color = new Color(.8f, .4f, 0, 1);
			return;
		}
		gameObject.SetActive(true);
		_cardsContainer.SetColorOfCards(new Color(.6f, .6f, .6f, 1), false);
		_handText.TextComponent.color = Color.gray;
	}

	void OnDisableGlow()
	{
		CardContainer.DisableAllCardGlows();

	}
	
	/// <summary>
	/// No handler is attached to onPlaceBet, so PlaceBet reaches only outside subscribers.
	/// </summary>
	public void Initialize()
	{
		onBuyIn += OnBuyIn;
        onFold += OnFold;
        onWait += OnWait;
        onWin += OnWin;
        onLose += OnLose;
        onDisableGlow += OnDisableGlow;
        onInactive += OnInactive;
        onTakeAction += OnTakeAction;
	}
}
