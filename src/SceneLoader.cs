/*
 * At Start, spawns a copy of sceneObjects at the world origin with no rotation.
 */
using UnityEngine;
using Assets.Source.WorldMaster;

public class SceneLoader : MonoBehaviour {

	public GameObject sceneObjects;

	// Use this for initialization
	void Start () {
		Instantiate (sceneObjects, Vector3.zero, Quaternion.identity);
	}
}
