/*
 * Defines tree traversal through default interface members that return null, plus a Unity variant
 * that answers them from the implementing MonoBehaviour's components and child transforms.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public interface ITree
{
	public virtual IEnumerable<TElement> GetElements<TElement>() { return null; }
	public virtual IEnumerator<TTree> GetChilds<TTree>() where TTree : ITree { return null; }
}

public interface IUnityMonoBehaviourTree : ITree
{
	/// <summary>
	/// Implementers must be MonoBehaviours. These explicit implementations are reached only through
	/// an ITree reference, and they return components on this object alone, not on its children.
	/// </summary>
	IEnumerable<TElement> ITree.GetElements<TElement>()
	{
		return ((this as MonoBehaviour).GetComponents<TElement>());
	}

	/// <summary>
	/// A child without a TTree component yields null in the sequence.
	/// </summary>
	IEnumerator<TTree> ITree.GetChilds<TTree>()
	{
		// Each child's own TTree component, in the children's order.
		return (this as MonoBehaviour).transform.Cast<Transform>().Select(child => child.GetComponent<TTree>()).GetEnumerator();
	}
}
