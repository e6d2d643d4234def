using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Scripting;
using UnityEngine.UI;

/// <summary>
/// Ends the level one second after a wheel, Player, playerCollider or MapPlayer collider enters
/// this water trigger. Each matching entry schedules its own delayed call to GameOver on the
/// TruckGamePlay.
/// </summary>
[Serializable]
public class waterCollision : MonoBehaviour
{
	public TruckGamePlay tGamePlay;

	public virtual void OnTriggerEnter ( Collider other ) 
	{
		if (other.gameObject.CompareTag("wheel") || other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("playerCollider") || other.gameObject.CompareTag("MapPlayer"))
			Invoke("WaterGameOver", 1f);
	}

	public virtual void WaterGameOver ( ) 
	{
		tGamePlay.GameOver();
	}
}
