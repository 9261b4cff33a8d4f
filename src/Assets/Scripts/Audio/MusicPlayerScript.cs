/*
 * Keeps itself alive across scene loads and reapplies volume settings every frame. The slider
 * callbacks store the music and SFX volumes (0 to 1) and show them as percentages. Update makes
 * sure an object tagged MusicPlay exists, sets the first two background themes to the music
 * volume, and looks up GameLogic, Player and CoinCollector by name to set their sound effect
 * sources to the SFX volume.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UIElements;

public class MusicPlayerScript : MonoBehaviour
{
    [SerializeField]
    UnityEngine.UIElements.Slider MusicSlider;

    [SerializeField]
    UnityEngine.UIElements.Slider SFXSlider;

    [SerializeField]
    GameLogicScript logicScript;

    [SerializeField]
    PlayerScript playerScript;

    [SerializeField]
    CoinCollectorScript coinCollectorScript;

    [SerializeField]
    Text MusicText;

    [SerializeField]
    Text SFXText;

    [SerializeField]
    MusicPlayerScript MusicLoader;

    [SerializeField]
    BackgroundMusicScript script;

    [SerializeField]
    GameObject BGM;

    private float musicVolume = 0.5f;
    private float sfxVolume = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {

        if(GameObject.FindGameObjectWithTag("MusicPlay") == null)
        {
            // Adding BackgroundMusicScript to the new object lets its Awake collect the
            // AudioSources and start the theme for the current scene.
            Instantiate(BGM);
            script = GameObject.FindGameObjectWithTag("MusicPlay").AddComponent<BackgroundMusicScript>();
        }

        // The music object needs at least two AudioSources for these indexes.
        script.Themes[0].volume = musicVolume;
        script.Themes[1].volume = musicVolume;

        logicScript = GameObject.Find("GameLogic").GetComponent<GameLogicScript>();
        playerScript = GameObject.Find("Player").GetComponent<PlayerScript>();
        coinCollectorScript = GameObject.Find("CoinCollector").GetComponent<CoinCollectorScript>();


        logicScript.playerDeath.volume = sfxVolume;
        playerScript.playerJump.volume = sfxVolume;
        coinCollectorScript.coinCollected.volume = sfxVolume;

    }

    public void UpdateMusicVolume(float volume)
    {

        musicVolume = volume;

        // The cast truncates, so a slider value of 0.756 shows as 75.
        int volumePercent = (int)(100 * volume);

        MusicText.text = volumePercent.ToString();



    }


    public void UpdateSFXVolume(float volume)
    {

        sfxVolume = volume;

        int volumePercent = (int)(100 * volume);

        SFXText.text = volumePercent.ToString();

    }

}
