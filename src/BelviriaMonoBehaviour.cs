using UnityEngine;

/// <summary>
/// Base class whose virtual Start and Update let subclasses override and chain with base calls.
/// </summary>
public class BelviriaMonoBehaviour : MonoBehaviour
{
	// Use this for initialization
	virtual protected void Start ()
	{
	}
	
	// Update is called once per frame
	virtual protected void Update ()
	{
	}
}
