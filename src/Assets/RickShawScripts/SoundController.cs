/*
 * Holds the two audio sources that are played for buttons and for photos.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Scripting;
using UnityEngine.UI;

[Serializable]
public class SoundController : MonoBehaviour
{
	public AudioSource ButtonAudioSource;
	public AudioSource photoAudioSource;
}
