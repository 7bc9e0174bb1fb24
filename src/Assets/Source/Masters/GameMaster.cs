/*
 * Runs the game scene. Update keeps calling Initialize until TilesMaster is ready, which spawns
 * the player truck; after that, Update ends the game whenever cash drops below zero. Spawning and
 * truck swapping share one sequence: instantiate the prefab for DataContainer.lastTruck, hook up
 * the cabin sprite and lights, apply controls, specs and upgrades in that order, then attach the
 * follow camera. It also toggles pause through Time.timeScale, copies live state into
 * DataContainer for saving, and restarts. Moving between play and the garage works by saving and
 * restoring the main camera pose.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Source.Masters;
using Assets.Source.Utilities;
using Assets.Source.GarageMaster;
using Assets.Source.DataControl.GameData;
using Assets.Source.DataControl;
using Assets.Source.WorldMaster;
using UnityEngine.SceneManagement;
using Assets.Source.Traffic;
using Assets.Source.Misc;
using Assets.Source.Missions;

namespace Assets.Source.Masters
{
    public class GameMaster : MonoBehaviour, ISingleton
    {
        public enum GameState { PLAY, LOSE, PAUSE }

        public static GameMaster instance;
        public GameObject playerCar;
        public GameState state;
        public Texture2D steeringWheel;
        public DayNight dayNightCont;
        public Image cabinImage;
        public GameObject repairLabel, refillLabel;

        [Header("SCREENS")]
        public GameObject loadingScreen;
        public GameObject loseScreen;
        public GameObject tutorial, settingScreen;
        public bool gameIsLoading;

        [Header("SPEED LIMIT")]
        public GameObject speedLimitGO;

        [Header("POPUP")]
        public Popup popUp;

        [HideInInspector]
        public bool init = false;

        void Awake()
        {
            singleton();
        }

        void Update()
        {
            if (!init)
            {
                Initialize();
            }
            else
            {
                // Checked every frame after initialization, and any negative balance ends the
                // game.
                if(DataContainer.instance.userCash <0)
                {
                    LoseGame();
                }
            }
        }

        private void Initialize()
        {
            // Returns early until the tiles exist, because a new game's spawn point comes from
            // TilesMaster.activeCity.
            if(!TilesMaster.instance.init)
            {
                return;
            }

            SpawnPlayerCar();

            //..for FIRST GAME only, start tutorial
            if (!PlayerPrefs.HasKey("FirstRun"))
            {
                // SpawnPlayerCar has already set timeScale to 1, so setting it to 0 here starts
                // the first game paused behind the tutorial. Because the FirstRun key is written
                // right away, this branch runs only once.
                Time.timeScale = 0;
                settingScreen.SetActive(true);
                tutorial.SetActive(true);
                PlayerPrefs.SetInt("FirstRun", 0);
            }
            state = GameState.PLAY;

            init = true;
        }

        public void ShowPopup(string mes, int mon)
        {
            popUp.gameObject.SetActive(true);
            popUp.ShowPopup(mes, mon);
        }

        //call from settings in ARROW control mode only
        public void ApplySpeedLimit(bool limit)
        {
            speedLimitGO.SetActive(limit);
            TrafficManager.instance.UpdateSpeeds(limit);
        }

        public void PauseManager()
        {
            // Any scale under 0.5 becomes 1 and anything else becomes 0. The steering wheel
            // texture is shown only while time runs.
            Time.timeScale = Time.timeScale < .5f ? 1 : 0;
            if(Time.timeScale==1)
            {
                playerCar.GetComponent<RCCCarControllerV2>().steeringWheelTexture = steeringWheel;
            }
            else
            {
                playerCar.GetComponent<RCCCarControllerV2>().steeringWheelTexture = null;
            }                      
        }

        public void MenuClick()
        {
            SceneManager.LoadScene("Menu");
        }

        //call in Garage
        public void ChangeTruck()
        {
            // Destroying a GameObject also destroys its children, so the main camera is moved
            // under this object's root first in case it sits as a child of the old truck.
            Camera.main.transform.parent = transform.root;
            int index = DataContainer.instance.lastTruck;

            // The new truck takes the old one's pose, so the player stays where they were.
            Vector3 pos = playerCar.transform.position;
            Quaternion rot = playerCar.transform.rotation;

            Destroy(playerCar);

            playerCar = (GameObject)Instantiate(ContentContainer.instance.trucksContent[index].prefab, pos, rot);
            cabinImage.sprite = ContentContainer.instance.trucksContent[index].cabin;
            LightMaster.instance.lights = playerCar.GetComponent<Lights>().lights;
            // Reset switches the new truck's lights to the first mode.
            LightMaster.instance.Reset();

            ApplyControlsType();
            ApplySpecs();
            ApplyUpgrades();

            Camera.main.GetComponent<RCCCarCamera>().playerCar = playerCar.transform;
            playerCar.SetActive(true);
            Camera.main.GetComponent<RCCCarCamera>().enabled = true;

            MissionMaster.instance.AddTrailer();
            // Time is set running after the swap; when called from SelectTruckIngame, PauseManager
            // immediately flips it back to paused.
            Time.timeScale = 1;
        }

        private void SpawnPlayerCar()
        {
            int index = DataContainer.instance.lastTruck;

            //..set comond player POSITION and ROTATION
            Vector3 pos = Vector3.zero;
            Quaternion rot = Quaternion.identity;

            // A loaded game resumes at the saved pose and time of day. A new game starts at the
            // active city's spawn point.
            if (DataContainer.instance.loadGame)
            {
                pos = DataContainer.instance.lastPos;
                rot = DataContainer.instance.lastRot;
                dayNightCont.ChangeDayTime(DataContainer.instance.day, DataContainer.instance.dayTimer);
            }
            else
            {
                pos = TilesMaster.instance.activeCity.spawnPoint.position;
                rot = TilesMaster.instance.activeCity.spawnPoint.rotation;
            }
            
            playerCar = (GameObject)Instantiate(ContentContainer.instance.trucksContent[index].prefab, pos, rot);

            // Puts the camera at a fixed world offset from the truck, tilted 14 degrees further
            // down about X, before RCCCarCamera is given the truck.
            Camera.main.transform.position = playerCar.transform.position + new Vector3(13f, 11f, -15f);
            Camera.main.transform.eulerAngles = playerCar.transform.eulerAngles + new Vector3(14f, 0, 0);

            cabinImage.sprite = ContentContainer.instance.trucksContent[index].cabin;
            LightMaster.instance.lights = playerCar.GetComponent<Lights>().lights;

            // ApplySpecs must run before ApplyUpgrades, because the engine bonus is computed from
            // the torque that ApplySpecs sets.
            ApplyControlsType();
            ApplySpecs();
            ApplyUpgrades();

            Camera.main.GetComponent<RCCCarCamera>().playerCar = playerCar.transform;
            playerCar.SetActive(true);
            Camera.main.GetComponent<RCCCarCamera>().enabled = true;

            ApplyMission();
            Time.timeScale = 1;
        }

        //..call from Pause
        public void SaveGame()
        {
            // Copies the live pose, tiles, day time and truck condition into DataContainer. It
            // also sets loadGame so the next Game scene load resumes from them.
            DataContainer container = DataContainer.instance;

            container.lastPos = playerCar.transform.position;
            container.lastRot = playerCar.transform.rotation;
            container.loadGame = true;
            container.tsd = TilesMaster.instance.SaveTilesData();
            dayNightCont.SaveDayTime();
            TruckConditionMaster.instance.SaveData();
        }

        public void LoseGame()
        {
            state = GameState.LOSE;
            loseScreen.SetActive(true);
            Time.timeScale = 0;
        }

        //..call from Lose screen buttons RESTART
        public void Restart()
        {
            // Clears the resume flag and resets all data before reloading, so SpawnPlayerCar
            // starts a fresh game.
            DataContainer.instance.loadGame = false;
            loadingScreen.SetActive(true);
            DataContainer.instance.resetAllToInitialValues();
            SceneManager.LoadScene("Game");
        }

        //..create randomize missions/ or starting existing mission
        public void ApplyMission()
        {
            DataContainer container = DataContainer.instance;

            // Resumes the saved current mission only if it is still active. Otherwise new missions
            // are rolled from the first city's first mission point.
            if (container.loadGame)
            {
                if (container.missions[container.currentMission].active)
                {
                    MissionMaster.instance.StartMission(container.currentMission);
                }
                else
                {
                    MissionMaster.instance.RandomizeMissions(TilesMaster.instance.citiesPool[0].missionPoints[0]);
                }
            }
            else
            {
                MissionMaster.instance.RandomizeMissions(TilesMaster.instance.citiesPool[0].missionPoints[0]);
            }
        }

        //..call in after load player or changing track in Garage
        public void ApplyControlsType()
        {
            RCCCarControllerV2 controller = playerCar.GetComponent<RCCCarControllerV2>();
            DataContainer container = DataContainer.instance;

            // GYRO leaves steeringWheelControl as it was, while ARROW and WHEEL differ only in
            // that flag.
            if (container.controlType == DataContainer.ControlTypes.GYRO)
            {
                controller.useAccelerometerForSteer = true;
            }
            else if (container.controlType == DataContainer.ControlTypes.ARROW)
            {
                controller.useAccelerometerForSteer = false;
                controller.steeringWheelControl = false;
            }
            else if (container.controlType == DataContainer.ControlTypes.WHEEL)
            {
                controller.useAccelerometerForSteer = false;
                controller.steeringWheelControl = true;
            }
        }

        private void ApplySpecs()
        {
            RCCCarControllerV2 controller = playerCar.GetComponent<RCCCarControllerV2>();
            TruckData currenTruck = DataContainer.instance.trucksData[DataContainer.instance.lastTruck];

            controller.maxspeed = currenTruck.speed;
            // Example: accel 20 gives a torque of 2000 before upgrades.
            controller.engineTorque = currenTruck.accel * 100;

            // Max and current health both start at the truck's base value. On a loaded game's
            // first spawn, the saved health then replaces the current value.
            TruckConditionMaster.instance.healthMax = TruckConditionMaster.instance.healthCurrent = currenTruck.health;
            
            //..check if game was loaded, set currents values from file when spawning
            if (DataContainer.instance.loadGame && !init)
            {
                TruckConditionMaster.instance.healthCurrent = DataContainer.instance.health;
            }
        }

        public void ApplyUpgrades()
        {
            RCCCarControllerV2 controller = playerCar.GetComponent<RCCCarControllerV2>();
            TruckData.UpgradesData data = DataContainer.instance.trucksData[DataContainer.instance.lastTruck].upgData;
            // Each engine level adds 5% of the torque currently set: level 3 on 2000 adds 300,
            // giving 2300.
            controller.engineTorque += data.engine * controller.engineTorque * .05f;
            // Fuel capacity is 100 plus 5 per fuel level, for example 110 at level 2, and the tank
            // is refilled to that amount.
            TruckConditionMaster.instance.fuelMax = TruckConditionMaster.instance.fuelCurrent = 100 + data.fuel * 100 * 0.05f;
                        
            //..if game was loaded, set current value from file when spawning
            if (DataContainer.instance.loadGame && !init)
            {
                TruckConditionMaster.instance.fuelCurrent = DataContainer.instance.fuel;
            }
        }

        /// <summary>
        /// Main camera pose kept while the garage view is in use, restored by
        /// LoadMainCameraPosition.
        /// </summary>
        private Vector3 tempCameraPosition;
        private Quaternion tempCameraRotation;

        //..call on button Garage
        public void SaveMainCameraPosition()
        {
            //.temp it's just position and rotation of Main Camera
            //.usally it's like somethink to move one camera to another
            //.but we save it for getting back when closing Garage
            tempCameraPosition = Camera.main.transform.position;
            tempCameraRotation = Camera.main.transform.rotation;
        }

        //..call in the end of GARAGE.SelectTruckIngame()
        public void LoadMainCameraPosition()
        {
            Camera.main.transform.position = tempCameraPosition;
            Camera.main.transform.rotation = tempCameraRotation;
        }

        //..call in GARAGE.SelectTruckIngame()
        public void EnableMonoBehMainCamera(bool on)
        {
            RCCCarCamera rccCamera = Camera.main.GetComponent<RCCCarCamera>();
            rccCamera.enabled = on;
        }

        //..call from GarageButton in Pause
        public void MoveToTheGarage()
        {
            // The play pose is saved before GarageMaster.ToTheGarage moves the camera to its
            // cameraPoint, so SelectTruckIngame can return to it.
            PauseMaster.instance.TurnOff();
            SaveMainCameraPosition();
            EnableMonoBehMainCamera(false);
            Assets.Source.GarageMaster.GarageMaster.instance.ToTheGarage();
        }

        #region SINGLETON

        /// <summary>
        /// The first instance wins, and duplicates destroy their GameObject immediately.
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
    }
}
