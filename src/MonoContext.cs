/*
 * A component that implements IInitialize and holds a serialized flag, with empty Initialize,
 * Start and Update bodies.
 */
using UnityEngine;

public class MonoContext : MonoBehaviour, IInitialize
{
	[SerializeField]
	private bool _initializeChilds;

	public void Initialize() { }

	private void Start(){ }

	private void Update()
	{

	}
}
