/*
 * Acts as a trigger at a city location that reacts only to colliders tagged "Player". During a
 * mission, it completes the job if it is that job's finish point. Otherwise it opens the mission
 * screen and rerolls the offers only when the player arrives at a different point than last time.
 */
using Assets.Source.DataControl.GameData;
using Assets.Source.WorldMaster;
using UnityEngine;

namespace Assets.Source.Missions
{
    public class MissionPoint : MonoBehaviour
    {
        public City city;

        MissionMaster mm;
        
        public GameObject getjobText;

        void Start()
        {
            // The MissionMaster reference is read in Start, which relies on MissionMaster.instance
            // having been set in its Awake.
            mm = MissionMaster.instance;
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.tag != "Player") return;

            if (mm.inMission)
            {
                if (DataContainer.instance.missions[DataContainer.instance.currentMission].finishPoint == this)
                {
                    mm.WinMission();
                    // Deactivating the object also disables its trigger, so the delivery cannot
                    // fire twice.
                    gameObject.SetActive(false);
                }
            }
            else
            {
                if (mm.currentMission == this)
                {
                    mm.ShowMissionScreen(false);
                }
                else
                {
                    mm.currentMission = this;
                    mm.ShowMissionScreen(true);
                }
            }
        }
    }
}
