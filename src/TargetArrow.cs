using UnityEngine;
using Assets.Source.Masters;

public class TargetArrow : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        if (target == null) return;

        Quaternion go = Quaternion.LookRotation(transform.position - target.position, Vector3.down);
        go.x = 0;
        go.z = 0;
        transform.rotation = go;
    }
}
