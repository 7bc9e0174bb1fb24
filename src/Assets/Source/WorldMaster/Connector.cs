using UnityEngine;

namespace Assets.Source.WorldMaster
{
    // class containing possible moutns for tiles and cities
    public class Connector : MonoBehaviour
    {
        public enum Types
        {
            CITY,
            FRONT,
            REAR
        }
        public Vector3 defLocalPosition;                // position that is important in connector,
                                                        // for example, front side of the gate that should
                                                        // mount on the edge of selected city accurately
        public Vector3 defLocalRotation;                // same for rotations
        public Types type;                              // connector types is important for their AI logic,
                                                        // what is next connector and whet is previous one

        [Header("TRAFFIC NODES")]
        // IMPORTANT!
        // every possible car's rotation described here
        public Waypoint rightOut;       // node when car is going out the right side
        public Waypoint leftOut;        // node when car is going out the left side
        public Waypoint rightIn;        // node when car is going into the right side
        public Waypoint leftIn;          // node when car is going into the left side
        
        public string note;

        public void SaveDefaults()
        {
            defLocalRotation = transform.localEulerAngles;
            defLocalPosition = transform.localPosition;
        }

        // important function that could connect any tile or city to another tile
        public void MoveToConnector(Connector targetCon)
        {
            transform.position = targetCon.transform.position;
            transform.parent.position += transform.localPosition - defLocalPosition;
            transform.localPosition = defLocalPosition;

            transform.eulerAngles = targetCon.transform.eulerAngles;
            if ((targetCon.type == Types.CITY && type == Types.FRONT) ||
                (targetCon.type == Types.FRONT && type == Types.CITY))
            {
                transform.parent.RotateAround(transform.position, transform.up, transform.localEulerAngles.y + 180f - defLocalRotation.y);
            }
            else
            {
                transform.parent.RotateAround(transform.position, transform.up, transform.localEulerAngles.y - defLocalRotation.y);
            }
            transform.localEulerAngles = defLocalRotation;

            rightOut.possibleNodes[0] = targetCon.rightIn.gameObject;
            leftOut.possibleNodes[0] = targetCon.leftIn.gameObject;
            targetCon.rightOut.possibleNodes[0] = rightIn.gameObject;
            targetCon.leftOut.possibleNodes[0] = leftIn.gameObject;
        }
    }
}
