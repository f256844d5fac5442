/*
 * Blurs and unblurs the view by animating the focus distance of the DepthOfField setting in the
 * scene's first PostProcessVolume profile. EnableBlur starts at the far distance, turns the effect
 * on and lerps to the near distance over blurDuration. DisableBlur runs the reverse and turns the
 * effect off at the end. Both are coroutines the caller must run, and both look up the setting
 * lazily if Start has not yet done so.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class BlurController : MonoBehaviour, IReferenceProvider
{
	[SerializeField]
	private float blurDuration = 1.0f;
	[SerializeField]
	private float disabledFocusDistance = 35.6f;
	[SerializeField]
	private float enabledFocusDistance = 12.6f;

	private DepthOfField blur;

	private void Start()
	{
		SetBlur();
	}

	private void SetBlur()
	{
		PostProcessVolume volume = FindFirstObjectByType<PostProcessVolume>();
		// Leaves blur null when the profile has no DepthOfField override.
		volume.profile.TryGetSettings(out blur);
	}

	[ContextMenu("Enable Blur")]
	public IEnumerator EnableBlur()
	{
		if (blur == null)
		{
			SetBlur();
		}

		// Starting from a fixed value rather than the current one means every run covers the full
		// distance range over the full duration.
		blur.focusDistance.value = disabledFocusDistance;
		blur.active = true;

		float timer = 0f;
		float fromFDValue = blur.focusDistance.value;

		// Lerp clamps t to 1, and the assignment after the loop lands exactly on the end value; a
		// blurDuration of zero or less skips the loop.
		while (timer < blurDuration)
		{
			timer += Time.deltaTime;
			float t = timer / blurDuration;
			blur.focusDistance.value = Mathf.Lerp(fromFDValue, enabledFocusDistance, t);
			yield return null;
		}
		blur.focusDistance.value = enabledFocusDistance;
	}

	[ContextMenu("Disable Blur")]
	public IEnumerator DisableBlur()
	{
		if (blur == null)
		{
			SetBlur();
		}

		blur.focusDistance.value = enabledFocusDistance;

		float timer = 0f;
		float fromFDValue = blur.focusDistance.value;

		while (timer < blurDuration)
		{
			timer += Time.deltaTime;
			float t = timer / blurDuration;
			blur.focusDistance.value = Mathf.Lerp(fromFDValue, disabledFocusDistance, t);
			yield return null;
		}
		blur.focusDistance.value = disabledFocusDistance;
		blur.active = false;
	}

	public void RegisterReference(IReferenceHolder holder)
	{
		// Registers this controller so it can be requested from the holder.
		holder.RegisterReference(this);
	}

	public void UnregisterReference()
	{
		
	}
}
