/*
 * Placeholder component: Start and Update are empty, so attaching it has no effect.
 */
using UnityEngine;

public class RCCCockpitCamera : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
