using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Scripting;
using UnityEngine.UI;

/// <summary>
/// Drives a wheel mesh from its WheelCollider. The mesh spins by the collider's rpm and is placed
/// at the collider's position, lowered by its suspension distance.
/// </summary>
[Serializable]
public class WheelColliderSync : MonoBehaviour
{
	private WheelCollider TyreWheelCollider;
	public GameObject TyreWheelColliderGameObject;

	public virtual void Start ( ) 
	{
		TyreWheelCollider = TyreWheelColliderGameObject.GetComponent<WheelCollider>();
	}

	public virtual void Update ( ) 
	{
		// rpm / 60 * 360 gives degrees per second. For example, 120 rpm gives 720°/s, or about
		// 14.4° in a 0.02 s frame.
		transform.Rotate(TyreWheelCollider.rpm / 60 * 360 * Time.deltaTime, 0, 0);

		transform.position = TyreWheelColliderGameObject.transform.position - TyreWheelColliderGameObject.transform.up * TyreWheelCollider.suspensionDistance;
	}
}
