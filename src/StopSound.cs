/*
 * Plays the attached sound once the RCCUIController input has stayed above 0.2 for more than 0.5
 * seconds, restarting it if it is already playing. Dropping the input to 0.2 or below resets the
 * timer and rearms it.
 */
using UnityEngine;

public class StopSound : MonoBehaviour {

	AudioSource stopSound;
	RCCUIController btnController;

	float _timer;
	bool played;

	// Use this for initialization
	void Start () {
		btnController = GetComponent<RCCUIController> ();
		stopSound = GetComponent<AudioSource> ();

	}
	void Update () {

	
		if(btnController.input>0.2f){
			_timer += Time.deltaTime;
		}else{
			played = false;
			_timer = 0;
		}
		if(_timer > 0.5f && !played){
			if(stopSound.isPlaying){
				stopSound.Stop();
				stopSound.Play();
			}else{
				stopSound.Play();
			}
			played = true;
		}
	}
}
