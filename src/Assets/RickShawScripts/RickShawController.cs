/*
 * Drives the rickshaw's wheels. Pressing race sets each drive wheel's torque to MaxTorque times
 * the gear sign, and releasing sets it to zero. Toggling the gear flips both the stored sign and
 * any torque already applied.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Scripting;
using UnityEngine.UI;

[Serializable]
public class RickShawController : MonoBehaviour
{
	public WheelCollider[] DriveWheels;
	public float MaxTorque = 500f;
	private float gear = 1f;

	public virtual void ToggleGear ( ) 
	{
		gear = -gear;
		for (int i = 0; i < DriveWheels.Length; i++)
			DriveWheels[i].motorTorque = -DriveWheels[i].motorTorque;
	}

	public virtual void RaceDidPressed ( ) 
	{
		for (int i = 0; i < DriveWheels.Length; i++)
			DriveWheels[i].motorTorque = MaxTorque * gear;
	}

	public virtual void RaceDidUnPressed ( ) 
	{
		for (int i = 0; i < DriveWheels.Length; i++)
			DriveWheels[i].motorTorque = 0;
	}
}
