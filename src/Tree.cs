using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Default members return null, so implementers must override to get any elements or children.
/// </summary>
public interface ITree
{
	public virtual IEnumerable<TElement> GetElements<TElement>() { return null; }
	public virtual IEnumerator<TTree> GetChilds<TTree>() where TTree : ITree { return null; }
}

public interface IUnityMonoBehaviourTree : ITree
{
	IEnumerable<TElement> ITree.GetElements<TElement>()
	{
		// Uses the implementer cast as a MonoBehaviour; a non-MonoBehaviour implementer gets null
		// here and throws.
		return ((this as MonoBehaviour).GetComponents<TElement>());
	}

	IEnumerator<TTree> ITree.GetChilds<TTree>()
	{
		// Transform yields plain objects, so the cast to a generic enumerator gives null.
		return (this as MonoBehaviour).transform.GetEnumerator() as IEnumerator<TTree>;
	}
}
