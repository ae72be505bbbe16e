/*
 * Serializable holder for the three snowball prefab references, set in the Unity inspector.
 */
using UnityEngine;

[System.Serializable]
public class ResourcePointersStruct {

	public GameObject simpleSnowballPrefab;
	public GameObject stunSnowballPrefab;
	public GameObject strongSnowballPrefab;
	
}
