/*
 * Placeholder component with empty Start and Update; it adds no behaviour.
 */
using UnityEngine;

public class RCCWheelCamera : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
