/*
 * Keeps a trigger sphere ahead of the player's car and feeds the traffic manager. Node objects
 * entering the sphere become spawn points, and traffic cars leaving it go back to the pool;
 * nothing runs until GameMaster is initialized.
 */
using UnityEngine;
using Assets.Source.Masters;

namespace Assets.Source.Traffic
{
    public class TrafficCollider : MonoBehaviour
    {
        TrafficManager trafMan;
        void Start()
        {
            trafMan = TrafficManager.instance;
        }
        void Update()
        {
            if (!GameMaster.instance || !GameMaster.instance.init)
                return;

            Transform player = GameMaster.instance.playerCar.transform;
            // The centre sits 0.8 radii ahead of the player, e.g. a radius of 150 puts it 120
            // units in front.
            transform.position = player.position + player.forward * GetComponent<SphereCollider>().radius * 0.8f;
        }
        // events
        void OnTriggerEnter(Collider other)
        {
            if (!GameMaster.instance || !GameMaster.instance.init)
                return;


            if (other.tag == "Node")
            {
                float distance = Vector3.Distance(transform.position, other.transform.position);
                // spawn only if some distance between car and collider
                if (distance > 50f)
                {
                    // AddCar stores the node and tries a spawn; the manager still skips nodes
                    // within 130 units of the player.
                    trafMan.AddCar(other.transform);
                }
            }
        }
        void OnTriggerExit(Collider other)
        {
            if (!GameMaster.instance || !GameMaster.instance.init)
                return;

            if (other.tag == "TrafficCar")
            {
                trafMan.RemoveCar(other.gameObject);
            }
        }
    }
}
