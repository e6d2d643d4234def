/*
 * Defines two destination point kinds, dirt loading (0) and dirt unloading (1).
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Scripting;
using UnityEngine.UI;

[Serializable]
public enum DestinationPointType
{
	ObjectiveTypeDirtLoad = 0,
	ObjectiveTypeDirtUnload = 1
}
