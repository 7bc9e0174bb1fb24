/*
 * Lists the cargo names this trailer carries; MissionMaster.AddTrailer activates the first trailer
 * whose list contains the job's cargo.
 */
using UnityEngine;

public class TrailerMaster : MonoBehaviour
{
    public string[] cargoTypes;
}
