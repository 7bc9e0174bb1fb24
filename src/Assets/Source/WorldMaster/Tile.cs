using UnityEngine;
using Assets.Source.Missions;

namespace Assets.Source.WorldMaster
{
    // class for tile scripts, all logic of connecting is here
    public class Tile : MonoBehaviour
    {
        public Connector frontCon;          // Connector is class containing all mount points of tiles and cities
        public Connector rearCon;
        public Road parentRoad;             // for stepping through the road
        // publics objects
        public GameObject[] meshes;         // all meshes of tile
        public GameObject cityBlockPrefab;  // for triggering
        public Transform cityBlockTransform; // for positioning
        GameObject cityBlock;               // citiBlocks object

        public bool active = false;
        public bool speedLimit;

        void Start()
        {
            // setting up so that tiles would mount on the correct points
            frontCon.SaveDefaults();
            rearCon.SaveDefaults();
            
            Deactivate();
        }

        // triggering
        void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                Debug.Log("Collider to ShowTheRoad" + other.ToString());
                Debug.Log("Tile" + this.ToString());
                TilesMaster.instance.ShowRoad(this);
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
                MissionMaster.instance.UpdateArrowRotation();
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
