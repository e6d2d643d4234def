/*
 * Counts down the cargo total once, when the object this sits on first hits terrain-tagged ground.
 * After that it removes itself, so later bumps on the ground do not count again.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Scripting;
using UnityEngine.UI;

[Serializable]
public class AssetCollistionHandler : MonoBehaviour
{
	public TruckGamePlay tGamePlay;
	public bool Flag;

	public virtual void Start ( ) 
	{
		Flag = false;
	}

	public virtual void OnCollisionEnter ( Collision collision ) 
	{
		if (collision.gameObject.CompareTag("terrain"))
		{
			// Destroy only takes effect at the end of the frame, so this flag stops several
			// contacts in the same physics step from each calling ResetTarget.
			if (Flag == false)
			{
				tGamePlay.ResetTarget();
				Flag = true;
				Debug.Log(" destroy drum " + gameObject.name);

				Destroy(gameObject.GetComponent<AssetCollistionHandler>());
			}
		}
	}
}
