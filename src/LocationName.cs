using UnityEngine;
using Assets.Source.DataControl.GameData;
using UnityEngine.UI;

public class LocationName : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
