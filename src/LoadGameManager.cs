/*
 * Enables the load button only while DataContainer.loadGame is set. LoadGame leaves that flag on,
 * so the Game scene spawns the truck at the saved pose.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Source.DataControl.GameData;

public class LoadGameManager : MonoBehaviour
{
    public Button loadGameButton;
    DataContainer dc;

    // Use this for initialization
    void Start()
    {
        dc = DataContainer.instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (dc.loadGame)
        {
            loadGameButton.interactable = true;
        }
        else
        {
            loadGameButton.interactable = false;
        }
    }
    public void LoadGame()
    {
        SceneManager.LoadScene("Game");
    }
}
