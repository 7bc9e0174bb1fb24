/*
 * Turns this object every frame to face the player transform, which is set from code.
 */
using UnityEngine;

public class RCCChildFixedCam : MonoBehaviour
{
    [HideInInspector]
    public Transform player;

    private void Update()
    {
        transform.LookAt(player);
    }
}
