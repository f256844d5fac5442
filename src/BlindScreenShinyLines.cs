/*
 * Animates a sprite as a looping shine: it spins around Z while its alpha and vertical scale swing
 * on separate sine waves between set bounds. Activate restarts the effect, with an optional delay,
 * and Deactivate stops it and hides the renderer. The loop runs until it is stopped.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class BlindScreenShinyLines : MonoBehaviour
{
	[SerializeField] private float rotationSpeed;
	[SerializeField] private float alphaSpeed;
	[SerializeField] private float alphaMin;
	[SerializeField] private float alphaMax;
	[SerializeField] private float scaleSpeed;
	[SerializeField] private float scaleMin;
	[SerializeField] private float scaleMax;

	private SpriteRenderer _rend;
	private Coroutine currentRoutine;

	private SpriteRenderer Rend
	{
		get
		{
			if (_rend == null)
			{
				_rend = GetComponent<SpriteRenderer>();
			}

			return _rend;
		}
	}

	/// <summary>
	/// Deactivating first keeps at most one effect routine running and restarts the sine phase at
	/// zero.
	/// </summary>
	public void Activate(float delay = 0)
	{
		Deactivate();
		currentRoutine = StartCoroutine(EffectRoutine(delay));
	}

	public void Deactivate()
	{
		if (currentRoutine != null)
			StopCoroutine(currentRoutine);
		Rend.enabled = false;
	}

	private IEnumerator EffectRoutine(float delay)
	{
		// A zero delay skips the wait, so the sprite shows in the same frame.
		if(delay!=0)
			yield return new WaitForSeconds(delay);

		Rend.enabled = true;

		float time = 0.0f;
		while (true)
		{
			// (sin+1)/2 maps the wave into 0..1 before scaling it into min..max; with min 0.2, max
			// 0.8 and sin 0 the alpha is 0.5.
			float alpha = (Mathf.Sin(time * alphaSpeed) + 1.0f) / 2.0f * (alphaMax - alphaMin) + alphaMin;
			float scaleY = (Mathf.Sin(time * scaleSpeed) + 1.0f) / 2.0f * (scaleMax - scaleMin) + scaleMin;

			transform.eulerAngles += rotationSpeed * Time.deltaTime * Vector3.forward;
			transform.localScale = new Vector3(transform.localScale.x, scaleY, transform.localScale.z);
			Rend.color = new Color(Rend.color.r, Rend.color.g, Rend.color.b, alpha);

			time += Time.deltaTime;
			yield return null;
		}
	}
}
