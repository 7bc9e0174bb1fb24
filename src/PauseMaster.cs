/*
 * Exposes the most recently awakened instance statically. TurnOff hides the active objects in
 * gameObjectsToOFF and remembers them, and TurnOn reactivates only those and clears the list.
 * PauseOn and PauseOff set Time.timeScale to 0 and 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseMaster : MonoBehaviour {
	public static PauseMaster instance;
	public GameObject[] gameObjectsToOFF;
	public GameObject[] notToBeOnAfterPause;

	public List<GameObject>restoreCondition;

	void Awake(){
		instance = this;
		restoreCondition = new List<GameObject> ();
	}

	public void TurnOff(){
		// Skipped while an earlier TurnOff has not been restored, so a second call cannot replace
		// the remembered list.
		if(restoreCondition.Count==0 && gameObjectsToOFF != null){
			foreach (GameObject GO in gameObjectsToOFF) {
				if(GO.activeSelf){
					restoreCondition.Add(GO);
					GO.SetActive (false);
				}
			}
		}
	}
	public void TurnOn(){
		if(restoreCondition.Count>0){
			foreach(GameObject GO in restoreCondition){
				GO.SetActive (true);
			}
			restoreCondition.Clear();
		}
	}

	public void PauseOn(){
		Time.timeScale = 0;
	}
	public void PauseOff(){
		Time.timeScale = 1;
	}
}
