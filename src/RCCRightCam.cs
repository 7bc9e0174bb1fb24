/*
 * Placeholder component whose empty Start and Update give it no behaviour.
 */
using UnityEngine;

public class RCCRightCam : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
