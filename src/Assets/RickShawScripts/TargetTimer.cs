/*
 * Counts down a level's time once StartTimer is called, subtracting the scaled Time.deltaTime each
 * frame and showing whole seconds, truncated. When it reaches zero it calls TimesUp once and stops
 * counting.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Scripting;
using UnityEngine.UI;

[Serializable]
public class TargetTimer : MonoBehaviour
{
	public TruckGamePlay tGamePlay;
	public Text TimerText;
	private float timeLeft;
	private bool isCounting;

	public virtual void StartTimer ( float time ) 
	{
		timeLeft = time;
		isCounting = true;
	}

	public virtual void Update ( ) 
	{
		if (!isCounting)
			return;

		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			timeLeft = 0;
			isCounting = false;
			tGamePlay.TimesUp();
		}
		TimerText.text = ((int)timeLeft).ToString();
	}
}
