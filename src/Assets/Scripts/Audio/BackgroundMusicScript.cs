/*
 * Plays one of the AudioSource components on its own object when it wakes, chosen by the active
 * scene's name: the first for MainMenu, the second for Game, and none for any other scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackgroundMusicScript : MonoBehaviour
{

    public AudioSource[] Themes;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    private void Awake()
    {

        Themes = GetComponents<AudioSource>();

        Scene currentScene = SceneManager.GetActiveScene();
        string sceneName = currentScene.name;

        switch(sceneName)
        {
            case "MainMenu":
                Themes[0].Play();
                break;

            case "Game":
                Themes[1].Play();
                break;

            default:
                break;

        }

    }
}
