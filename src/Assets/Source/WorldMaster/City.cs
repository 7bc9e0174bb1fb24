using UnityEngine;
using Assets.Source.Missions;

namespace Assets.Source.WorldMaster
{
    // class for city scripts, all logic of spawning is inside
    [System.Serializable]
    public class City : MonoBehaviour
    {
        public Assets.Source.DataControl.GameData.DataContainer.Location location;
        public Connector[] connectors;                      // its all points of mount
        public Transform spawnPoint;                        // for missions
        public MissionPoint[] missionPoints;                // for mission spawn
        public City[] neighbors;                            // all possible cities to connect for game playing
        public Transform mapPoint;                          // interface, to display the map
                                                            // gameObjects
        public GameObject[] meshes;                         // all meshes of the city
        public GameObject cityBlockPrefab;                  // block of the city, for triggering
                                                            // positions
        public Transform cityBlockTransform;                // for positioning while spawning

        GameObject cityBlock;                               // instantiated prefab
        public bool active = false;                              // is city active now

        void Start()
        {
            foreach (Connector con in connectors)
            {
                con.SaveDefaults();
            }
            Deactivate();
        }

        // triggering 
        void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                TilesMaster.instance.ShowCityNeighbors(this);

            }
        }
        // check all mission points of city
        // every time city activate or player accepted job

        public void CheckMissionPoints()
        {
            Assets.Source.DataControl.GameData.DataContainer data = Assets.Source.DataControl.GameData.DataContainer.instance;
            if (MissionMaster.instance.inMission)
            {
                foreach (MissionPoint missionPoint in missionPoints)
                {
                    if (missionPoint == data.missions[data.currentMission].finishPoint)
                    {
                        missionPoint.gameObject.SetActive(true);
                        missionPoint.getjobText.SetActive(false);

                    }
                    else
                    {
                        missionPoint.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                foreach (MissionPoint missionPoint in missionPoints)
                {
                    missionPoint.gameObject.SetActive(true);
                    missionPoint.getjobText.SetActive(true);
                }
            }
        }
        public void Activate()
        {
            foreach (GameObject go in meshes)
            {
                go.SetActive(true);
            }
            GetComponent<BoxCollider>().enabled = true;

            cityBlock = Instantiate(cityBlockPrefab, cityBlockTransform.position, cityBlockTransform.rotation) as GameObject;
            cityBlock.transform.parent = transform;
            active = true;

            
            if (MissionMaster.instance)
            {
                CheckMissionPoints();
                MissionMaster.instance.UpdateArrowRotation();
            }
        }

        public void Deactivate()
        {
        
            foreach (GameObject go in meshes)
            {
                go.SetActive(false);
            }

            if (cityBlock != null)
            {
                Destroy(cityBlock);
            }
            GetComponent<BoxCollider>().enabled = false;
            active = false;
        }
    }
}
