/*
 * Binds a ChipLaser to a fixed target and exposes the effect to the reference holder.
 */
using System.Collections;
using UnityEngine;

public class DealerChipLaser : MonoBehaviour, IReferenceProvider
{
	[SerializeField]
	private ChipLaser laser;
	[SerializeField]
	private Transform target;

	public IEnumerator DisplayEffect()
	{
		// Yielding the nested enumerator makes the Unity coroutine run the laser effect to its end
		// before it continues.
		yield return laser.DisplayEffect(target);
	}

	public void RegisterReference(IReferenceHolder holder)
	{
		holder.RegisterReference(this);
	}

	public void UnregisterReference()
	{
	}
}
