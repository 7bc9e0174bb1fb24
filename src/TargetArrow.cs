/*
 * Turns this object each frame toward the assigned target about the vertical axis.
 */
using UnityEngine;
using Assets.Source.Masters;

public class TargetArrow : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        if (target == null) return;

        // LookRotation is given the vector from the target to the arrow and Vector3.down as up.
        // Zeroing the quaternion's x and z then keeps only its yaw part.
        Quaternion rotation = Quaternion.LookRotation(transform.position - target.position, Vector3.down);
        rotation.x = 0;
        rotation.z = 0;
        transform.rotation = rotation;
    }
}
