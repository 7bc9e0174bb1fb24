/*
 * Placeholder component with empty Start and Update; attaching it does nothing.
 */
using UnityEngine;

public class RCCLeftCam : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
