/*
 * Serves as the top of the reference chain, with no parent, and wires the whole scene in Awake. It
 * registers a built-in feature and every provider under each scene root, and collects every
 * IInitialize and IReferenceRequest, inactive ones included. It then initializes all of them
 * before it resolves any injection, and registration for every root finishes before the first
 * Initialize call.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class RootReferenceHolder : MonoBehaviour, IReferenceHolder, IReferenceProvider
{
	private List<IInitialize> toInitialize = new List<IInitialize>();
	private List<IReferenceRequest> toResolve = new List<IReferenceRequest>();
	public Dictionary<Type, List<IReferenceProvider>> References { get; } = new Dictionary<Type, List<IReferenceProvider>>();

	public IReferenceHolder Parent
	{
		get
		{
			// A null parent ends lookups here, so a type registered nowhere throws.
			return null;
		}
	}

	public void RegisterReference(IReferenceHolder holder)
	{
		
	}

	public void Awake()
	{
		BuildReferences();

		foreach (var root in this.gameObject.scene.GetRootGameObjects())
		{ 
			// BuildMonoReference covers only the root's children, so the root's own providers are
			// registered next.
			root.transform.BuildMonoReference(this);

			foreach (var item in root.GetComponents<IReferenceProvider>())
			{
				item.RegisterReference(this);
			}

			var collectionInitialize = new List<IInitialize>();
			var collectionResolvable = new List<IReferenceRequest>();

			// Unlike registration, this collection does not stop at nested holders, and it
			// includes the root object itself.
			root.GetComponentsInChildren(true, collectionInitialize);
			root.GetComponentsInChildren(true, collectionResolvable);

			toInitialize.AddRange(collectionInitialize);
			toResolve.AddRange(collectionResolvable);
		}

		foreach(var item in toInitialize)
		{
			item.Initialize();
		}

		foreach(var item in toResolve)
		{
			item.ResolveReferences(this);
		}
	}

	public void BuildReferences()
	{
		var strengthMeterFeature = new StrengthMeterFeature();
		strengthMeterFeature.RegisterReference(this);
		toInitialize.Add(strengthMeterFeature);
	}

	public void UnregisterReference()
	{
		
	}
}
