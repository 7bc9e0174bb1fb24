/*
 * Holds a truck prefab's light-mode objects, which GameMaster hands to LightMaster.
 */
using UnityEngine;

public class Lights : MonoBehaviour
{
    public GameObject[] lights;
}
