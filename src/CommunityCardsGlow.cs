/*
 * Toggles glow images by index, clearing every glow before it enables the requested ones. It also
 * registers itself with a reference holder and keeps that holder for later unregistration.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommunityCardsGlow : MonoBehaviour ,IReferenceProvider
{
	[SerializeField]
	private Image[] glows = new Image[9];

	private IReferenceHolder _holder;
	public void ShowGlows(params int[] indexes)
	{
		HideAllGlows();

		foreach (var i in indexes)
		{
			// An index outside the array throws, and calling with no arguments leaves every glow
			// hidden.
			glows[i].enabled = true;
		}
	}

	public void HideAllGlows()
	{
		foreach (var glow in glows)
		{
			glow.enabled = false;
		}
	}

	public void RegisterReference(IReferenceHolder holder)
	{
		_holder = holder;
		_holder.RegisterReference(this);
	}

	public void UnregisterReference()
	{
		// Needs RegisterReference to have run first, because it uses the holder stored there.
		_holder.UnregisterReference(this);
	}
}
