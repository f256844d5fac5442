/*
 * Moves one arrow image to the seat whose turn it is and briefly pulses it. OnSeatTakeAction
 * stores the seat and restarts TransitionSequence. The first time it shows, the sequence snaps to
 * the seat's own arrow and waits one real-time second. It then eases across, runs the wave effect
 * for timeUntilWaveStop seconds and eases the size back to the value taken in Awake.
 * ResetAnimations stops this and snaps back to that size. It runs on every disable, including the
 * deactivation that follows the fade-out started by Disable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SeatsArrow : SeatChangeListener
{
	[Header("References")]
	[SerializeField] Image image;
	[SerializeField] ScaleWaveEffect waveEffect;
	[SerializeField] AlphaTransitionEffect alphaTransition;
	[Header("Settings")]
	[SerializeField] float moveSpeed = 1f;
	[SerializeField] float distanceThreshold = .01f;
	[SerializeField] float timeUntilWaveStop = 5f;
	Coroutine currentTransition;
	Vector2 startSize;
	RectTransform rt;
	SeatContext currentSeat;
	private BetCalculator betCalculator;

	private void Awake()
	{
		image.enabled = false;
		rt = GetComponent<RectTransform>();
		startSize = rt.sizeDelta;
		// Deactivating here triggers OnDisable, which resets position, size and wave.
		alphaTransition.OnTransitionToHiddenEnd += () => gameObject.SetActive(false);
	}
	

	public void Disable()
	{
		alphaTransition.TransitionToHidden();
	}
	
	public void Enable()
	{
		gameObject.SetActive(true);
		alphaTransition.TransitionToShown();
	}

	private void OnDisable()
	{
		ResetAnimations();
	}

	protected override void OnSeatTakeAction(SeatContext seat, int seatIndex)
	{
		currentSeat = seat;
		StartTransition();
	}

	protected override void OnSeatUnBought(SeatContext seat, int seatIndex)
	{
		// While BetCalculator's BuyInSum is non-zero the arrow stays as it is; only at zero is it
		// hidden and reset.
		if(betCalculator.BuyInSum != 0)
			return;
		
		image.enabled = false;
		ResetAnimations();
	}

	void ResetAnimations()
	{
		if(currentTransition != null)
			StopCoroutine(currentTransition);
		
		waveEffect.enabled = false;
		if (currentSeat != null)
			transform.position = currentSeat.seatArrow.transform.position;
		
		rt.sizeDelta = startSize;
	}
    
	void StartTransition()
	{
		if (currentTransition != null)
		{
			// Stopping the running sequence first keeps two coroutines from moving the arrow at
			// once.
			StopCoroutine(currentTransition);
			waveEffect.enabled = false;
		}
		
		currentTransition = StartCoroutine(TransitionSequence());
	}

	IEnumerator TransitionSequence()
	{
		// Snapping on first show keeps a hidden arrow from sliding in from its old place.
		if (!image.enabled)
		{
			transform.position = currentSeat.seatArrow.transform.position;
			image.enabled = true;
			yield return new WaitForSecondsRealtime(1f);
		}
		
		yield return LerpPosition(currentSeat.seatArrow.transform.position);
		waveEffect.enabled = true;
		yield return new WaitForSecondsRealtime(timeUntilWaveStop);
		waveEffect.enabled = false;
		yield return LerpSizeDelta(startSize);
	}

	IEnumerator LerpPosition(Vector3 targetPosition)
	{
		while (Vector3.Distance(transform.position, targetPosition) > distanceThreshold)
		{
			// Each frame covers moveSpeed * deltaTime of the remaining distance, e.g. 1 * 0.016
			// moves 1.6% of it; the loop stops within distanceThreshold.
			transform.position = Vector3.Lerp(transform.position, targetPosition, moveSpeed * Time.deltaTime);

			yield return null;
		}
	}

	IEnumerator LerpSizeDelta(Vector2 targetSize)
	{
		while (Vector2.Distance(rt.sizeDelta, targetSize) > distanceThreshold)
		{
			rt.sizeDelta = Vector2.Lerp(rt.sizeDelta, targetSize, moveSpeed * Time.deltaTime);
			yield return null;
		}
	}

	protected override void Initialize()
	{
		// Runs from the base ResolveReferences, before any seat event can arrive; inactive objects
		// are included.
		betCalculator = FindFirstObjectByType<BetCalculator>(FindObjectsInactive.Include);
	}
}
