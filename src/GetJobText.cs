using UnityEngine;
using Assets.Source.DataControl.GameData;
using Assets.Source.Missions;
using UnityEngine.UI;
using Assets.Source.Utilities;

public class GetJobText : MonoBehaviour {

	void Start(){
	}

	// Update is called once per frame
	void Update () {
	}
}
