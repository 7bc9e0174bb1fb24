/*
 * Placeholder component: both lifecycle methods are empty, so it does nothing.
 */
using UnityEngine;

public class RCCUnderCockpitCam : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
