/*
 * Drives the run. Timer counts up and resets to 0 about once a second, and other scripts poll it
 * for the exact value 0. The displayed score is time points plus coin points. Falling below y -5
 * ends the game. The score also sets the scroll speed of the coin and of the three ground movers.
 * GameOver stops play, shows the game over screen and stops the game theme. Restart reloads the
 * Game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameLogicScript : MonoBehaviour
{
    [SerializeField]
    private Text myText;

    [SerializeField]
    private GameObject Player;


    [SerializeField]
    private Text bestScore;

    public GameObject groundSpawner;
    public PlayerScript script;
    public CoinCollectorScript coinCollector;
    public BackgroundMusicScript backgroundMusic;

    public LevelMovement coinMoveScript;
    public LevelMovement Ground1MoveScript;
    public LevelMovement Ground2MoveScript;
    public LevelMovement Ground3MoveScript;

    public GameObject GameOverScreen;
    public GameObject Points;

    [SerializeField]
    public AudioSource playerDeath;

    public bool playerDead;

    public float Timer = 0.01f;

    private float Score;

    private float speedA;

    private const float speedMax = 0.75f;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        Timer += Time.deltaTime;


        // The cast truncates, so the reset happens once Timer reaches 1: for example 0.98 plus a
        // 0.03 frame gives 1.01, and Timer becomes 0.
        if((int)Timer == 1)
        {
            Timer = 0;
        }


        Score = script.playerScore + coinCollector.coinScore;
        myText.text = Score.ToString();

        //Victim of free falling down a cliff
        if (Player.transform.position.y <= -5f && playerDead == false)
        {
            // The playerDead check above makes this run only once per fall.
            GameOver();
        }



        //First 50 points score rate
        if (playerDead == false && Score < 50f)
        {
            coinMoveScript.moveSpeed = 6f;
            Ground1MoveScript.moveSpeed = 6f;
            Ground2MoveScript.moveSpeed = 6f;
            Ground3MoveScript.moveSpeed = 6f;

        }




        //Increasing Difficulty after Score 50

        if (playerDead == false && Score >= 50f)
        {
            // Each reset adds 0.01 to speedA until it reaches 0.75. For example, after 10 resets
            // speedA is about 0.1 and the speed is 6 × 1.1 = 6.6, up to about 10.5 at the cap.
            if (Timer == 0 && speedA < speedMax)
            {
                speedA += 0.01f;

                coinMoveScript.moveSpeed = 6f * (1 + speedA);
                Ground1MoveScript.moveSpeed = 6f * (1 + speedA);
                Ground2MoveScript.moveSpeed = 6f * (1 + speedA);
                Ground3MoveScript.moveSpeed = 6f * (1 + speedA);

            }
            else
            {
                coinMoveScript.moveSpeed = 6f * (1 + speedA);
                Ground1MoveScript.moveSpeed = 6f * (1 + speedA);
                Ground2MoveScript.moveSpeed = 6f * (1 + speedA);
                Ground3MoveScript.moveSpeed = 6f * (1 + speedA);
            }
        }


    }

    public void GameOver()
    {

        playerDead = true;
        playerDeath.Play();
        bestScore.text = "Your Score is: " + Score.ToString();

        groundSpawner.SetActive(false);
        GameOverScreen.SetActive(true);

        Points.SetActive(false);

        // The added component's Awake gathers the music object's AudioSources, so Themes[1] is the
        // game theme it then stops.
        backgroundMusic = GameObject.FindGameObjectWithTag("MusicPlay").AddComponent<BackgroundMusicScript>();
        backgroundMusic.Themes[1].Stop();

    }


    public void Exit()
    {
        Application.Quit();
    }

    public void Restart()
    {
        SceneManager.LoadScene("Game");
    }
}
