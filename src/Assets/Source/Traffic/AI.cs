/*
 * Drives a traffic agent along waypoint nodes each frame. Rays cast ahead slow it behind other
 * traffic cars or stop it for the player, it turns toward curNode and moves forward until within 8
 * units, then picks a random next node from that node's Waypoint.possibleNodes. Several places
 * write speed: the ray checks, the MoveCar and DoAction coroutines, and UpdateSpeeds, which the
 * traffic manager calls on spawn and on city/highway changes. waitForMove keeps Update from
 * queuing a second MoveCar while one is pending. If no node can be found, the object deactivates
 * itself.
 */
using UnityEngine;
using System.Collections;

namespace Assets.Source.Traffic
{
    public class AI : MonoBehaviour
    {
        /// <summary>
        /// Units per second passed to Translate; Awake replaces the inspector value through
        /// UpdateSpeeds, and traffic ahead overwrites it every frame it is seen.
        /// </summary>
        public  float speed = 0.04f;              // speed
        public  float citySpeed;                // speed when AI in the city
        public  float highWaySpeed;              // speed when AI out the city
        public  float damping = 6f;                    // how smooth car moves
        public  string Action = "idle";                // name of idle action
        public  string Walk = "walk";                  // name of walking action
        public  string Run = "run";                    // name of run action
        public  bool doesAnimations = true;          // does object have animation
        public  GameObject ragdoll;                    // ragdoll for collapses
        public  bool inCity = true;                    // is AI in the city now
        public  GameObject[] possibleNodes = null;                  // all possible trajectories
        public  bool doesActions = false;                             // performs actions or not
        public  bool dontBackTrack                   = false;             // should back track or not
        public  GameObject curNode                   = null;              // current node where AI is
        public  GameObject preNode                   = null;              // node where AI was last
        GameObject newNode                    = null;              // new node where AI would go
        /// <summary>
        /// Target speed that MoveCar restores; only UpdateSpeeds sets it, from citySpeed or
        /// highWaySpeed.
        /// </summary>
        float defSpeed;                     // default speed from inspector

        /// <summary>
        /// True while a MoveCar or DoAction coroutine is pending, which stops Update from starting
        /// another MoveCar.
        /// </summary>
        bool waitForMove                     = false;

        void Awake()
        {
            // An agent activated without an assigned node attaches to the nearest Node-tagged
            // object.
            if (curNode == null)
            {
                curNode = FindStartNode();
            }
            UpdateSpeeds(true);
        }
        public void Update()
        {
            // AI Collider front from my car
            RaycastHit[] hitsAhead = Physics.RaycastAll(new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z), transform.forward, 15f);

            // Only a frame with nothing blocking ahead can start the speed recovery below.
            bool carInFront = false;
            foreach (RaycastHit hit in hitsAhead)
            {
                // if it is not my collider
                if (hit.transform != transform)
                {
                    // if it is colliding another AI
                    if (hit.collider.CompareTag("TrafficCar"))
                    {
                        // Follows one unit slower than the car ahead: a car ahead at 10 gives 9,
                        // and one at 0.5 gives -0.5, which is clamped to 0. With several hits, the
                        // last one processed wins.
                        speed = hit.collider.GetComponent<AI>().speed - 1;
                        if (speed < 0f)
                        {
                            speed = 0f;
                        }
                        carInFront = true;
                    }
                }
                // The player's car or trailer stops the agent outright rather than slowing it.
                if (hit.collider.CompareTag("Player") || hit.collider.CompareTag("Trailer"))
                {
                    speed = 0f;
                    carInFront = true;
                }
            }
            // Recovery waits 2 seconds in MoveCar and then jumps straight to defSpeed; if
            // something is ahead again by then, the next frame's rays lower speed once more.
            if (!carInFront && speed != defSpeed && !waitForMove)
            {
                waitForMove = true;
                StartCoroutine(MoveCar());
            }

            // Clips are chosen by exact speed: 0 plays idle, exactly 2 (the value DoAction sets)
            // plays walk, 6 or more plays run, and any other value leaves the current clip
            // playing.
            if (doesAnimations)
            {
                if (speed == 0f)
                {
                    if (Action != null)
                    {
                        GetComponent<Animation>().Play(Action);
                    }
                }
                else if (speed == 2f)
                {
                    if (Walk != null)
                    {
                        GetComponent<Animation>().Play(Walk);
                    }
                }
                else if (speed >= 6f)
                {
                    if (Run != null)
                    {
                        GetComponent<Animation>().Play(Run);
                    }
                }
            }

            // FindNewNode can return null, so a missing node ends the agent by deactivating it.
            if (curNode == null)
            {
                gameObject.SetActive(false);
                return;
            }

            Quaternion newRotation = Quaternion.LookRotation(curNode.transform.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * damping);
            // Moves only while more than 8 units from the node; inside that radius it switches to
            // the next node instead of moving.
            if (Vector3.Distance(curNode.transform.position, transform.position) > 8f)
            {
                transform.Translate(Vector3.forward * speed * Time.deltaTime);
            }
            else
            {
                // if we have action wait for 3 to 12 sec
                if (doesActions && curNode.GetComponent<Waypoint>().actionNode)
                {
                    // DoAction stops the car, waits a random 3 to 11 seconds (the int overload
                    // excludes 12), then sets speed to 2 rather than defSpeed; a later clear
                    // frame's MoveCar restores defSpeed.
                    StartCoroutine(DoAction());
                }
                
                // if we have traffic
                if (curNode.GetComponent<Waypoint>().trafficNode && curNode.GetComponent<Waypoint>().redLight)
                {
                    // A traffic node showing red reuses the same stop-and-wait coroutine.
                    StartCoroutine(DoAction());
                }

                // newNode is cleared after use because FindNewNode only searches while newNode is
                // null.
                curNode = FindNewNode();
                newNode = null;
            }
        }

        /// <summary>
        /// Delayed resume: after 2 seconds it clears the waitForMove guard and sets speed back to
        /// defSpeed.
        /// </summary>
        IEnumerator MoveCar()
        {
            yield return new WaitForSeconds(2f);
            waitForMove = false;
            speed = defSpeed;
        }

        // Changes AI speed depending on City or Highway environment
        public void UpdateSpeeds(bool inCityNow)
        {
            inCity = inCityNow;
            if (inCity)
            {
                defSpeed = citySpeed;
            }
            else
            {
                defSpeed = highWaySpeed;
            }
            // Applies the new default at once and clears waitForMove, so a fresh MoveCar can be
            // started.
            speed = defSpeed;
            waitForMove = false;
        }

        // Find next trajectory
        public GameObject FindNewNode()
        {
            // Caps the random picks at 10. If every pick is rejected, newNode stays null and the
            // agent deactivates in the next Update.
            int maxTry = 10;
            possibleNodes = curNode.GetComponent<Waypoint>().possibleNodes;
            // A dead-end node with back-tracking off disables the agent. With back-tracking on, a
            // dead end falls back to preNode, so the agent turns around.
            if (dontBackTrack && possibleNodes.Length == 0)
            {
                gameObject.SetActive(false);
                return preNode;
            }
            if (possibleNodes.Length == 0) possibleNodes = new[] { preNode };
            while (newNode == null && maxTry-- > 0)
            {
                newNode = possibleNodes[Random.Range(0, possibleNodes.Length)];
                // If preNode is the only choice, all 10 tries are rejected.
                if (dontBackTrack && newNode == preNode)
                {
                    newNode = null;
                }
            }
            // Records the node just reached; the next call rejects it as the back-track target.
            preNode = curNode;
            return newNode;
        }

        // Find the closest Node
        public GameObject FindStartNode()
        {
            // Falls back to the agent's own object when no Node-tagged objects exist.
            GameObject closestObject = gameObject;
            GameObject[] objects = GameObject.FindGameObjectsWithTag("Node");
            float distance = float.PositiveInfinity;
            Vector3 v = transform.position;
            foreach (var theObject in objects)
            {
                Vector3 difference = theObject.transform.position - v;
                // Squared distance keeps the same ordering without a square root.
                float currentDistance = difference.sqrMagnitude;
                if (currentDistance < distance)
                {
                    closestObject = theObject;
                    distance = currentDistance;
                }
            }
            return closestObject;
        }

        // If AI has some actions to do
        IEnumerator DoAction()
        {
            speed = 0;
            waitForMove = true;
            yield return new WaitForSeconds(Random.Range(3, 12));
            speed = 2;
            waitForMove = false;
        }
    }
}
