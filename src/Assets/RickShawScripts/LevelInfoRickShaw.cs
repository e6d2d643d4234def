/*
 * Holds one level's settings as a plain serializable record: start marker, help and objective
 * texts, task flags, time limit and cargo index.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Scripting;
using UnityEngine.UI;

[Serializable]
public class LevelInfoRickShaw
{
	public GameObject RickShawPosition;
	public string LevelHelpText;
	public string ObjectiveText;
	public bool isObjectCollection;
	public bool isPhotoCaptured;
	public bool isCheckpoint;
	public float LTime;
	public int selectedAssetsIndex = -1;
}
