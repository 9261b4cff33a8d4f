/*
 * Switches between the main menu and options canvases by toggling which one is active, starts the
 * game, or quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{


    [SerializeField]
    private GameObject MainMenuCanvas;


    [SerializeField]
    private GameObject Options;

    void Update()
    {
        
    }

    public void GameStart()
    {
        // Loads the Game scene in the background and switches to it when loading finishes.
        SceneManager.LoadSceneAsync("Game");   
    }

    public void GameOptions()
    {
        MainMenuCanvas.SetActive(false);
        Options.SetActive(true);
    }

    public void BackToMenu()
    {
        Options.SetActive(false);
        MainMenuCanvas.SetActive(true);
    }

    public void GameExit()
    {
        Application.Quit();
    }




}
