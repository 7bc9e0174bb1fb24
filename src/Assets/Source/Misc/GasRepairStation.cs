/*
 * Shows the shared repair or refill label from GameMaster while a collider tagged Player is inside
 * this station's trigger, and hides it when that collider leaves.
 */
using UnityEngine;
using Assets.Source.Masters;

namespace Assets.Source.Misc
{
    public class GasRepairStation : MonoBehaviour
    {
        public GameObject stationLabel;
        public bool repairStation;
        public int refillPrice = 1500;

        TruckConditionMaster tcm;

        /// <summary>
        /// The label is picked from GameMaster on enable, so GameMaster.instance must already exist
        /// by then.
        /// </summary>
        void OnEnable()
        {
            if (repairStation)
            {
                stationLabel = GameMaster.instance.repairLabel;
            }
            else
            {
                stationLabel = GameMaster.instance.refillLabel;
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                stationLabel.SetActive(true);
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                stationLabel.SetActive(false);
            }
        }
    }
}
