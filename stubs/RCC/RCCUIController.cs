// Stand-in for the car-controller asset's pedal button: the input the host sets where the driver
// would press it.
using UnityEngine;

public class RCCUIController : MonoBehaviour
{
    public float input;
}
