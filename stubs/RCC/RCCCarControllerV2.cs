// Stand-in for the car-controller asset's vehicle controller: its fields only, as the game's scripts
// read and write them; no driving physics. The host sets speed where the driver would drive.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public Texture2D steeringWheelTexture;
    public bool useAccelerometerForSteer;
    public bool steeringWheelControl;
    public float maxspeed;
    public float engineTorque;
    public float speed;
}
