// Plays the Unity editor's part: builds in code the objects of the MainMenu and Game scenes that the
// scripts look up, sets their fields as Unity's serializer does, and runs frames on typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main and the tests both call Register and Command, so a typed line and a test step drive the
/// scenes along the same path.
/// </summary>
public static class Program
{
    public static bool quit;

    public static void Main()
    {
        // Invariant culture keeps a dot as the decimal mark for float.Parse in Command and for the
        // 0.0 format in look, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Register has to come first, because LoadScene calls the builder stored under the scene's
        // name and a name that is not registered throws KeyNotFoundException.
        Register();
        SceneManager.LoadScene("MainMenu");
        string line;
        // The flag is checked before each read, so the command that raises quitting is the last
        // one run; end of input also ends the loop.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Register()
    {
        SceneManager.scenes["MainMenu"] = MainMenuScene;
        SceneManager.scenes["Game"] = GameScene;
        Application.quitting += () => quit = true;
    }

    public static void Command(string line)
    {
        var words = line.Split(' ');
        // The key stays in its set for one frame only, because Engine.Frame clears both sets at
        // its end; the name is parsed ignoring case, so press space gives KeyCode.Space.
        if (words[0] == "press" || words[0] == "release")
        {
            (words[0] == "press" ? Input.down : Input.up).Add(Enum.Parse<KeyCode>(words[1], true));
            Engine.Frame();
        }
        else if (words[0] == "wait")
        {
            // With Time.deltaTime fixed at a sixtieth, wait 60 is one second of game time; a count
            // of zero or less runs no frame.
            for (int i = int.Parse(words[1]); i > 0; i--)
            {
                Engine.Frame();
            }
        }
        else if (words[0] == "look")
        {
            Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
            foreach (var obj in Engine.objects.Where(o => o.activeInHierarchy))
            {
                var text = obj.GetComponent<Text>();
                // One line per active object gives its name, x and y to one decimal, the quoted
                // text if it has a Text, and each playing AudioSource's index among the object's
                // sources with its volume, as in Player -6.0 0.0 sound 0 1.
                Console.WriteLine($"{obj.name} {obj.transform.position.x:0.0} {obj.transform.position.y:0.0}" + (text == null ? "" : $" \"{text.text}\"")
                    + string.Concat(obj.GetComponents<AudioSource>().Select((sound, i) => sound.isPlaying ? $" sound {i} {sound.volume}" : "")));
            }
        }
        else if (GameObject.Find(words[0]) is GameObject target)
        {
            // Any other first word names an active object, the second names the method to call on
            // its scripts, and the rest are passed as floats, so MusicPlayer UpdateMusicVolume 0.3
            // calls UpdateMusicVolume(0.3f); a word that is not a number throws here, before
            // SendMessage.
            target.SendMessage(words[1], words.Skip(2).Select(word => (object)float.Parse(word)).ToArray());
        }
        else
        {
            // Find skips inactive objects, so the hidden Options panel also gets this answer.
            Console.WriteLine("no active object named " + words[0]);
        }
    }

    static void MainMenuScene()
    {
        var bgm = Make("BGM");
        bgm.tag = "MusicPlay";
        // As with the prefabs in Piece, BGM is taken out of Engine.objects, so frames, Find and
        // look pass it by; a copy made by Object.Instantiate joins the list through the GameObject
        // constructor.
        Engine.objects.Remove(bgm);
        bgm.AddComponent<AudioSource>();
        bgm.AddComponent<AudioSource>();
        var canvas = Make("MainMenuCanvas");
        var options = Make("Options");
        var musicText = Make("MusicText", 0, 0, options).AddComponent<Text>();
        var sfxText = Make("SFXText", 0, 0, options).AddComponent<Text>();
        options.SetActive(false);
        Set(Make("MainMenu").AddComponent<MainMenu>(), "MainMenuCanvas", canvas, "Options", options);
        Set(Make("MusicPlayer").AddComponent<MusicPlayerScript>(), "BGM", bgm, "MusicText", musicText, "SFXText", sfxText);
    }

    static void GameScene()
    {
        var coin = Piece("Coin", "Coin", 0, 0.5f, 0.5f);
        var ground1 = Piece("Ground1", "Floor", 0, 3, 1);
        var ground2 = Piece("Ground2", "Floor", 0, 4, 1);
        var ground3 = Piece("Ground3", "Floor", 0, 5, 1);
        var logic = Make("GameLogic");
        // AddComponent runs Awake at once, before Set fills any fields, so each script's Awake in
        // these builders sees its serialized fields still unset.
        var logicScript = logic.AddComponent<GameLogicScript>();
        var player = Box(Make("Player", -6, 0), 1, 1, false);
        var feet = Box(Make("FloorDetection", -6, -0.5f, player), 0.8f, 0.2f, true);
        var collector = Box(Make("CoinCollector", -6, 0, player), 1, 1, true);
        var coinCollector = Set(collector.AddComponent<CoinCollectorScript>(), "coinCollected", collector.AddComponent<AudioSource>());
        // A gravity scale of 3.6 lets a jump of 24 rise about 8.
        var playerScript = Set(player.AddComponent<PlayerScript>(), "rb", Set(player.AddComponent<Rigidbody2D>(), "gravityScale", 3.6f),
            "logicScript", logicScript, "playerJump", player.AddComponent<AudioSource>(),
            "floorScript", Set(feet.AddComponent<FloorDetectionScript>(), "Player", player));
        // The starting floor is 26 wide at x 3, spanning -10 to 16, with its top at -0.5, so
        // Physics rests the 1-high Player at y -1 + (1 + 1) / 2 = 0.
        Piece("Ground", "Floor", 3, 26, 1, false);
        var spawner = Make("GroundSpawner", 12, 0);
        Set(spawner.AddComponent<GroundSpawnScript>(), "logicScript", logicScript, "GroundTypeOne", ground1.gameObject,
            "GroundTypeTwo", ground2.gameObject, "GroundTypeThree", ground3.gameObject, "Coin", coin.gameObject);
        var points = Make("Points");
        var gameOverScreen = Make("GameOverScreen");
        Set(logicScript, "myText", points.AddComponent<Text>(), "Player", player, "bestScore", gameOverScreen.AddComponent<Text>(),
            "groundSpawner", spawner, "script", playerScript, "coinCollector", coinCollector, "coinMoveScript", coin,
            "Ground1MoveScript", ground1, "Ground2MoveScript", ground2, "Ground3MoveScript", ground3,
            "GameOverScreen", gameOverScreen, "Points", points, "playerDeath", logic.AddComponent<AudioSource>());
        gameOverScreen.SetActive(false);
        var panel = Make("GameOverPanel");
        var gameOver = Set(panel.AddComponent<GameOver>(), "pointsText", panel.AddComponent<Text>());
        panel.SetActive(false);
        Set(Make("GameControl").AddComponent<GameControl>(), "GameOver", gameOver);
    }

    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        var obj = new GameObject(name);
        // The parent is set first because the position setter subtracts the parent's position:
        // with Player at (-6, 0), the point (-6, -0.5) is stored as the local (0, -0.5), while the
        // other order would keep the world values as the offset.
        obj.transform.parent = parent?.transform;
        obj.transform.position = new Vector2(x, y);
        return obj;
    }

    // A box that moves left: a ground piece, or the coin as a trigger. Prefabs are in no scene.
    static LevelMovement Piece(string name, string tag, float x, float width, float height, bool prefab = true)
    {
        var obj = Box(Make(name, x, -1), width, height, tag == "Coin");
        obj.tag = tag;
        if (prefab)
        {
            Engine.objects.Remove(obj);
        }
        return obj.AddComponent<LevelMovement>();
    }

    static GameObject Box(GameObject obj, float width, float height, bool trigger)
    {
        Set(obj.AddComponent<Collider2D>(), "size", new Vector2(width, height), "isTrigger", trigger);
        return obj;
    }

    // Sets fields by name, private ones too, as Unity's serializer does.
    static T Set<T>(T target, params object[] fields)
    {
        // Arguments come in name and value pairs; a name no field has makes GetField return null
        // so SetValue throws, and a value of the wrong type throws ArgumentException.
        for (int i = 0; i < fields.Length; i += 2)
        {
            target.GetType().GetField((string)fields[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, fields[i + 1]);
        }
        return target;
    }
}
