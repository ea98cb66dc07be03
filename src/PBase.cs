/*
 * Routes Unity's lifecycle messages to overridable hooks for subclasses.
 */
using UnityEngine;

public class PBase : MonoBehaviour
{
	void Awake()
	{
		SuperAwake();
	}

	void Start()
	{
		SuperStart();
	}

	void OnDestroy()
    {
		SuperDestroy();
    }

	protected virtual void SuperAwake()
	{
		
	}

	protected virtual void SuperStart()
	{
		
	}

	/// <summary>
	/// Overrides should call base so effect sounds still stop on destroy.
	/// </summary>
	protected virtual void SuperDestroy()
	{
		WJSound2D.StopAllEffect();
	}
}
