/*
 * Tracks the truck's fuel and health, shows them as bar fills during play, drains fuel over time
 * and calls GameMaster.LoseGame when either value drops below zero. Refuel and Repair take their
 * price from DataContainer's cash once, then start a coroutine that raises the value in steps
 * until it reaches its maximum. Crash lowers health with a one-second cooldown and charges a cargo
 * penalty while MissionMaster reports an active mission. SaveData copies the current values into
 * DataContainer. The static instance is claimed in Awake.
 */
using System.Collections;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using Assets.Source.Missions;
using Assets.Source.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Misc
{
    public class TruckConditionMaster : MonoBehaviour, ISingleton
    {
        public static TruckConditionMaster instance;

        public float fuelMax;
        public float fuelCurrent;

        public float healthMax;
        public float healthCurrent;

        public Image fuelBarImage;
        public Image healthBarImage;

        public GameObject refillLabel;
        public GameObject repairLabel;
        public int refillPrice = 1500;
        public int repairPrice = 1000;
        
        /// <summary>
        /// Seconds left before Crash accepts another hit. Update counts it down and Crash refills
        /// it to 1.
        /// </summary>
        private float _crashTimeout = 0;


        void Awake()
        {
            singleton();
        }

        void Start()
        {
            // These assignments replace any maximum or current values set in the inspector, so
            // every run starts with both full at 999.
            fuelMax = 999;
            fuelCurrent = 999;
            healthMax = 999;
            healthCurrent = 999;
        }

        void Update()
        {
            // Outside the PLAY state, nothing drains, the bars stop updating and the lose check
            // does not run.
            if (GameMaster.instance.state != GameMaster.GameState.PLAY) return;

            healthBarImage.fillAmount = healthCurrent / healthMax;
            fuelBarImage.fillAmount = fuelCurrent / fuelMax;

            // This value keeps falling past zero. Only its sign matters to Crash.
            _crashTimeout -= Time.deltaTime;

            // Fuel drains at one unit per eight seconds of play, so a full 999 lasts about 7992
            // seconds.
            fuelCurrent -= Time.deltaTime / 8;

            // The comparison is strict, so a value of exactly zero does not lose the game.
            if (fuelCurrent < 0 || healthCurrent < 0)
            {
                GameMaster.instance.LoseGame();
            }
        }

        public void SaveData()
        {
            DataContainer.instance.fuel = fuelCurrent;
            DataContainer.instance.health = healthCurrent;
        }

        public void Refuel()
        {
            // Nothing is charged when the tank is already full or the cash is below the price.
            // Otherwise the full price is taken before any fuel is added.
            if (fuelCurrent >= fuelMax) return;
            if (DataContainer.instance.userCash < refillPrice) return;
            DataContainer.instance.GetCash(-1 * refillPrice);
            refillLabel.SetActive(false);
            StartCoroutine(RefuelCor());
        }

        /// <summary>
        /// Each step adds 5 every 0.2 seconds, which is about 25 units per second. The loop checks
        /// the value before each wait, so it ends on the first step that reaches fuelMax.
        /// </summary>
        IEnumerator RefuelCor()
        {
            while (fuelCurrent < fuelMax)
            {
                yield return new WaitForSeconds(.2f);
                fuelCurrent += 5f;
            }
        }

        public void Repair()
        {
            // This follows the same rules as Refuel: it charges up front, only when health is
            // below maximum and the cash covers repairPrice.
            if (healthCurrent >= healthMax) return;
            if (DataContainer.instance.userCash < repairPrice) return;
            DataContainer.instance.GetCash(-1 * repairPrice);
            repairLabel.SetActive(false);
            StartCoroutine(RepairCor());
        }

        /// <summary>
        /// Health rises by 5 every 0.2 seconds until it reaches healthMax.
        /// </summary>
        IEnumerator RepairCor()
        {
            while (healthCurrent < healthMax)
            {
                yield return new WaitForSeconds(.2f);
                healthCurrent += 5f;
            }
        }

        /// <summary>
        /// Hits that arrive within one second of an accepted hit are ignored completely, including
        /// both the damage and the cargo charge. While a mission runs, each accepted hit also costs
        /// a fixed 200 cash.
        /// </summary>
        public void Crash(float damage)
        {
            if (_crashTimeout > 0) return;
            _crashTimeout = 1f;

            if (MissionMaster.instance.inMission)
            {
                GameMaster.instance.ShowPopup("CARGO DAMAGE", 200);
                DataContainer.instance.GetCash(-200);
            }

            healthCurrent -= damage;
        }

        /// <summary>
        /// The first instance stores itself in the static field. Any later copy destroys its own
        /// game object immediately, so only one set of truck values exists.
        /// </summary>
        public void singleton()
        {
            if (instance == null)
                instance = this;
            else
                DestroyImmediate(gameObject);
        }
    }
}
