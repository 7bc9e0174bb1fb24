/*
 * Opens the link set in the inspector with the platform's URL handler when clicked.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour
{
    public string link;

    public void OpenLink()
    {
        Application.OpenURL(link);
    }
}
