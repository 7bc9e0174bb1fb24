/*
 * Each frame, either enables the panel's button and shows the current mission's destination city
 * and remaining distance, or shows NO MISSION with the button disabled.
 */
using UnityEngine;
using Assets.Source.Missions;
using Assets.Source.DataControl.GameData;
using UnityEngine.UI;
using Assets.Source.WorldMaster;

public class InfoPanel : MonoBehaviour
{
    MissionMaster mm;
    DataContainer dc;
    public Text cityNameText, distText;

    void Start()
    {
        mm = MissionMaster.instance;
        dc = DataContainer.instance;
    }

    void Update()
    {
        if (mm.inMission)
        {
            GetComponent<Button>().interactable = true;
            cityNameText.text = mm.locationName[dc.missions[dc.currentMission].finishCity.location];
            // The "F" format gives fixed-point text with two decimals in most cultures, for
            // example 12.50 KM.
            distText.text = MissionMaster.instance.DistanceCounter().ToString("F") + " KM";
        }
        else
        {
            GetComponent<Button>().interactable = false;
            cityNameText.text = "NO MISSION";
            distText.text = string.Empty;
        }
    }
}
