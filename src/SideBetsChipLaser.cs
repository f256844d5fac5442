/*
 * Registers itself with the reference holder and plays its chip laser toward a fixed target, as a
 * coroutine that callers can wait on. Unregistering does nothing.
 */
using System.Collections;
using UnityEngine;

public class SideBetsChipLaser : MonoBehaviour, IReferenceProvider
{
    [SerializeField] ChipLaser laser;
    [SerializeField] Transform target;

    public IEnumerator DisplayEffect()
    {
        yield return laser.DisplayEffect(target);
    }

    public void RegisterReference(IReferenceHolder holder)
    {
        holder.RegisterReference<SideBetsChipLaser>(this);
    }

    public void UnregisterReference()
    {
    }
}
