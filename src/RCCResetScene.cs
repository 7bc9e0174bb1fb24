/*
 * Reloads the currently loaded scene when the R key is released.
 */
using UnityEngine;

public class RCCResetScene : MonoBehaviour 
{
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.R))
        {
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
