using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Source.Masters;
using Assets.Source.Utilities;

namespace Assets.Source.Traffic
{
    // manages spawning cars on city and highway
    // by colliding with node in attached trafficCollider script
    public class TrafficManager : MonoBehaviour, ISingleton
    {
        public static TrafficManager instance;
        public GameObject[] carPool;        // all cars for traffic
        public SphereCollider trafficCollider;
        List<Transform> lastSP = new List<Transform>(); 
        
        int activeCount             = 0;        // number of active cars
        public float spawnTime      = 3f;       // time to spawn new car
        float _spawnTimer           = 2f;       // timer for spawning cars
        bool inCity                 = true;     // we are in city now !

        Transform _lastSP;

        void Awake()
        {
            singleton();
        }
        void Update()
        {
            if (!GameMaster.instance || !GameMaster.instance.init)
                return;


            Transform PlayerCar = GameMaster.instance.playerCar.transform;
            _spawnTimer -= Time.deltaTime;

            // if there is some cars to spawn and enough time passed, spawn new car
            if (activeCount < carPool.Length && lastSP.Count > 0 && _spawnTimer < 0)
            {
                SpawnCar(lastSP[Random.Range(0, lastSP.Count)]);
            }
            // hide every car on absent height
            foreach (GameObject car in carPool)
            {
                if (car.activeSelf && Mathf.Abs(car.transform.position.y - PlayerCar.position.y) > 10f)
                {
                    activeCount--;
                    car.SetActive(false);
                }
            }

            // making all active cars despawned after some distance
            // checking in order to reduce some calculations
            if (activeCount > 0)
            {
                foreach (GameObject car in carPool)
                {
                    if (car.activeSelf && Vector3.Distance(car.transform.position, PlayerCar.position) > trafficCollider.radius * 1.2f)
                    {
                        activeCount--;
                        car.SetActive(false);
                    }
                }
            }
        }
        Transform FindClosestSP()
        {
            Transform PlayerCar = GameMaster.instance.playerCar.transform;
            float distance = 10000;
            Transform closest = transform;
            foreach (Transform tr in lastSP)
            {
                float newDistance = Vector3.Distance(tr.position, PlayerCar.position);
                if (newDistance > 40f && newDistance < distance && tr != _lastSP)
                {
                    closest = tr;
                    distance = newDistance;
                }
            }
            _lastSP = closest;
            return closest;
        }
        // disable all traffic cars
        public void ClearTraffic()
        {
            activeCount = 0;
            foreach (GameObject car in carPool)
            {
                car.SetActive(false);
            }
        }
        // goes to the list of all last nodes for new cars
        public void AddCar(Transform tr)
        {
            lastSP.Add(tr);
            if (lastSP.Count >= 10)
            {
                lastSP.Remove(lastSP[0]);
            }
            
            SpawnCar(tr);
        }

        public void UpdateSpeeds(bool inCityNow)
        {
            inCity = inCityNow;
            foreach (GameObject car in carPool)
            {
                car.GetComponent<AI>().UpdateSpeeds(inCityNow);
            }
            trafficCollider.radius = inCity ? 150f : 250f;

        }
        // try to spawn any car from pool
        void SpawnCar(Transform tr)
        {
            Transform PlayerCar = GameMaster.instance.playerCar.transform;

            if (activeCount >= carPool.Length)
                return;
            if (_spawnTimer > 0)
                return;

            if (Vector3.Distance(tr.position, PlayerCar.position) < 130)
                return;

            foreach (GameObject car in carPool)
            {
                if (!car.activeSelf)
                {
                    car.transform.position = new Vector3(tr.position.x, tr.position.y + 2f, tr.position.z);
                    car.transform.rotation = tr.rotation;
                    car.GetComponent<AI>().curNode = tr.gameObject.GetComponent<Waypoint>().possibleNodes[0];
                    HideCar(car);
                    car.SetActive(true);
                    StartCoroutine(UnhideCar(car));
                    car.GetComponent<AI>().UpdateSpeeds(inCity);
                    activeCount++;
                    _spawnTimer = spawnTime;
                    break;
                }
            }
        }
        //disable mesh renderer while car is active
        void HideCar(GameObject car)
        {
            if (car.GetComponent<MeshRenderer>())
                car.GetComponent<MeshRenderer>().enabled = false;

            if (car.GetComponentsInChildren<MeshRenderer>().Length == 0)
                return;

            foreach (MeshRenderer mr in car.GetComponentsInChildren<MeshRenderer>())
            {
                mr.GetComponent<MeshRenderer>().enabled = false;
            }
        }
        // enable meshrenderer a bit later, when car is already spawned,
        //this will make csrs glithces less visible
        IEnumerator UnhideCar(GameObject car)
        {
            for (int i = 0; i < 10; i++ )
            {
                yield return new WaitForSeconds(0.15f);
            }
            if (car.GetComponent<MeshRenderer>())
                car.GetComponent<MeshRenderer>().enabled = true;

            if (car.GetComponentsInChildren<MeshRenderer>().Length > 0)
            {
                foreach (MeshRenderer mr in car.GetComponentsInChildren<MeshRenderer>())
                {
                    mr.GetComponent<MeshRenderer>().enabled = true;
                }
            }
        }
        // return the car to the pool
        public void RemoveCar(GameObject car)
        {
            car.SetActive(false);
            activeCount--;
        }
        public void singleton()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                DestroyImmediate(gameObject);
            }
        }
    }
}
