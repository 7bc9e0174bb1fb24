/*
 * Runs the delivery loop: it offers random jobs at a mission point, starts one, points an arrow at
 * the destination, measures the remaining distance, and pays on delivery or charges on cancel. The
 * job data lives in DataContainer.missions, with the chosen index in DataContainer.currentMission.
 * The inMission flag here gates the screens, the arrow and the trailers. A MissionPoint trigger
 * calls ShowMissionScreen, which may call RandomizeMissions. StartMission then finds missionRoad
 * and inverse, which DistanceCounter needs, and WinMission or CancelMission end the job.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Source.Ads;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using Assets.Source.Utilities;
using Assets.Source.WorldMaster;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Missions
{
    public class MissionMaster : MonoBehaviour, ISingleton
    {
        public static MissionMaster instance;

        /// <summary>
        /// This is true from StartMission until WinMission or CancelMission.
        /// </summary>
        public bool inMission;

        /// <summary>
        /// This holds the MissionPoint where the player last opened the selection screen, not the
        /// active job, which is DataContainer.currentMission.
        /// </summary>
        public MissionPoint currentMission;

        public GameObject selectMissionScreen;
        public GameObject currentMissionScreen;
        
        [Header("SELECT MISSION UI")]
        public Text[] cityNameText;
        public Text[] rewardText;
        public Text[] cargoText;
        public Text[] distText;

        [Header("CURRENT MISSION UI")]
        public Text curCityNameText;
        public Text curRewardText;
        public Text curCargoText;
        public Text curDistText;
        
        [Header("TARGET ARROW")]
        public TargetArrow targetArrow;
        
        /// <summary>
        /// missionRoad is the road that StartMission found between the job's cities. inverse is
        /// true when that road runs from the finish city to the start city, so progress is measured
        /// from its last tile toward its first.
        /// </summary>
        Road missionRoad;
        bool inverse = false;

        /// <summary>
        /// This maps each location to the city name shown in the UI. It is built in Awake so it
        /// exists before any screen text is filled.
        /// </summary>
        public Dictionary<DataContainer.Location, string> locationName;

        void Awake()
        {
            singleton();
            InitLocationName();
        }

        void Start()
        {
            
        }

        void Update()
        {
            
        }

        /// <summary>
        /// The game is paused first. With rand false, the existing offers are shown again, which
        /// MissionPoint uses when the player re-enters the same point.
        /// </summary>
        public void ShowMissionScreen(bool rand = true)
        {
            Masters.GameMaster.instance.PauseManager();
            if (inMission)
            {
                UpdateMissionsInfo();
                currentMissionScreen.SetActive(true);
            }
            else
            {
                if (rand) RandomizeMissions(currentMission);
                UpdateMissionsInfo();
                selectMissionScreen.SetActive(true);
            }
        }

        void InitLocationName()
        {
            locationName = new Dictionary<DataContainer.Location, string>();
            locationName.Add(DataContainer.Location.ALBUQUERQUE, "ALBUQUERQUE");
            locationName.Add(DataContainer.Location.ATLANTA, "ATLANTA");
            locationName.Add(DataContainer.Location.CHICAGO, "CHICAGO");
            locationName.Add(DataContainer.Location.DALLAS, "DALLAS");
            locationName.Add(DataContainer.Location.DENVER, "DENVER");
            locationName.Add(DataContainer.Location.DETROIT, "DETROIT");
            locationName.Add(DataContainer.Location.KANSASCITY, "KANSAS-CITY");
            locationName.Add(DataContainer.Location.MINNEAPOLIS, "MINNEAPOLIS");
            locationName.Add(DataContainer.Location.NEWCITY, "NEWCITY");
            locationName.Add(DataContainer.Location.NEWYORK, "NEW YORK");
        }

        /// <summary>
        /// This method only shows or hides the arrow and picks its target transform. TargetArrow
        /// does the actual turning each frame.
        /// </summary>
        public void UpdateArrowRotation()
        {
            if (inMission)
            {
                if (!targetArrow.gameObject.activeSelf) targetArrow.gameObject.SetActive(true);
            }
            else
            {
                if (targetArrow.gameObject.activeSelf) targetArrow.gameObject.SetActive(false);
                return;
            }

            TilesMaster tm = TilesMaster.instance;
            DataContainer dc = DataContainer.instance;

            City city = dc.missions[dc.currentMission].finishCity;

            // Inside the destination city, the arrow points straight at the finish point.
            if (tm.activeCity == city)
            {
                targetArrow.target = dc.missions[dc.currentMission].finishPoint.transform;
                return;
            }

            // Inside another city, each active tile whose road touches the destination is checked,
            // and the last match wins. The target is that tile's frontCon when the destination is
            // the road's start city and rearCon when it is the finish city. If no active tile
            // matches, the previous target stays.
            if (tm.activeCity)
            {
                foreach (var t in tm.tilesPool)
                {
                    if (t.active)
                    {
                        City c1 = t.parentRoad.startCityCon.GetComponentInParent<City>();
                        City c2 = t.parentRoad.finishCityCon.GetComponentInParent<City>();
                      
                        if (city == c1)
                        {
                            targetArrow.target = t.frontCon.transform;
                        }
                        else if (city == c2)
                        {
                            targetArrow.target = t.rearCon.transform;
                        }
                    }
                }
            }
            else
            {
                // On a road, the arrow aims at the road end nearest the destination: the first
                // tile's rearCon for the start city, or the last tile's frontCon for the finish
                // city.
                Tile[] ta = tm.activeTile.parentRoad.tiles;
                City c1 = tm.activeTile.parentRoad.startCityCon.GetComponentInParent<City>();
                City c2 = tm.activeTile.parentRoad.finishCityCon.GetComponentInParent<City>();

                if (city == c1)
                    targetArrow.target = ta[0].rearCon.transform;
                else if (city == c2)
                    targetArrow.target = ta[ta.Length - 1].frontCon.transform;
            }
        }

        public void StartMission(int i)
        {
            DataContainer dc = DataContainer.instance;
            // This runs before inMission is set, so only the selection rows are refreshed here.
            UpdateMissionsInfo();
            inMission = true;
            // The index and the flag must be set before AddTrailer and UpdateArrowRotation,
            // because both read inMission and dc.currentMission.
            dc.currentMission = i;
            dc.missions[dc.currentMission].active = true;

            AddTrailer();

            if (TilesMaster.instance.activeCity)
            {
                TilesMaster.instance.activeCity.CheckMissionPoints();
            }

            UpdateArrowRotation();

            // The loop finds the road between the two cities in either direction. A later match
            // overwrites an earlier one, and if nothing matches, missionRoad keeps its previous
            // value.
            foreach (Road r in TilesMaster.instance.roads)
            {
                if (r.startCityCon.GetComponentInParent<City>() == dc.missions[dc.currentMission].startCity &&
                    r.finishCityCon.GetComponentInParent<City>() == dc.missions[dc.currentMission].finishCity)
                {
                    missionRoad = r;
                    inverse = false;
                }

                if (r.startCityCon.GetComponentInParent<City>() == dc.missions[dc.currentMission].finishCity &&
                    r.finishCityCon.GetComponentInParent<City>() == dc.missions[dc.currentMission].startCity)
                {
                    missionRoad = r;
                    inverse = true;
                }
            }
        }

        public void AddTrailer()
        {
            if (!inMission) return;

            DataContainer dc = DataContainer.instance;

            // Passing true includes inactive children, so hidden trailers can be found and
            // switched on. Only the first trailer whose cargoTypes contains the job's cargo name
            // is activated.
            TrailerMaster[] trailers = GameMaster.instance.playerCar.GetComponentsInChildren<TrailerMaster>(true);

            foreach (var t in trailers)
            {
                if (System.Array.IndexOf(t.cargoTypes, dc.missions[dc.currentMission].cargoType) != -1)
                {
                    t.gameObject.SetActive(true);
                    break;
                }
            }
        }

        void RemoveTrailer()
        {
            // Without includeInactive, only trailers that are currently active are returned and
            // hidden.
            TrailerMaster[] trailers = GameMaster.instance.playerCar.GetComponentsInChildren<TrailerMaster>();

            foreach (var t in trailers)
            {
                t.gameObject.SetActive(false);
            }
        }

        public void WinMission()
        {
            DataContainer dc = DataContainer.instance;
            GameMaster.instance.ShowPopup("CARGO DELIVERED!", dc.missions[dc.currentMission].reward);
            // The full reward is paid first, then the job is cleared and the trailer is removed.
            dc.GetCash(dc.missions[dc.currentMission].reward);
            inMission = false;
            dc.missions[dc.currentMission].active = false;
            RemoveTrailer();
            // Five seconds later the coroutine reads currentMission again and refreshes that job's
            // finish city.
            StartCoroutine(ShowMissionPoints());
            AdsMaster.instance.ShowAd();
        }

        public void CancelMission()
        {
            DataContainer dc = DataContainer.instance;
            // The cancel fee is 10% of the reward, rounded: a reward of 1234 costs 123.
            dc.GetCash(Mathf.RoundToInt(-0.1f * dc.missions[dc.currentMission].reward));
            dc.missions[dc.currentMission].active = false;
            RemoveTrailer();
            inMission = false;
            // Every city is refreshed, since the job can be cancelled from anywhere.
            foreach (City city in TilesMaster.instance.citiesPool)
            {
                city.CheckMissionPoints();
            }
        }

        IEnumerator ShowMissionPoints()
        {
            yield return new WaitForSeconds(5f);
            DataContainer dc = DataContainer.instance;
            dc.missions[dc.currentMission].finishCity.CheckMissionPoints();
        }

        void UpdateMissionsInfo()
        {
            DataContainer dc = DataContainer.instance;
            // Row i shows missions[i], so each UI array needs at least dc.missions.Length entries.
            // The "F" format uses the culture's default decimal count, so 12.5 shows as "12.50 KM"
            // where that count is two.
            for (int i = 0; i < dc.missions.Length; i++)
            {
                cityNameText[i].text = locationName[dc.missions[i].finishCity.location];
                rewardText[i].text = dc.missions[i].reward.ToString();
                cargoText[i].text = dc.missions[i].cargoType;
                distText[i].text = dc.missions[i].distance.ToString("F") + " KM";
            }

            if (inMission)
            {
                curCityNameText.text = locationName[dc.missions[dc.currentMission].finishCity.location];
                curRewardText.text = dc.missions[dc.currentMission].reward.ToString();
                curCargoText.text = dc.missions[dc.currentMission].cargoType;
                curDistText.text = dc.missions[dc.currentMission].distance.ToString("F") + " KM";
            }
        }

        public void RandomizeMissions(MissionPoint mp)
        {
            DataContainer dc = DataContainer.instance;
            City c = mp.city;

            bool sameNeighbors = false;

            // When the city has exactly as many neighbors as mission slots, slot i gets neighbor
            // i, so each slot gets a different destination. Otherwise each slot picks a random
            // neighbor, and slots may repeat.
            if (c.neighbors.Length == dc.missions.Length)
            {
                sameNeighbors = true;
            }

            for (int i = 0; i < dc.missions.Length; i++)
            {
                dc.missions[i].RandomizeCargoType();

                // Each city is assigned before its point, because the point setters search the
                // city that is stored at that moment.
                dc.missions[i].startCity = c;
                dc.missions[i].startPoint = mp;
                dc.missions[i].finishCity = sameNeighbors ? c.neighbors[i] : c.neighbors[Random.Range(0, c.neighbors.Length)];
                // Random.Range with int arguments excludes the upper bound, so any of the finish
                // city's points can be drawn.
                dc.missions[i].finishPoint = dc.missions[i].finishCity.missionPoints[Random.Range(0, dc.missions[i].finishCity.missionPoints.Length)];

                float dist = 0f;

                // The distance sums every tile's connector-to-connector length on the road joining
                // the two cities, plus the leg from each city connector to its mission point. The
                // second branch handles a road stored from finish to start, and both branches add
                // if two roads match.
                foreach (Road r in TilesMaster.instance.roads)
                {
                    if (r.startCityCon.GetComponentInParent<City>() == dc.missions[i].startCity &&
                        r.finishCityCon.GetComponentInParent<City>() == dc.missions[i].finishCity)
                    {
                        foreach (Tile t in r.tiles)
                        {
                            dist += Vector3.Distance(t.frontCon.transform.position, t.rearCon.transform.position);
                        }
                        dist += Vector3.Distance(r.startCityCon.transform.position,
                            dc.missions[i].startPoint.transform.position);
                        dist += Vector3.Distance(r.finishCityCon.transform.position,
                            dc.missions[i].finishPoint.transform.position);
                    }

                    if (r.startCityCon.GetComponentInParent<City>() == dc.missions[i].finishCity &&
                        r.finishCityCon.GetComponentInParent<City>() == dc.missions[i].startCity)
                    {
                        foreach (Tile t in r.tiles)
                        {
                            dist += Vector3.Distance(t.frontCon.transform.position, t.rearCon.transform.position);
                        }
                        dist += Vector3.Distance(r.finishCityCon.transform.position,
                            dc.missions[i].startPoint.transform.position);
                        dist += Vector3.Distance(r.startCityCon.transform.position,
                            dc.missions[i].finishPoint.transform.position);
                    }
                }

                // Scene units are divided by 1000 and shown as km. The reward is 480 to 660 per km
                // plus 500 per unit of truck capacity. For example, 10 km with capacity 2 gives
                // 4800 to 6600 plus 1000, so 5800 to 7600.
                dc.missions[i].distance = dist / 1000f;
                float rew = Random.Range(dc.missions[i].distance * 600f * 0.8f, dc.missions[i].distance * 600f * 1.1f) + dc.trucksData[dc.lastTruck].upgData.capacity * 10000*0.05f;
                dc.missions[i].reward = Mathf.RoundToInt(rew);

                dc.missions[i].active = false;
            }

            UpdateMissionsInfo();
        }

        /// <summary>
        /// Returns the remaining distance in the same km units as RandomizeMissions. It relies on
        /// missionRoad and inverse from StartMission and uses one of three cases: on a tile, in the
        /// destination city, or elsewhere.
        /// </summary>
        public float DistanceCounter()
        {
            DataContainer dc = DataContainer.instance;
            float dist = 0;

            if (TilesMaster.instance.activeTile)
            {
                Tile t = TilesMaster.instance.activeTile;
                if (inverse)
                {
                    // index starts at 0 and i only decreases, so no tile is added until the
                    // current tile is found. After that, the tiles with lower indices, which lie
                    // ahead on an inverse trip, are added. If the car's tile is not on
                    // missionRoad, only the final city leg counts.
                    int index = 0;
                    for (int i = missionRoad.tiles.Length-1; i>-1; i--)
                    {
                        if (missionRoad.tiles[i] == t)
                        {
                            index = i;
                            dist += Vector3.Distance(GameMaster.instance.playerCar.transform.position, t.rearCon.transform.position);
                        }
                        if (i < index)
                        {
                            dist += Vector3.Distance(missionRoad.tiles[i].frontCon.transform.position, missionRoad.tiles[i].rearCon.transform.position);
                        }
                    }
                    dist += Vector3.Distance(dc.missions[dc.currentMission].finishPoint.transform.position, missionRoad.startCityCon.transform.position);
                }
                else
                {
                    // index starts past the end, so only the tiles after the current one are
                    // summed, together with the leg from the car to its tile's frontCon.
                    int index = missionRoad.tiles.Length;
                    for (int i = 0; i < missionRoad.tiles.Length; i++)
                    {
                        if (missionRoad.tiles[i] == t)
                        {
                            index = i;
                            dist += Vector3.Distance(GameMaster.instance.playerCar.transform.position, t.frontCon.transform.position);
                        }
                        if (i > index)
                        {
                            dist += Vector3.Distance(missionRoad.tiles[i].frontCon.transform.position, missionRoad.tiles[i].rearCon.transform.position);
                        }
                    }
                    dist += Vector3.Distance(dc.missions[dc.currentMission].finishPoint.transform.position, missionRoad.finishCityCon.transform.position);
                }
            }
            else if (TilesMaster.instance.activeCity == dc.missions[dc.currentMission].finishCity)
            {
                dist += Vector3.Distance(dc.missions[dc.currentMission].finishPoint.transform.position, GameMaster.instance.playerCar.transform.position);
            }
            else
            {
                // Off the road and outside the destination city, the whole road is counted, plus
                // the car's distance to the road end nearest it and the finish point's distance to
                // the far end.
                foreach (Tile t in missionRoad.tiles)
                {
                    dist += Vector3.Distance(t.frontCon.transform.position, t.rearCon.transform.position);
                }

                if (inverse)
                {
                    dist += Vector3.Distance(dc.missions[dc.currentMission].finishPoint.transform.position, missionRoad.startCityCon.transform.position);
                    dist += Vector3.Distance(GameMaster.instance.playerCar.transform.position, missionRoad.finishCityCon.transform.position);
                }
                else
                {
                    dist += Vector3.Distance(dc.missions[dc.currentMission].finishPoint.transform.position, missionRoad.finishCityCon.transform.position);
                    dist += Vector3.Distance(GameMaster.instance.playerCar.transform.position, missionRoad.startCityCon.transform.position);
                }
            }

            return dist / 1000f;
        }

        /// <summary>
        /// The first instance stores itself in the static field, and any later copy destroys its
        /// own game object immediately.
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
