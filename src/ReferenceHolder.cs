/*
 * Extension methods for a hierarchical reference lookup. Providers register into a holder's
 * dictionary keyed by type, and requests search that holder and then its chain of parents.
 * BuildMonoReference walks a transform tree and registers each child's providers, but does not go
 * below a child that is itself a holder. ResolveReferences fills [Inject] properties by calling
 * RequestReference through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class ReferenceHolderExtension
{
	public static T RequestReference<T>(this IReferenceHolder referenceHolder) where T : IReferenceProvider
	{
		// Returns the first provider registered under exactly typeof(T); a holder without that key
		// defers to its parent, and the top of the chain throws KeyNotFoundException.
		if (referenceHolder.References.TryGetValue(typeof(T), out var result))
		{
			return (T)result[0];
		}

		if (referenceHolder.Parent != null)
		{
			return referenceHolder.Parent.RequestReference<T>();
		}

		throw new KeyNotFoundException();
	}

	public static List<T> RequestReferences<T>(this IReferenceHolder referenceHolder) where T : IReferenceProvider
	{
		if (referenceHolder.References.TryGetValue(typeof(T), out var result))
		{
			// Returns the list from the nearest holder that has the type, without merging in the
			// lists of parent holders.
			return result.Select(c => (T)c).ToList();
		}

		if (referenceHolder.Parent != null)
		{
			return referenceHolder.Parent.RequestReferences<T>();
		}

		throw new KeyNotFoundException();
	}

	public static void BuildContext(this IContext context)
	{
		var builder = (new object()) as IContextBuilder;

		builder.fromContextRequests = new Dictionary<Type, object>();
		builder.current = context;

		ConstructContext(builder);
		InjectContext(builder);
		InitializeContext(builder);
	}

	public static void ConstructContext(this IContextBuilder context)
	{

	}

	public static void InitializeContext(this IContextBuilder context)
	{
		var collection = new List<IInitialize>();

		if (context is MonoBehaviour)
		{
			(((context as MonoBehaviour).transform) as IUnityMonoBehaviourTree).GetElements<IInitialize>();
		}
	}

	public static void InjectContext(this IContextBuilder context)
	{

	}

	public static void BuildMonoReference(this Transform transform, IReferenceHolder referenceHolder)
	{
		foreach (Transform child in transform)
		{
			bool childIsHolder = false;

			// Every provider on the child is registered, including one that is itself a holder.
			foreach (var provider in child.GetComponents<IReferenceProvider>())
			{
				provider.RegisterReference(referenceHolder);

				if (provider is IReferenceHolder)
				{
					childIsHolder = true;
				}
			}

			// Descent stops at a holder child, so that child's descendants are not registered
			// here.
			if (childIsHolder == false)
			{
				child.BuildMonoReference(referenceHolder);
			}
		}
	}

	public static void BuildReferences(this IReferenceHolder referenceHolder)
	{
		if (referenceHolder is MonoBehaviour)
		{
			(referenceHolder as MonoBehaviour).transform.BuildMonoReference(referenceHolder);
		}
	}


	public static void UnregisterReference<T>(this IReferenceHolder referenceHolder, T unregistration = default) where T : IReferenceProvider
	{
		if (referenceHolder.References.TryGetValue(typeof(T), out var reference))
		{
			// Removes one matching entry, and dropping the emptied key lets later requests fall
			// through to the parent.
			reference.Remove(unregistration);

			if (reference.Count == 0)
			{
				referenceHolder.References.Remove(typeof(T));
			}
		}
	}

	public static void RegisterReference<T>(this IReferenceHolder referenceHolder, T registation = default) where T : IReferenceProvider
	{
		// Keys are typeof(T), the compile-time type argument, so a provider is found only by that
		// exact type; registering the same provider twice stores it twice.
		if (referenceHolder.References.TryGetValue(typeof(T), out var references) == false)
		{
			referenceHolder.References.Add(typeof(T), references = new List<IReferenceProvider>());
		}

		references.Add(registation);
	}

	public static void ResolveReferences<T>(this T target, IReferenceHolder holder) where T : IReferenceRequest
	{
		// Properties come from typeof(T), so a call made through an interface-typed variable sees
		// only that interface's properties.
		foreach (var property in typeof(T).GetProperties().Where(prop => Attribute.IsDefined(prop, typeof(InjectAttribute))))
		{
			property.SetValue(
				target,
                typeof(ReferenceHolderExtension).GetMethod("RequestReference").MakeGenericMethod(property.PropertyType)
				.Invoke(null, new object[] { holder })
			);
		}
	}
}

/// <summary>
/// Marks the properties that ResolveReferences fills.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class InjectAttribute : Attribute
{

}
