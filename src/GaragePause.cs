/*
 * Freezes game time while this object is enabled and restores it when the object is disabled or
 * destroyed.
 */
using UnityEngine;

public class GaragePause : MonoBehaviour {

	void OnEnable () {
		PauseMaster.instance.PauseOn ();
	}

	void OnDisable(){
		PauseMaster.instance.PauseOff ();
	}

	void OnDestroy(){
		PauseMaster.instance.PauseOff ();
	}
}
