/*
 * On enable, shows a cancel penalty of 10% of the current mission's reward, rounded; a reward of
 * 1234 shows 123.
 */
using UnityEngine;
using Assets.Source.DataControl.GameData;
using UnityEngine.UI;

public class CancelMissionPenalty : MonoBehaviour {

	public Text penaltyText;

	void OnEnable () {
		string penalty = Mathf.RoundToInt(DataContainer.instance.missions[DataContainer.instance.currentMission].reward * 0.1f).ToString();
		penaltyText.text = "IF YOU CANCEL YOUR JOB, PENALTY OF " + penalty + " WILL BE APPLIED.";
	}
}
