using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Scripting;
using UnityEngine.UI;

[Serializable]
public class waterCollision : MonoBehaviour
{
	public TruckGamePlay tGamePlay;

	public virtual void OnTriggerEnter ( Collider collision ) 
	{
		if (collision.gameObject.CompareTag("wheel") || collision.gameObject.CompareTag("Player") || collision.gameObject.CompareTag("playerCollider") || collision.gameObject.CompareTag("MapPlayer"))
			Invoke("WaterGameOver", 1f);
	}

	public virtual void WaterGameOver ( ) 
	{
		tGamePlay.GameOver();
	}
}
