/*
 * Starts a new game in the clicked location: it stores the location, clears the resume flag, saves
 * and loads the Game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Source.DataControl.GameData;
using Assets.Source.DataControl;

public class ChooseLocation : MonoBehaviour
{
    public DataContainer.Location location;

    public void LocationClick()
    {
        DataContainer.instance.location = location;
        DataContainer.instance.loadGame = false;
        DataContainer.instance.saveContainer();
        SceneManager.LoadScene("Game");
    }
}
