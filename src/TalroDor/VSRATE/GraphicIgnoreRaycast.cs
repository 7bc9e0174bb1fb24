/*
 * Makes the attached UI graphic reject every raycast so clicks pass through it, and logs each
 * screen point tested.
 */
using UnityEngine;

namespace TalroDor.VSRATE
{
    public class GraphicIgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
    {
        public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            print("screenPoint = " + screenPoint);
            return false;
        }
    }
}
