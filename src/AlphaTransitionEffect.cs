/*
 * Fades a CanvasGroup's alpha toward 1 or 0 at a fixed rate per second, then invokes the shown or
 * hidden callback once the fade lands. Each public call stops any fade running on this component
 * before it starts its own coroutine, so only the latest request completes. The CanvasGroup is
 * fetched or added in Awake, and fetched again lazily if a fade starts first.
 */
using System;
using System.Collections;
using UnityEngine;

public class AlphaTransitionEffect : MonoBehaviour
{
	/// <summary>
	/// Alpha change per second: at 1.0 a full fade from 0 to 1 takes one second, and at 2.0 it
	/// takes half a second.
	/// </summary>
	public float transitionSpeed = 1.0f;

	private CanvasGroup imageCanvasGroup;

	//delegates
	public Action OnTransitionToShownEnd;
	public Action OnTransitionToHiddenEnd;

	void Awake()
	{
		Init();
	}

	private void Init()
	{
		imageCanvasGroup = GetComponent<CanvasGroup>();
		if (imageCanvasGroup == null)
		{
			imageCanvasGroup = gameObject.AddComponent<CanvasGroup>();
		}
	}

	[ContextMenu("Transition to shown")]
	public void TransitionToShown()
	{
		// Starting a new transition stops a running one, whose end callback then never fires; two
		// opposite fades fighting would never converge.
		this.StopAllCoroutines();
		this.StartCoroutine(TransitionAlpha(1.0f, () => OnTransitionToShownEnd?.Invoke()));
	}

	[ContextMenu("Transition to hidden")]
	public void TransitionToHidden()
	{
		this.StopAllCoroutines();
		this.StartCoroutine(TransitionAlpha(0.0f, () => OnTransitionToHiddenEnd?.Invoke()));
	}

	IEnumerator TransitionAlpha(float targetAlpha, Action callBackOnEnd)
	{
		// Covers a fade that starts before Awake has run.
		if (imageCanvasGroup == null)
			Init();

		while (!Mathf.Approximately(imageCanvasGroup.alpha, targetAlpha))
		{
			// MoveTowards never overshoots the target, and the step scales with frame time.
			imageCanvasGroup.alpha = Mathf.MoveTowards(imageCanvasGroup.alpha, targetAlpha, transitionSpeed * Time.deltaTime);
			yield return null;
		}

		// Snaps to the exact target, since Approximately can end the loop a hair away from it.
		imageCanvasGroup.alpha = targetAlpha;
		callBackOnEnd();
	}
}
