/*
 * Drives the garage screen. ToTheGarage moves the main camera to cameraPoint and calls
 * DisplayTruck, which spawns a still preview of the selected truck and fills its stats and the buy
 * or go button from DataContainer. ChangeTruck steps through the trucks with wrap-around, and
 * BuyTruck spends cash to unlock one. SelectTruckIngame hands the choice back to GameMaster.
 * selectedTruck indexes both DataContainer.trucksData and ContentContainer.trucksContent, so the
 * two arrays are expected to line up entry for entry.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Source.Utilities;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using Assets.Source.DataControl;

namespace Assets.Source.GarageMaster
{
    public class GarageMaster : MonoBehaviour, ISingleton
    {
        public static GarageMaster instance;
        public Button goButton, buyButton;
        public Image truckImage;
        public Text healthText, speedText, accelText;
        public Transform spawnPoint, cameraPoint;
        /// <summary>
        /// Index of the truck being browsed. Start sets it from the saved lastTruck.
        /// </summary>
        public int selectedTruck;

        private DataContainer dc;
        private GameObject currentTruck;

        void Awake()
        {
            singleton();
        }

        void Start()
        {
            dc = DataContainer.instance;
            selectedTruck = dc.lastTruck;
        }

        public void ShowTruck()
        {
            TruckData data = dc.trucksData[selectedTruck];

            // An unlocked truck shows the go button and a locked one shows the buy button, so
            // exactly one of the two is active.
            goButton.gameObject.SetActive(data.isUnlocked);
            buyButton.gameObject.SetActive(!data.isUnlocked);

            if (buyButton.gameObject.activeSelf)
            {
                // The buy button stays visible but greyed out when cash is short, for example 900
                // cash against a price of 1000.
                buyButton.interactable = dc.userCash >= data.price;
                buyButton.GetComponentInChildren<Text>().text = data.price.ToString();
            }

            healthText.text = "HEALTH: " + data.health.ToString();
            speedText.text = "SPEED: " + data.speed.ToString();
            accelText.text = "ACCELERATION: " + data.accel.ToString();

            // Only an unlocked truck becomes lastTruck, so browsing past locked trucks keeps the
            // last usable choice.
            if (data.isUnlocked)
            {
                dc.lastTruck = selectedTruck;
            }
        }

        public void ChangeModel()
        {
            // Only one preview exists at a time, so the previous one is destroyed before the next
            // is spawned.
            if(currentTruck!=null)
            {
                Destroy(currentTruck);
            }

            currentTruck= Instantiate(ContentContainer.instance.trucksContent[selectedTruck].prefab, spawnPoint.position, Quaternion.identity) as GameObject;
            currentTruck.SetActive(true);

            currentTruck.transform.localScale = new Vector3(.5f, .5f, .5f);
            currentTruck.transform.Rotate(0, 45f, 0);

            Rigidbody rb = currentTruck.GetComponent<Rigidbody>();
            // Freezing X and Z position lets the preview settle under gravity without sliding
            // sideways. The first assignment replaces any constraints set on the prefab.
            rb.constraints = RigidbodyConstraints.FreezePositionX;
            rb.constraints |= RigidbodyConstraints.FreezePositionZ;

            // Only components on the root object are disabled, which keeps the truck's own scripts
            // from driving the preview.
            MonoBehaviour[] scripts = currentTruck.GetComponents<MonoBehaviour>();
            foreach(MonoBehaviour m in scripts)
            {
                m.enabled = false;
            }
              
            // Lights are searched in children too, so the preview shows with all its lights off.
            Light[] lights = currentTruck.GetComponentsInChildren<Light>();
            foreach(Light l in lights)
            {
                l.enabled = false;
            }
        }

        public void ChangeTruck(int incr)
        {
            // Wraps in both directions: with 5 trucks, 4 + 1 becomes 0 and 0 - 1 becomes 4.
            selectedTruck += incr;

            if (selectedTruck > dc.trucksData.Length - 1)
            {
                selectedTruck = 0;
            }

            if (selectedTruck < 0)
            {
                selectedTruck = dc.trucksData.Length - 1;
            }
            DisplayTruck();
        }

        public void DisplayTruck()
        {
            ChangeModel();
            ShowTruck();
        }

        public void SelectTruckIngame()
        {
            // GameMaster.ChangeTruck sets timeScale to 1 and PauseManager then flips it to 0. Play
            // therefore resumes paused, with the pause menu turned on.
            dc.lastTruck = selectedTruck;
            GameMaster.instance.LoadMainCameraPosition();
            GameMaster.instance.EnableMonoBehMainCamera(true);
            GameMaster.instance.ChangeTruck();
            GameMaster.instance.PauseManager();
            PauseMaster.instance.TurnOn();
        }

        public void BuyTruck()
        {
            TruckData data = dc.trucksData[selectedTruck];
 
            // Cash is checked again here. ShowTruck then refreshes the buttons so the go button
            // replaces buy after unlocking.
            if (dc.userCash >= data.price)
            {
                dc.userCash -= data.price;
                data.isUnlocked = true;
                ShowTruck();
            }
        }

        public void ChooseTruck()
        {
            dc.lastTruck = selectedTruck;
            dc.saveContainer();
        }

        #region SINGLETON

        /// <summary>
        /// Keeps the first instance, and any later duplicate destroys its whole GameObject at once.
        /// </summary>
        public void singleton()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                DestroyImmediate(this.gameObject);
            }
        }
        #endregion

        private void MoveMainCamera()
        {
            Camera.main.transform.position = cameraPoint.position;
            Camera.main.transform.rotation = cameraPoint.rotation;
        }

        public void ToTheGarage()
        {
            MoveMainCamera();
            DisplayTruck();
        }
    }
}
