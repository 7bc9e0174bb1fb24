// Stand-in for the car-controller asset's following camera: the car it follows, nothing more.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
}
