/*
 * Reference lookup contracts: providers register with a holder, holders keep providers by type and
 * chain to a parent, and requesters resolve from a holder.
 */
using System;
using System.Collections.Generic;

public interface IReferenceHolder : IReferenceProvider
{
    public IReferenceHolder Parent { get; }

    public Dictionary<Type, List<IReferenceProvider>> References { get; }

}

public interface IReferenceProvider
{
    void RegisterReference(IReferenceHolder holder);
    void UnregisterReference();
}

public interface IReferenceRequest
{
    /// <summary>
    /// DealerSignalFinder does all its event wiring here, so it stays inert until this call.
    /// </summary>
    void ResolveReferences(IReferenceHolder holder);
}
