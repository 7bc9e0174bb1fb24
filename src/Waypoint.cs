using UnityEngine;

// A traffic node: where a car may drive next, and whether it waits here.
public class Waypoint : MonoBehaviour
{
    public GameObject[] possibleNodes;
    public bool actionNode;
    public bool trafficNode;
    public bool redLight;
}
