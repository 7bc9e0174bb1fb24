/*
 * Turns GameMaster's speed limit on when a Player-tagged collider enters this trigger and off when
 * it leaves.
 */
using UnityEngine;
using Assets.Source.Masters;

public class SpeedLimitTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		if(other.CompareTag("Player")){
			GameMaster.instance.ApplySpeedLimit(true);
		}
	}

	void OnTriggerExit(Collider other){
		if(other.CompareTag("Player")){
			GameMaster.instance.ApplySpeedLimit(false);
		}
	}
}
